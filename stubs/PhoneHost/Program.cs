// Stand-in for the phone: launches beatneighbour.App on MainPage.xaml, delivers the user's taps read from standard input,
// one button's x:Name a line, prints the screen as text after each, and closes the app at the end of input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

var app = new beatneighbour.App();
PhoneApplicationService.Current.Started();
app.RootFrame.Navigate(new Uri("/BeatTheNeighbour/MainPage.xaml", UriKind.Relative));
var page = (PhoneApplicationPage)app.RootFrame.Content;
show();
string tap;
while ((tap = Console.ReadLine()?.Trim()) != null)
{
    var button = page.FindName(tap) as Button;
    var enabled = button != null && button.IsEnabled && shown(page).Contains(button);
    Console.WriteLine("> " + tap + (enabled ? "" : button == null ? ": no such button" : ": disabled or hidden"));
    if (enabled)
        button.OnClick();
    show();
}
PhoneApplicationService.Current.Exiting();

void show()
{
    foreach (var e in shown(page))
    {
        if (e is TextBlock text)
            Console.WriteLine($"  {text.Name}: {text.Text}");
        else if (e is Image image)
            Console.WriteLine($"  {image.Name}: {((BitmapImage)image.Source).UriSource}");
    }
}

// The visible elements of the page's tree.
IEnumerable<UIElement> shown(object element)
{
    if (element is not UIElement e || e.Visibility != Visibility.Visible)
        return Enumerable.Empty<UIElement>();
    var children = element is Panel panel ? panel.Children.ToArray<object>() : new[] { (element as Button)?.Content ?? (element as PhoneApplicationPage)?.Content };
    return children.SelectMany(shown).Prepend(e);
}
