using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using Xunit;

// The app and the phone keep their state in statics, as one process on a phone does, so runs take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PocketRuler.Tests
{
    /// <summary>
    /// Runs the app on the stand-in phone as the README's start command does, and reads the screens it prints.
    /// </summary>
    internal static class Session
    {
        /// <summary>
        /// An unpaid user waits out the countdown and continues on each showing of MainPage.
        /// </summary>
        internal const string Unlock = "wait 19\ntap btnContinue";

        /// <summary>
        /// Starts the app on a fresh install: nothing saved, first run still to come.
        /// </summary>
        internal static string Install(string deviceName, params string[] inputs)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                store.Remove();
            }
            return Start(deviceName, inputs);
        }

        internal static string Start(string deviceName, params string[] inputs)
        {
            // A new process begins with the app's static first-run flag cleared.
            typeof(MainPage).GetField("hasSeenIntro", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            var output = new StringWriter();
            Console.SetIn(new StringReader(string.Join("\n", inputs)));
            Console.SetOut(output);
            Device.Phone.Run(() => new App(), deviceName);
            return output.ToString();
        }

        /// <summary>
        /// Each screen the device printed, the last one before the app closed at the end.
        /// </summary>
        internal static string[] Screens(string output)
        {
            string[] screens = ("\n" + output).Split("\n== ").Skip(1).ToArray();
            Assert.StartsWith("the app closed", screens[screens.Length - 1]);
            return screens.Take(screens.Length - 1).ToArray();
        }

        /// <summary>
        /// What the screen shows on a named element, or null when it is not on screen.
        /// </summary>
        internal static string Read(string screen, string name)
        {
            string line = screen.Split('\n').FirstOrDefault(l => l.StartsWith("  " + name + ": ", StringComparison.Ordinal));
            return line == null ? null : line.Substring(name.Length + 4);
        }
    }
}
