// Stand-in for Silverlight's controls: values, children and events; no rendering.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Media;
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    public class Grid : Panel { }
    public class StackPanel : Panel { }
    public class Image : FrameworkElement { }
    public class Control : FrameworkElement { }
    public class UserControl : ContentControl { }
    public class Button : Primitives.ButtonBase { }

    public class UIElementCollection : Collection<UIElement>
    {
        internal FrameworkElement Owner;
        /// <summary>
        /// A child that already has a parent is silently taken over in this stub, unlike
        /// Silverlight, which throws.
        /// </summary>
        protected override void InsertItem(int index, UIElement item) => base.InsertItem(index, Owner.Adopt(item));
    }

    public class Panel : FrameworkElement
    {
        public static readonly DependencyProperty BackgroundProperty = new("Background");
        public UIElementCollection Children { get; }
        public Panel() { Children = new UIElementCollection { Owner = this }; }
        public Brush Background { get => Get<Brush>(); set => Set(value); }
    }

    public class ContentControl : Control
    {
        public object Content { get => Get<object>(); set => Set(Adopt(value)); }
    }

    public class Page : UserControl
    {
        internal Uri Source;
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; } = new();
        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e) { }
    }

    public class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty TextProperty = new("Text"), ForegroundProperty = new("Foreground");
        /// <summary>
        /// Text is null until set in this stub, unlike Silverlight, where a TextBlock's Text starts
        /// as an empty string.
        /// </summary>
        public string Text { get => Get<string>(); set => Set(value); }
        public Brush Foreground { get => Get<Brush>(); set => Set(value); }
    }

    public class TextBox : Control
    {
        public static readonly DependencyProperty TextProperty = new("Text");
        /// <summary>
        /// Text starts as null here, not as the empty string that a Silverlight TextBox starts
        /// with.
        /// </summary>
        public string Text { get => Get<string>(); set => Set(value); }
    }

    public class ListBox : Control
    {
        public static readonly DependencyProperty SelectedIndexProperty = new("SelectedIndex");
        public IEnumerable ItemsSource { get => Get<IEnumerable>(); set => Set(value); }
        public int SelectedIndex { get => Get(-1); set => Set(value); }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;
        protected internal virtual void OnClick() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class ToggleButton : ButtonBase
    {
        public bool? IsChecked { get => Get<bool?>(false); set => Set(value); }
        protected internal override void OnClick() { IsChecked = IsChecked != true; base.OnClick(); }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost { public Settings Settings { get; } = new(); }
    public class Settings { public bool EnableFrameRateCounter { get; set; } }
}

// Types that the app names only in a using; empty here.
namespace System.Windows.Automation { public static class AutomationProperties { } }
namespace System.Windows.Ink { public class Stroke { } }
namespace System.Windows.Shapes { public abstract class Shape { } }
namespace System.Windows.Resources { public class StreamResourceInfo { } }
namespace Microsoft.Phone.Info { public static class DeviceStatus { } }
