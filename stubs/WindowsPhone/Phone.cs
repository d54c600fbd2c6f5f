/*
 * Stands in for the Windows Phone runtime: Microsoft.Phone's pages, frame, navigation, app bar,
 * system tray and application service, and ComBridge, with only the members that ProgramManager
 * calls. Navigation here is synchronous, and the host (stubs/PhoneHost) raises what the phone's
 * shell would: Launching, Closing, taps and Back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : ContentControl
    {
        public NavigationContext NavigationContext { get; internal set; }
        public NavigationService NavigationService { get; internal set; }
        public ApplicationBar ApplicationBar { get; set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public bool CanGoBack
        {
            get { return this.backStack.Count > 0; }
        }

        /// <summary>
        /// Creates the page whose XAML file the URI names (its x:Class), with the URI's query in
        /// its NavigationContext; where there is no such file, NavigationFailed is raised.
        /// </summary>
        public bool Navigate(Uri source)
        {
            string[] parts = source.OriginalString.Split('?');
            Type type;
            try
            {
                var assembly = Application.Current.GetType().Assembly;
                type = assembly.GetType((string)XamlLoader.Read(assembly, parts[0]).Attribute(XamlLoader.X + "Class"), true);
            }
            catch (Exception)
            {
                if (NavigationFailed != null)
                    NavigationFailed(this, new NavigationFailedEventArgs());
                return false;
            }
            PhoneApplicationPage page = (PhoneApplicationPage)Activator.CreateInstance(type);
            Dictionary<string, string> query = new Dictionary<string, string>();
            foreach (string pair in parts.Length > 1 ? parts[1].Split('&') : new string[0])
                query[Uri.UnescapeDataString(pair.Split('=')[0])] = Uri.UnescapeDataString(pair.Substring(pair.IndexOf('=') + 1));
            page.NavigationContext = new NavigationContext(query);
            page.NavigationService = new NavigationService(this);
            if (this.Content != null)
                this.backStack.Push((PhoneApplicationPage)this.Content);
            this.Show(page);
            return true;
        }

        /// <summary>Returns to the previous page instance, which is told of it again.</summary>
        public void GoBack()
        {
            this.Show(this.backStack.Pop());
        }

        private void Show(PhoneApplicationPage page)
        {
            this.Content = page;
            NavigationEventArgs e = new NavigationEventArgs();
            if (Navigated != null)
                Navigated(this, e);
            page.OnNavigatedTo(e);
        }
    }
}

namespace System.Windows.Navigation
{
    public sealed class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source)
        {
            return this.frame.Navigate(source);
        }

        public void GoBack()
        {
            this.frame.GoBack();
        }
    }

    public sealed class NavigationContext
    {
        internal NavigationContext(IDictionary<string, string> queryString)
        {
            this.QueryString = queryString;
        }

        public IDictionary<string, string> QueryString { get; private set; }
    }

    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }
}

namespace Microsoft.Phone.Shell
{
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        /// <summary>Called by the host when it starts the app.</summary>
        public void RaiseLaunching()
        {
            if (Launching != null)
                Launching(this, new LaunchingEventArgs());
        }

        /// <summary>Called by the host when it closes the app.</summary>
        public void RaiseClosing()
        {
            if (Closing != null)
                Closing(this, new ClosingEventArgs());
        }
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public enum IdleDetectionMode
    {
        Enabled,
        Disabled,
    }

    public class ApplicationBar
    {
        public ApplicationBar()
        {
            this.Buttons = new List<ApplicationBarIconButton>();
            this.IsVisible = true;
        }

        public List<ApplicationBarIconButton> Buttons { get; private set; }
        public bool IsVisible { get; set; }
    }

    public class ApplicationBarIconButton
    {
        /// <summary>The icon is the phone's to draw; nothing reads it here.</summary>
        public ApplicationBarIconButton(Uri iconUri)
        {
        }

        public string Text { get; set; }

        public event EventHandler Click;

        /// <summary>Called by the host when the button is tapped.</summary>
        public void RaiseClick()
        {
            if (Click != null)
                Click(this, EventArgs.Empty);
        }
    }

    public class ProgressIndicator : DependencyObject
    {
        public string Text { get; set; }
        public bool IsVisible { get; set; }
        public bool IsIndeterminate { get; set; }
    }

    public static class SystemTray
    {
        private static readonly ConditionalWeakTable<DependencyObject, ProgressIndicator> indicators = new ConditionalWeakTable<DependencyObject, ProgressIndicator>();

        public static void SetProgressIndicator(DependencyObject element, ProgressIndicator progressIndicator)
        {
            indicators.AddOrUpdate(element, progressIndicator);
        }

        public static ProgressIndicator GetProgressIndicator(DependencyObject element)
        {
            ProgressIndicator indicator;
            return indicators.TryGetValue(element, out indicator) ? indicator : null;
        }
    }
}

namespace Microsoft.Phone.InteropServices
{
    public static class ComBridge
    {
        /// <summary>There is no COM here: the native library is compiled in, so this succeeds.</summary>
        public static int RegisterComDll(string componentDll, Guid clsid)
        {
            return 0;
        }
    }
}
