// Stand-in for Silverlight's data binding.
using System.Globalization;

namespace System.Windows.Data;

public enum BindingMode { OneWay, OneTime, TwoWay }

public interface IValueConverter
{
    object Convert(object value, Type targetType, object parameter, CultureInfo culture);
    object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
}

public class Binding
{
    public Binding(string path = "") { Path = new PropertyPath(path); }
    public PropertyPath Path { get; set; }
    public object Source { get; set; }
    public BindingMode Mode { get; set; }
    public IValueConverter Converter { get; set; }
    object SourceOf(DependencyObject target) => Source ?? (target as FrameworkElement)?.DataContext;
    string[] Parts => Path.Path.Split('.', StringSplitOptions.RemoveEmptyEntries);

    internal object Read(DependencyObject target, Type type)
    {
        // A path step that names no property throws here, unlike Silverlight, where a broken
        // binding path leaves the target at its default without an exception.
        var value = Parts.Aggregate(SourceOf(target), (v, part) => v?.GetType().GetProperty(part).GetValue(v));
        if (Converter != null)
            return Converter.Convert(value, type, null, CultureInfo.CurrentCulture);
        return value is IConvertible && !type.IsInstanceOfType(value) ? System.Convert.ChangeType(value, type) : value;
    }

    // A value that doesn't convert leaves the source as it was.
    internal void Write(DependencyObject target, object value)
    {
        var source = SourceOf(target);
        var property = source.GetType().GetProperty(Parts.Last());
        object converted;
        try
        {
            converted = Converter != null ? Converter.ConvertBack(value, property.PropertyType, null, CultureInfo.CurrentCulture)
                : System.Convert.ChangeType(value, property.PropertyType);
        }
        catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
        {
            return;
        }
        property.SetValue(source, converted);
    }
}
