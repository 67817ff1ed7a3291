// Stand-in for the phone itself: launches the app and passes on the user's input; the host and tests use it.
using System.Collections;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Devices.Sensors;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone;

public static class Emulator
{
    public static PhoneApplicationFrame Frame { get; internal set; }
    public static PhoneApplicationPage Page => (PhoneApplicationPage)Frame.Content;

    public static void Launch(Func<Application> create, bool light = false) => Run(() =>
    {
        Application.Light = light;
        var app = create();
        Lifetime(service => service.Launch());
        var task = Xaml.Read(app.GetType().Assembly, "Properties/WMAppManifest.xml").Descendants("DefaultTask").First();
        return Frame.Navigate(new Uri("/" + task.Attribute("NavigationPage").Value, UriKind.Relative));
    });

    public static void Close() => Run(() =>
    {
        Lifetime(service => service.Close());
        lock (DispatcherTimer.Running)
            DispatcherTimer.Running.ToList().ForEach(timer => timer.Stop());
        Accelerometer.Started.Clear();
        return true;
    });

    // A button of the page, or the application bar's button of that text while the bar shows.
    public static bool Tap(string name) => Find<ButtonBase>(name, button => button.OnClick()) || Run(() =>
    {
        var button = Page.ApplicationBar is { IsVisible: true } bar ? bar.Buttons.OfType<ApplicationBarIconButton>().FirstOrDefault(b => b.Text == name) : null;
        button?.Tap();
        return button != null;
    });

    public static bool Type(string name, string text) => Find<TextBox>(name, box => box.Text = text);

    public static bool Select(string name, int index) => Find<ListBox>(name, list => list.SelectedIndex = index);

    public static void Tilt(double x, double y, double z) => Run(() =>
    {
        Accelerometer.Started.ToList().ForEach(sensor => sensor.Read(new AccelerometerReadingEventArgs { X = x, Y = y, Z = z }));
        return true;
    });

    // On the first page, Back closes the app.
    public static bool Back()
    {
        var back = Run(() => Frame.CanGoBack);
        if (back)
            Run(() => { Frame.GoBack(); return true; });
        else
            Close();
        return back;
    }

    public static string Screen()
    {
        var screen = new StringBuilder();
        Run(() =>
        {
            var bar = Page.ApplicationBar;
            screen.AppendLine(Page.Source.OriginalString).Append("bar: ").AppendLine(bar == null ? "none"
                : (bar.IsVisible ? "visible" : "hidden") + string.Concat(bar.Buttons.OfType<ApplicationBarIconButton>().Select(b => " [" + b.Text + "]")));
            foreach (var (name, element) in Page.Names.Select(n => (n.Key, (DependencyObject)n.Value)))
                screen.Append(name + ":").AppendJoin("", element.Values.Keys.Union(element.Bindings.Keys).OrderBy(k => k, StringComparer.Ordinal)
                    .Select(property => " " + property + "=" + Format(element.Get(property, typeof(object))))).AppendLine();
            return true;
        });
        return screen.ToString();
    }

    static string Format(object value) => value switch
    {
        SolidColorBrush brush => brush.Color.ToString(),
        RotateTransform rotate => Format(rotate.Angle),
        string text => text,
        IEnumerable items => string.Join(",", items.Cast<object>()),
        IFormattable number => number.ToString(null, CultureInfo.InvariantCulture),
        _ => value?.ToString(),
    };

    static bool Find<T>(string name, Action<T> act) where T : class => Run(() =>
    {
        var element = Page.FindName(name) as T;
        if (element != null)
            act(element);
        return element != null;
    });

    static void Lifetime(Action<PhoneApplicationService> raise) =>
        Application.Current.ApplicationLifetimeObjects.OfType<PhoneApplicationService>().ToList().ForEach(raise);

    /// <summary>
    /// Unlike Silverlight, whose BeginInvoke only queues, the stub dispatcher runs the work before
    /// returning, so done is already set; from inside a dispatched action it is only queued and
    /// this gives false.
    /// </summary>
    static bool Run(Func<bool> work)
    {
        var done = false;
        Dispatcher.Main.BeginInvoke(() => done = work());
        return done;
    }
}
