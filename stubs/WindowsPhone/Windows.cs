// Stand-in for Silverlight's System.Windows: property values and the application; no rendering.
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows;

public enum Visibility { Visible, Collapsed }
public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
public class RoutedEventArgs : EventArgs { }
public class ResourceDictionary : Dictionary<object, object> { }

public class DependencyProperty
{
    internal readonly string Name;
    internal DependencyProperty(string name) { Name = name; }
}

public class DependencyObject
{
    internal readonly Dictionary<string, object> Values = new();
    internal readonly Dictionary<string, Binding> Bindings = new();
    public Dispatcher Dispatcher => Dispatcher.Main;

    /// <summary>
    /// A bound value is read from its source on every get, so the target follows the source without
    /// PropertyChanged and whatever the Mode, unlike Silverlight.
    /// </summary>
    internal object Get(string name, Type type) =>
        Bindings.TryGetValue(name, out var binding) ? binding.Read(this, type) : Values.GetValueOrDefault(name);

    protected T Get<T>(T fallback = default, [CallerMemberName] string name = null) => Get(name, typeof(T)) is object value ? (T)value : fallback;

    // Setting replaces a OneWay binding; a TwoWay one writes back to its source.
    protected void Set(object value, [CallerMemberName] string name = null)
    {
        // TwoWay writes back at once here, unlike Silverlight, where a TextBox's Text reaches its
        // source only when the box loses focus.
        if (Bindings.TryGetValue(name, out var binding) && binding.Mode == BindingMode.TwoWay)
        {
            binding.Write(this, value);
            return;
        }
        Bindings.Remove(name);
        Values[name] = value;
    }
}

public class UIElement : DependencyObject
{
    public static readonly DependencyProperty VisibilityProperty = new("Visibility");
    public Visibility Visibility { get => Get(Visibility.Visible); set => Set(value); }
    public double Opacity { get => Get(1.0); set => Set(value); }
    public bool IsHitTestVisible { get => Get(true); set => Set(value); }
    public Transform RenderTransform { get => Get<Transform>(); set => Set(value); }
}

public class FrameworkElement : UIElement
{
    internal readonly Dictionary<string, object> Names = new();
    public event RoutedEventHandler Loaded;
    public DependencyObject Parent { get; internal set; }
    public double Height { get => Get(double.NaN); set => Set(value); }
    public object DataContext { get => Values.TryGetValue("DataContext", out var v) ? v : (Parent as FrameworkElement)?.DataContext; set => Set(value); }
    public void SetBinding(DependencyProperty property, Binding binding) => Bindings[property.Name] = binding;
    public object FindName(string name) => Names.GetValueOrDefault(name);
    internal void RaiseLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());

    internal T Adopt<T>(T child)
    {
        if (child is FrameworkElement element)
            element.Parent = this;
        return child;
    }
}

public class PropertyPath
{
    public PropertyPath(string path) { Path = path; }
    public string Path { get; }
}

public struct Duration
{
    public TimeSpan TimeSpan { get; init; }
    public static implicit operator Duration(TimeSpan timeSpan) => new() { TimeSpan = timeSpan };
}

public class ApplicationUnhandledExceptionEventArgs : EventArgs
{
    public Exception ExceptionObject { get; init; }
    public bool Handled { get; set; }
}

public class Application
{
    internal static bool Light;

    public Application()
    {
        Current = this;
        byte shade = Light ? (byte)255 : (byte)0;
        // Only these two theme resources exist in this stub; the phone defines many more.
        Resources["PhoneDarkThemeVisibility"] = Light ? Visibility.Collapsed : Visibility.Visible;
        Resources["PhoneBackgroundBrush"] = new SolidColorBrush(Color.FromArgb(255, shade, shade, shade));
    }

    public static Application Current { get; private set; }
    public ResourceDictionary Resources { get; } = new();
    public IList ApplicationLifetimeObjects { get; } = new List<object>();
    public UIElement RootVisual { get; set; }
    public Interop.SilverlightHost Host { get; } = new();
    public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;
    public static void LoadComponent(object component, Uri resourceLocator) => Xaml.Load(component, resourceLocator);

    internal bool Handle(Exception e)
    {
        var args = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = e };
        UnhandledException?.Invoke(this, args);
        return args.Handled;
    }
}
