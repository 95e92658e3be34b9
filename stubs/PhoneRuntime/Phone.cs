// Stand-in for Microsoft.Phone (the phone's frame, page and application service) and the Microsoft Advertising SDK.
using System;
using System.Windows;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        public UIElement Content { get; set; }
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        public object Content { get; set; }
        public event NavigatedEventHandler Navigated;
        public event NavigationFailedEventHandler NavigationFailed;

        // Creates the page that the XAML at this path in the app's assembly names with x:Class.
        public bool Navigate(Uri source)
        {
            var assembly = Application.Current.GetType().Assembly;
            var xaml = Xaml.read(assembly, source.OriginalString);
            if (xaml == null)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                return false;
            }
            // Content is set before Navigate returns, unlike the phone's frame, which navigates
            // asynchronously and sets Content later.
            Content = Activator.CreateInstance(assembly.GetType((string)xaml.Attribute(Xaml.x + "Class")));
            Navigated?.Invoke(this, new NavigationEventArgs());
            return true;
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
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        // Called by the phone when the app has started from Start, and when the user backs out of it.
        public void Started()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        public void Exiting()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }
}

namespace Microsoft.Advertising.Mobile.UI
{
    // Shows no ad.
    public class AdControl : FrameworkElement { }
}
