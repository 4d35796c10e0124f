// Stand-in for the phone itself: it starts the app as the phone does, and carries out what the
// user does on the screen. Program.cs gives it a console; the tests drive it with their own answers.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

public class Phone
{
    readonly UIThread ui = new UIThread();

    public Phone()
    {
        Do(() =>
        {
            App = new ontheroad.App();
            PhoneApplicationService.Current.Launch();
            // The app's first page.
            App.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        });
    }

    public ontheroad.App App { get; private set; }
    public PhoneApplicationPage Page => App.RootFrame.Content;
    public string Screen => App.Ended != null ? "The app has ended: " + App.Ended : PhoneScreen.Text(Page);

    /// <summary>
    /// Carries out one command (tap NAME, tap LIST N NAME, type NAME TEXT, enter NAME, back, show)
    /// and runs the app until it is idle. Returns why the command can't be done, or null.
    /// </summary>
    public string Run(string command)
    {
        string[] words = command.Trim().Split(' ', 3);
        if (words[0] == "show") return null;
        if (words[0] == "back")
        {
            Do(App.RootFrame.GoBack);
            return null;
        }
        if (words.Length < 2) return "Unknown command: " + command;
        FrameworkElement element = PhoneScreen.Find(Page, words[1]);
        if (words[0] == "tap" && words.Length == 3)
        {
            string[] item = words[2].Split(' ');
            element = item.Length == 2 && int.TryParse(item[0], out int n) ? PhoneScreen.Find(Page, words[1], n, item[1]) : null;
        }
        if (element == null) return "Nothing on the page is called " + (words.Length == 3 && words[0] == "tap" ? words[1] + " " + words[2] : words[1]);
        switch (words[0])
        {
            case "tap":
                Do(element.Tap);
                return null;
            case "type" when element is TextBox box:
                box.Text = words.Length == 3 ? words[2] : "";
                return null;
            case "enter":
                Do(() => element.RaiseKeyUp(Key.Enter));
                return null;
        }
        return "Unknown command: " + command;
    }

    /// <summary>Runs the action on the UI thread, then everything it starts, until the app is idle.</summary>
    public void Do(Action action)
    {
        ui.Post(_ => action(), null);
        ui.RunUntilIdle();
    }
}
