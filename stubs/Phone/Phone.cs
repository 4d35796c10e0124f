// Stand-in for the phone's own parts: navigation (System.Windows.Navigation), the page and frame
// (Microsoft.Phone.Controls, with the toolkit's AutoCompleteBox), the app's lifetime and app bar
// (Microsoft.Phone.Shell) and Coding4Fun's InputPrompt. Only what ontheroad, its views and the
// phone host use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { }
    public class NavigationFailedEventArgs : EventArgs { }

    public class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>();
    }

    public class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { this.frame = frame; }

        public bool Navigate(Uri source) => frame.Navigate(source);
        public void GoBack() => frame.GoBack();
    }
}

namespace Microsoft.Phone.Controls
{
    public class AutoCompleteBox : TextBox { }

    public class PhoneApplicationPage : FrameworkElement
    {
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; } = new NavigationContext();
        public Shell.ApplicationBar ApplicationBar { get; set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }
        internal void NavigatedTo(NavigationEventArgs e) => OnNavigatedTo(e);
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public PhoneApplicationPage Content { get; private set; }
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>Opens the page whose view the uri's path names, with the uri's query, and keeps the current page to go back to.</summary>
        public bool Navigate(Uri source)
        {
            string[] parts = source.OriginalString.Split('?');
            var assembly = Application.Current.GetType().Assembly;
            string page = XamlReader.Read(assembly, parts[0].TrimStart('/')).Attribute(XamlReader.X + "Class").Value;
            var next = (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType(page));
            next.NavigationService = new NavigationService(this);
            foreach (string pair in parts.Skip(1).SelectMany(query => query.Split('&')))
            {
                string[] nameValue = pair.Split('=', 2);
                next.NavigationContext.QueryString[Uri.UnescapeDataString(nameValue[0])] = Uri.UnescapeDataString(nameValue.Length > 1 ? nameValue[1] : "");
            }
            if (Content != null) backStack.Push(Content);
            Show(next);
            return true;
        }

        /// <summary>Back to the previous page; on the first page the back key ends the app.</summary>
        public void GoBack()
        {
            if (backStack.Count == 0) Application.Current.Ended = "closed by the back key";
            else Show(backStack.Pop());
        }

        void Show(PhoneApplicationPage page)
        {
            Content = page;
            var e = new NavigationEventArgs();
            Navigated?.Invoke(this, e);
            page.NavigatedTo(e);
        }
    }

    /// <summary>The phone's screen as text, and its touch: what a user sees on a page and taps.</summary>
    public static class PhoneScreen
    {
        /// <summary>The element of that name on the page or its app bar, outside the list items.</summary>
        public static FrameworkElement Find(FrameworkElement root, string name) => Tree(root).FirstOrDefault(e => e.Name == name);

        /// <summary>The element of that name inside item n (from 1) of the list.</summary>
        public static FrameworkElement Find(FrameworkElement root, string list, int n, string name) =>
            Find(root, list) is ListBox box && box.ItemElements().ElementAtOrDefault(n - 1) is { } item ? Find(item, name) : null;

        static IEnumerable<FrameworkElement> Tree(FrameworkElement e)
        {
            var children = e is PhoneApplicationPage { ApplicationBar: { } bar } ? e.Children.Append(bar) : e.Children;
            return children.SelectMany(Tree).Prepend(e);
        }

        /// <summary>The visible texts, text boxes, buttons and images by name, each list's items numbered, and the app bar.</summary>
        public static string Text(PhoneApplicationPage page) =>
            "== " + page.GetType().Name + " ==\n" + string.Join("\n", Parts(page));

        static IEnumerable<string> Parts(FrameworkElement e)
        {
            if (e.Visibility == Visibility.Collapsed) yield break;
            string text = e switch
            {
                TextBlock t => t.Foreground == null ? t.Text : t.Text + " " + t.Foreground.Color,
                TextBox t => t.Name + ": [" + t.Text + "]",
                Button b => "(" + b.Name + ") " + b.Content,
                Shell.ApplicationBarIconButton b => "(" + b.Name + ") " + b.Text,
                Image i => ("(" + i.Name + ") image " + i.Source).TrimEnd(),
                ListBox l => l.Name + ":" + string.Concat(l.ItemElements().Select((item, n) => "\n  " + (n + 1) + ". " + string.Join(" | ", Parts(item)))),
                Shell.ApplicationBar => "app bar:",
                _ => null
            };
            if (text != null) yield return text;
            foreach (string part in e.Children.SelectMany(Parts)) yield return part;
            if (e is PhoneApplicationPage { ApplicationBar: { } bar }) foreach (string part in Parts(bar)) yield return part;
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }
    public class LaunchingEventArgs : EventArgs { }
    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public PhoneApplicationService() { Current = this; }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;

        /// <summary>The phone starts the app afresh (not from the background).</summary>
        public void Launch() => Launching?.Invoke(this, new LaunchingEventArgs());
    }

    public class ApplicationBar : FrameworkElement { }

    public class ApplicationBarIconButton : FrameworkElement
    {
        public string Text { get; set; }
        public event EventHandler Click;
        public override void Tap() => Click?.Invoke(this, EventArgs.Empty);
    }
}

namespace Coding4Fun.Phone.Controls
{
    public enum PopUpResult { Ok, Cancelled }

    public class PopUpEventArgs<T, TPopUpResult> : EventArgs
    {
        public T Result { get; set; }
        public TPopUpResult PopUpResult { get; set; }
    }

    public class InputPrompt
    {
        /// <summary>Who answers: the text the user confirms, or null when the prompt is cancelled.</summary>
        public static Func<string, string, string> Answer;

        public string Title { get; set; }
        public string Message { get; set; }
        public event EventHandler<PopUpEventArgs<string, PopUpResult>> Completed;

        public void Show()
        {
            string text = Answer(Title, Message);
            Completed?.Invoke(this, new PopUpEventArgs<string, PopUpResult> { Result = text, PopUpResult = text == null ? PopUpResult.Cancelled : PopUpResult.Ok });
        }
    }
}
