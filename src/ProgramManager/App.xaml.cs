/*
 * Builds the phone frame, wires navigation and unhandled-error handlers that break into an
 * attached debugger, and owns the shared view model. The frame is created in the constructor but
 * becomes the visible root only on its first Navigated event, after which that handler removes
 * itself. ViewModel is created on first access, so every page and model that reads it shares one
 * instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace ProgramManager
{
    public partial class App : Application
    {
        private static AppViewModel viewModel = null;
        /// <summary>
        /// Lazily created on first read; the AppModel and DataModel constructors read it, so it may
        /// first be built while list items are being created.
        /// </summary>
        public static AppViewModel ViewModel
        {
            get
            {
                if (viewModel == null)
                {
                    viewModel = new AppViewModel();
                }
                return viewModel;
            }
        }
        
        public PhoneApplicationFrame RootFrame { get; private set; }
        
        public App()
        {
            UnhandledException += Application_UnhandledException;

            InitializeComponent();

            InitializePhoneApplication();
            
            // Only under a debugger: shows the frame rate counter and stops the screen from
            // locking while the app is idle.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                Application.Current.Host.Settings.EnableFrameRateCounter = true;

                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }
        
        private void Application_Launching(object sender, LaunchingEventArgs e){}
        
        private void Application_Activated(object sender, ActivatedEventArgs e){}
        
        private void Application_Deactivated(object sender, DeactivatedEventArgs e){}
        
        private void Application_Closing(object sender, ClosingEventArgs e){}

        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }
        }
        
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }
        }
        
        /// <summary>
        /// Guards InitializePhoneApplication so a second call cannot replace RootFrame and its
        /// handlers.
        /// </summary>
        private bool phoneApplicationInitialized = false;
        
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;
            
            RootFrame = new PhoneApplicationFrame();
            RootFrame.Language = XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.Name);
            
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            RootFrame.NavigationFailed += RootFrame_NavigationFailed;
            
            phoneApplicationInitialized = true;
        }

        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Deferred until the first navigation completes, so the frame is shown with its first
            // page already loaded.
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;
            
            // Unsubscribed so later navigations do not run this setup again.
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
        
    }
}
