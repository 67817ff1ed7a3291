// Stand-in for Silverlight's XAML loader; what the stand-in lacks is skipped.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using System.Xml.Linq;

namespace System.Windows;

static class Xaml
{
    internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

    internal static XElement Read(Assembly assembly, string path)
    {
        using var stream = assembly.GetManifestResourceStream(path);
        return stream == null ? null : XDocument.Load(stream).Root;
    }

    internal static void Load(object component, Uri uri)
    {
        var path = uri.OriginalString;
        Fill(component, Read(component.GetType().Assembly, path.Substring(path.IndexOf("component/") + 10)), component);
    }

    static void Fill(object target, XElement element, object root)
    {
        var type = target.GetType();
        foreach (var attribute in element.Attributes())
        {
            var name = attribute.Name.LocalName;
            var text = attribute.Value;
            var property = type.GetProperty(name);
            var handled = type.GetEvent(name);
            if (attribute.Name == X + "Name")
                ((FrameworkElement)root).Names[text] = target;
            // Attribute values written as {StaticResource ...} are skipped, so the property keeps
            // its default. Silverlight's loader would instead look the key up in the resources and
            // assign what it finds.
            if (attribute.Name.Namespace != XNamespace.None || text.StartsWith("{StaticResource"))
                continue;
            if (handled != null)
                handled.AddEventHandler(target, Delegate.CreateDelegate(handled.EventHandlerType, root,
                    root.GetType().GetMethod(text, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)));
            else if (property == null)
                continue;
            else if (text.StartsWith("{Binding"))
                ((DependencyObject)target).Bindings[name] = new Binding(text[8..^1].Trim());
            else if (property.PropertyType.IsEnum)
                property.SetValue(target, Enum.Parse(property.PropertyType, text));
            else if (property.PropertyType == typeof(object) || Type.GetTypeCode(property.PropertyType) != TypeCode.Object)
                property.SetValue(target, Convert.ChangeType(text, property.PropertyType, CultureInfo.InvariantCulture));
        }
        foreach (var child in element.Elements())
        {
            var dot = child.Name.LocalName.IndexOf('.');
            var collection = type.GetProperty(dot < 0 ? "Children" : child.Name.LocalName[(dot + 1)..])?.GetValue(target);
            foreach (var entry in dot < 0 ? new[] { child } : child.Elements())
            {
                var item = Create(entry, root);
                if (item != null && collection is IDictionary dictionary)
                    dictionary[(string)entry.Attribute(X + "Key")] = item;
                else if (item != null && collection is IList list)
                    list.Add(item);
                else if (item != null && dot < 0)
                    type.GetProperty("Content")?.SetValue(target, item);
            }
        }
    }

    static object Create(XElement element, object root)
    {
        var ns = element.Name.NamespaceName;
        var name = element.Name.LocalName;
        var type = ns.StartsWith("clr-namespace:")
            ? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(ns[14..].Split(';')[0] + "." + name)).FirstOrDefault(t => t != null)
            : typeof(Xaml).Assembly.GetExportedTypes().FirstOrDefault(t => t.Name == name && t.Namespace.StartsWith("System.Windows"));
        // An element whose type cannot be found gives null here and is dropped without notice,
        // while Silverlight's loader throws a XamlParseException.
        if (type == null)
            return null;
        var item = Activator.CreateInstance(type);
        Fill(item, element, root);
        return item;
    }
}
