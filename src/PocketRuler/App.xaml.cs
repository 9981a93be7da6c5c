/*
 * Creates the application's root frame and keeps one Settings instance in a static property for
 * the rest of the app. The constructor wires the unhandled-exception handler, loads the XAML and
 * builds the frame. The frame becomes the root visual only after its first navigation completes.
 * Launching always builds a new Settings, while Activated builds one only when the static is null,
 * which covers a process restarted without Launching. Navigation failures and unhandled exceptions
 * only break into an attached debugger.
 */
using System.Diagnostics;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using PocketRuler.Services;
using ZendaLio.Framework;
using ZendaLio.Framework.Services;
using PocketRuler.ViewModels;

namespace PocketRuler
{
    public partial class App : Application

    {
        /// <summary>
        /// Static so pages can read it without an App reference; it stays null until Launching or
        /// Activated runs.
        /// </summary>
        public static Settings Settings { get; set; }
        public PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            UnhandledException += Application_UnhandledException;

            InitializeComponent();
            InitializePhoneApplication();

            // While debugging, idle detection is turned off so the phone does not lock the screen
            // during a session.
            if (Debugger.IsAttached)
            {
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            Settings = new Settings();
        }

        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            // Null when the app resumes in a new process where Launching did not run; an instance
            // still in memory is reused instead of replaced.
            if (Settings == null)
            {
                Settings = new Settings();
            }
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e) { }

        private void Application_Closing(object sender, ClosingEventArgs e) { }

        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        #region Phone application initialization

        private bool phoneApplicationInitialized = false;

        private void InitializePhoneApplication()
        {
            // Guards against building a second frame if this is called again.
            if (phoneApplicationInitialized)
                return;

            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            phoneApplicationInitialized = true;
        }

        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Assigning RootVisual here rather than in InitializePhoneApplication keeps the frame
            // off screen until the first page has navigated; the handler then detaches itself so
            // this runs once.
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
        #endregion
    }
}
