using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using Coding4Fun.Phone.Controls;
using Microsoft.AspNetCore.Builder;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ontheroad.Tests
{
    /// <summary>
    /// The app on the phone stand-in, with no favourites saved, against the Traffy stand-in that
    /// runs in this process and is reached through the http_proxy setting. The tests answer
    /// message boxes and the input prompt.
    /// </summary>
    public class Device
    {
        public readonly List<string> Messages = new List<string>();
        public MessageBoxResult Answer = MessageBoxResult.OK;
        public string PromptAnswer;
        public readonly Phone Phone;

        static Device()
        {
            Environment.SetEnvironmentVariable("http_proxy", StartServer().Urls.First());
        }

        public Device()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                foreach (string file in store.GetFileNames()) store.DeleteFile(file);
            MessageBox.Answer = (text, caption, button) =>
            {
                Messages.Add(text);
                return button == MessageBoxButton.OK ? MessageBoxResult.OK : Answer;
            };
            InputPrompt.Answer = (title, message) => PromptAnswer;
            Phone = new Phone();
        }

        /// <summary>Puts a file in the app's isolated storage, as an earlier run could have left it.</summary>
        public static void Save(string file, string text)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var writer = new StreamWriter(store.CreateFile(file)))
                writer.Write(text);
        }

        /// <summary>Starts a Traffy stand-in on a free loopback port.</summary>
        public static WebApplication StartServer()
        {
            WebApplication server = TraffyServer.Create(new[] { "--urls", "http://127.0.0.1:0" });
            server.StartAsync().GetAwaiter().GetResult();
            return server;
        }

        /// <summary>Carries out the user's commands, as typed at the phone host, and returns the screen.</summary>
        public string Run(params string[] commands)
        {
            foreach (string command in commands) Assert.Null(Phone.Run(command));
            return Phone.Screen;
        }

        /// <summary>The numbered items that a list on the screen shows.</summary>
        public string[] Items(string list) =>
            Phone.Screen.Split('\n').SkipWhile(line => line != list + ":").Skip(1).TakeWhile(line => line.StartsWith("  ")).ToArray();
    }
}
