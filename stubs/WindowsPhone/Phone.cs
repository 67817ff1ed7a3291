// Stand-in for the phone's runtime: navigation, application bar, lifetime, dispatcher, timer, sensor.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page
    {
        public ApplicationBar ApplicationBar { get; set; }
        public IDictionary<string, object> State { get; } = new Dictionary<string, object>();
    }

    public class PhoneApplicationFrame : ContentControl
    {
        readonly Stack<PhoneApplicationPage> backStack = new();
        readonly NavigationService service;

        public PhoneApplicationFrame()
        {
            service = new NavigationService(this);
            Emulator.Frame = this;
        }

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;
        public bool CanGoBack => backStack.Count > 0;
        public void GoBack() => Show(backStack.Pop(), false);

        /// <summary>
        /// OnNavigatedTo and Loaded of the new page run before this returns here, unlike the phone,
        /// where Navigate only starts navigating.
        /// </summary>
        public bool Navigate(Uri source)
        {
            var parts = source.OriginalString.Split('?', 2);
            var assembly = Application.Current.GetType().Assembly;
            var page = (string)Xaml.Read(assembly, parts[0].TrimStart('/'))?.Attribute(Xaml.X + "Class");
            if (page == null)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                return false;
            }
            var next = (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType(page));
            next.Source = source;
            foreach (var pair in parts.Skip(1).SelectMany(query => query.Split('&')).Select(p => p.Split('=', 2)))
                next.NavigationContext.QueryString[Uri.UnescapeDataString(pair[0])] = Uri.UnescapeDataString(pair.ElementAtOrDefault(1) ?? "");
            Show(next, true);
            return true;
        }

        void Show(PhoneApplicationPage next, bool forward)
        {
            var args = new NavigationEventArgs { Uri = next.Source };
            if (Content is PhoneApplicationPage current)
            {
                current.OnNavigatedFrom(args);
                if (forward)
                    backStack.Push(current);
            }
            Content = next;
            next.NavigationService = service;
            next.OnNavigatedTo(args);
            Navigated?.Invoke(this, args);
            next.RaiseLoaded();
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public class ApplicationBarStateChangedEventArgs : EventArgs { }
    public class LaunchingEventArgs : EventArgs { }
    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }
    public static class SystemTray { }

    public class ApplicationBar
    {
        public bool IsVisible { get; set; } = true;
        public bool IsMenuEnabled { get; set; } = true;
        public double Opacity { get; set; } = 1;
        public IList Buttons { get; } = new List<object>();
        /// <summary>
        /// StateChanged is never raised here, unlike on the phone, where the bar's menu opening or
        /// closing raises it.
        /// </summary>
        public event EventHandler<ApplicationBarStateChangedEventArgs> StateChanged { add { } remove { } }
    }

    public class ApplicationBarIconButton
    {
        public ApplicationBarIconButton(Uri iconUri) { IconUri = iconUri; }
        public Uri IconUri { get; set; }
        public string Text { get; set; }
        public event EventHandler Click;
        internal void Tap() => Click?.Invoke(this, EventArgs.Empty);
    }

    public class PhoneApplicationService
    {
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        /// <summary>
        /// Activated and Deactivated are never raised here, unlike on the phone.
        /// </summary>
        public event EventHandler<ActivatedEventArgs> Activated { add { } remove { } }
        public event EventHandler<DeactivatedEventArgs> Deactivated { add { } remove { } }
        internal void Launch() => Launching?.Invoke(this, new LaunchingEventArgs());
        internal void Close() => Closing?.Invoke(this, new ClosingEventArgs());
    }
}

namespace Microsoft.Devices.Sensors
{
    public class AccelerometerReadingEventArgs : EventArgs
    {
        public double X { get; init; }
        public double Y { get; init; }
        public double Z { get; init; }
    }

    public class Accelerometer
    {
        internal static readonly List<Accelerometer> Started = new();
        public event EventHandler<AccelerometerReadingEventArgs> ReadingChanged;
        /// <summary>
        /// Readings come only from the emulator's tilts, on the caller's thread, not continuously
        /// from a sensor thread as on the phone.
        /// </summary>
        public void Start() => Started.Add(this);
        internal void Read(AccelerometerReadingEventArgs reading) => ReadingChanged?.Invoke(this, reading);
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { public Uri Uri { get; init; } }
    public class NavigationFailedEventArgs : EventArgs { }
    public class NavigationContext { public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>(); }

    public class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;
        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { this.frame = frame; }
        public bool Navigate(Uri source) => frame.Navigate(source);
    }
}

namespace System.Windows.Threading
{
    // Runs work one piece at a time; an exception not handled in Application.UnhandledException ends the run.
    public class Dispatcher
    {
        internal static readonly Dispatcher Main = new();
        readonly Queue<Action> queue = new();
        bool running;

        /// <summary>
        /// Work given while nothing runs is done at once, before BeginInvoke returns, unlike
        /// Silverlight, which always queues it.
        /// </summary>
        public void BeginInvoke(Action action)
        {
            lock (queue)
            {
                queue.Enqueue(action);
                if (running)
                    return;
                running = true;
                try
                {
                    while (queue.TryDequeue(out var next))
                        try { next(); } catch (Exception e) when (Application.Current.Handle(e)) { }
                }
                finally
                {
                    running = false;
                }
            }
        }
    }

    public class DispatcherTimer
    {
        internal static readonly HashSet<DispatcherTimer> Running = new();
        Timer timer;
        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            lock (Running)
                Running.Add(this);
            timer = new Timer(_ => Dispatcher.Main.BeginInvoke(() => Tick?.Invoke(this, EventArgs.Empty)), null, Interval, Interval);
        }

        public void Stop()
        {
            // Stopping a timer that was never started throws here, unlike Silverlight, where it
            // does nothing.
            timer.Dispose();
            lock (Running)
                Running.Remove(this);
        }
    }
}
