// Stand-in for Silverlight for Windows Phone 7's System.Windows: only the members that the app uses, and no renderer.
using System.Collections.Generic;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class ApplicationUnhandledExceptionEventArgs : EventArgs { }

    public class UIElement
    {
        public Visibility Visibility { get; set; }
        public Media.Transform RenderTransform { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> _names = new Dictionary<string, object>();

        public string Name { get; set; }
        public List<object> Resources { get; } = new List<object>();

        // The elements that this element's XAML names with x:Name.
        public object FindName(string name)
        {
            // Names are only recorded for the component given to LoadComponent, so FindName on any
            // other element here returns null, whereas Silverlight searches the whole XAML
            // namescope.
            return _names.TryGetValue(name, out var found) ? found : null;
        }
    }

    public class Application
    {
        public Application() { Current = this; }

        public static Application Current { get; private set; }
        public Interop.SilverlightHost Host { get; } = new Interop.SilverlightHost();
        public UIElement RootVisual { get; set; }
        public List<object> Resources { get; } = new List<object>();
        public List<object> ApplicationLifetimeObjects { get; } = new List<object>();
        /// <summary>
        /// Nothing in this stub raises this event, unlike Silverlight, which raises it for an
        /// exception the app leaves uncaught.
        /// </summary>
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Xaml.load(component, resourceLocator);
        }
    }
}

namespace System.Windows.Interop
{
    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }
}

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel { }

    public class StackPanel : Panel { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Image : FrameworkElement
    {
        public Media.ImageSource Source { get; set; }
    }

    public class Button : FrameworkElement
    {
        public bool IsEnabled { get; set; } = true;
        public object Content { get; set; }
        public event RoutedEventHandler Click;

        // The phone's touch input: a tap on the button.
        public void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }
}

namespace System.Windows.Media
{
    public class Transform { }

    public class CompositeTransform : Transform
    {
        public double TranslateY { get; set; }
        public double ScaleX { get; set; } = 1;
    }

    public class ImageSource { }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }

        public Uri UriSource { get; }
    }
}

namespace System.Windows.Media.Animation
{
    // There is no renderer: Begin ends the storyboard at once.
    public class Storyboard
    {
        public event EventHandler Completed;

        public void Begin()
        {
            Completed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { }

    public class NavigationFailedEventArgs : EventArgs { }

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);

    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);
}
