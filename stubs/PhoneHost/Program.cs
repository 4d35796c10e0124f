// Stand-in for the phone: a console program. It starts the app, prints the page whenever the app is
// idle, and reads the user's commands: tap NAME, tap LIST N NAME, type NAME TEXT, enter NAME, back,
// show, quit. The user at the console answers message boxes and the input prompt.
using System;
using System.Windows;
using Coding4Fun.Phone.Controls;

Console.OutputEncoding = System.Text.Encoding.UTF8;
MessageBox.Answer = (text, caption, button) =>
{
    Console.WriteLine("[message] " + (caption == "" ? "" : caption + " ") + text);
    if (button == MessageBoxButton.OK) return MessageBoxResult.OK;
    Console.Write("ok or cancel? ");
    return Console.ReadLine()?.Trim() == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
};
InputPrompt.Answer = (title, message) =>
{
    Console.WriteLine("[prompt] " + title + ": " + message);
    Console.Write("text (an empty line cancels)? ");
    string text = Console.ReadLine();
    return string.IsNullOrEmpty(text) ? null : text;
};

var phone = new Phone();
while (true)
{
    Console.WriteLine(phone.Screen);
    if (phone.App.Ended != null) return;
    Console.Write("> ");
    string command = Console.ReadLine();
    if (command == null || command.Trim() == "quit") return;
    string error = phone.Run(command);
    if (error != null) Console.WriteLine(error);
}
