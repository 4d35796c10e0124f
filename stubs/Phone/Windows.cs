// Stand-in for the Windows Phone 7 Silverlight runtime (System.Windows and the namespaces below it):
// only the members that ontheroad, its views and the phone host use. Nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
    public enum MessageBoxButton { OK, OKCancel }
    public enum MessageBoxResult { OK, Cancel }

    public class RoutedEventArgs : EventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement
    {
        public Visibility Visibility { get; set; }
        public event KeyEventHandler KeyUp;

        /// <summary>A key let go while this element has the focus.</summary>
        public void RaiseKeyUp(Key key) => KeyUp?.Invoke(this, new KeyEventArgs(key));
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> names;

        public string Name { get; set; }
        public object Tag { get; set; }

        /// <summary>The elements written inside this one in its view, in order.</summary>
        public List<FrameworkElement> Children { get; } = new List<FrameworkElement>();

        public object FindName(string name) => names != null && names.TryGetValue(name, out var found) ? found : null;

        /// <summary>A finger on this element: raises the event a tap raises on it.</summary>
        public virtual void Tap() { }
    }

    /// <summary>A list item's view: kept as XAML, copied once per item.</summary>
    public class DataTemplate
    {
        internal XamlReader reader;
        internal System.Xml.Linq.XElement xaml;

        internal FrameworkElement Load(object item) => (FrameworkElement)reader.Create(xaml, item);
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception e) { ExceptionObject = e; }
        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public class Settings { public bool EnableFrameRateCounter { get; set; } }
    public class SilverlightHost { public Settings Settings { get; } = new Settings(); }

    public class Application
    {
        public Application() { Current = this; }

        public static Application Current { get; private set; }
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;
        public UIElement RootVisual { get; set; }
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public SilverlightHost Host { get; } = new SilverlightHost();

        /// <summary>Why the app has ended (the back key on its first page, an unhandled exception); null while it runs.</summary>
        public string Ended { get; internal set; }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            // "/assembly;component/X.xaml": the view X.xaml, embedded in the component's assembly.
            string name = resourceLocator.OriginalString.Substring(resourceLocator.OriginalString.IndexOf(";component/", StringComparison.Ordinal) + 11);
            new XamlReader(component).Apply(component, XamlReader.Read(component.GetType().Assembly, name), null);
        }

        internal void Raise(Exception e)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(e);
            UnhandledException?.Invoke(this, args);
            if (!args.Handled) Ended = "unhandled " + e;
        }
    }

    public static class MessageBox
    {
        /// <summary>Who answers: the phone host asks the user at the console, a test gives its own answer.</summary>
        public static Func<string, string, MessageBoxButton, MessageBoxResult> Answer;

        public static MessageBoxResult Show(string messageBoxText) => Show(messageBoxText, "", MessageBoxButton.OK);

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button) =>
            Answer(messageBoxText, caption, button);
    }

    /// <summary>
    /// The phone's UI thread: the thread that runs it does all the app's work, in the order it was
    /// posted. It counts the operations started on it (downloads, images), so it can run until idle.
    /// </summary>
    public sealed class UIThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        int pending;

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));
        public override void OperationStarted() => Interlocked.Increment(ref pending);

        public override void OperationCompleted()
        {
            // An operation posts its completion before it completes, so at zero nothing more arrives.
            if (Interlocked.Decrement(ref pending) == 0) queue.Add(() => { });
        }

        /// <summary>Runs what is posted until nothing is queued and no operation is pending.</summary>
        public void RunUntilIdle()
        {
            SetSynchronizationContext(this);
            while (queue.TryTake(out var work) || Volatile.Read(ref pending) > 0 && queue.TryTake(out work, Timeout.Infinite) || queue.TryTake(out work))
            {
                try { work(); }
                catch (Exception e) { Application.Current.Raise(e); }
            }
        }
    }
}

namespace System.Windows.Input
{
    public enum Key { Enter }

    public class KeyEventArgs : RoutedEventArgs
    {
        public KeyEventArgs(Key key) { Key = key; }
        public Key Key { get; }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
    public class MouseButtonEventArgs : RoutedEventArgs { }
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;

        public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color { A = a, R = r, G = g, B = b };
        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }

    public class SolidColorBrush
    {
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; }
    }
}

namespace System.Windows.Media.Imaging
{
    /// <summary>Downloads its image as the phone does; nothing is drawn, so it keeps the byte count or the failure.</summary>
    public class BitmapImage
    {
        static readonly HttpClient http = new HttpClient();
        string state = "loading";

        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
            var operation = AsyncOperationManager.CreateOperation(null);
            http.GetByteArrayAsync(uriSource).ContinueWith(t => operation.PostOperationCompleted(_ =>
                state = t.IsFaulted ? "failed: " + t.Exception.InnerException.Message : t.Result.Length + " bytes", null));
        }

        public Uri UriSource { get; }
        public override string ToString() => UriSource + " (" + state + ")";
    }
}

namespace System.Windows.Controls
{
    public class Grid : FrameworkElement { }
    public class StackPanel : FrameworkElement { }
    public class Canvas : FrameworkElement { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
        public SolidColorBrush Foreground { get; set; }
    }

    public class TextBox : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class Button : FrameworkElement
    {
        public object Content { get; set; }
        public event RoutedEventHandler Click;
        public override void Tap() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class Image : FrameworkElement
    {
        public BitmapImage Source { get; set; }
        public event MouseButtonEventHandler MouseLeftButtonDown;
        public override void Tap() => MouseLeftButtonDown?.Invoke(this, new MouseButtonEventArgs());
    }

    public class ListBox : FrameworkElement
    {
        public IEnumerable ItemsSource { get; set; }
        public List<object> Items { get; } = new List<object>();
        public DataTemplate ItemTemplate { get; set; }

        /// <summary>What each shown item looks like: the item itself if it is an element, else a copy of ItemTemplate bound to it.</summary>
        public List<FrameworkElement> ItemElements() =>
            (ItemsSource ?? Items).Cast<object>().Select(item => item as FrameworkElement ?? ItemTemplate.Load(item)).ToList();
    }
}
