// Stand-in for Silverlight's media: nothing is drawn, and a storyboard sets its end values at once.

namespace System.Windows.Media
{
    public abstract class Brush : DependencyObject { }
    public abstract class Transform : DependencyObject { }
    public class RotateTransform : Transform { public double Angle { get; set; } }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public static Color FromArgb(byte a, byte r, byte g, byte b) => new() { A = a, R = r, G = g, B = b };
        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }
}

namespace System.Windows.Media.Animation
{
    public interface IEasingFunction { }
    public enum EasingMode { EaseOut, EaseIn, EaseInOut }
    public class SineEase : IEasingFunction { public EasingMode EasingMode { get; set; } }

    public abstract class Timeline : DependencyObject
    {
        internal DependencyObject Target;
        internal PropertyPath TargetProperty;
        public Duration Duration { get; set; }
    }

    public class DoubleAnimation : Timeline
    {
        public double? From { get; set; }
        public double? To { get; set; }
        public IEasingFunction EasingFunction { get; set; }
    }

    public class Storyboard : Timeline
    {
        public List<Timeline> Children { get; } = new();
        public event EventHandler Completed;
        public static void SetTarget(Timeline timeline, DependencyObject target) => timeline.Target = target;
        public static void SetTargetProperty(Timeline timeline, PropertyPath path) => timeline.TargetProperty = path;

        public void Begin()
        {
            foreach (var animation in Children.OfType<DoubleAnimation>())
            {
                // Each step of the path but the last gives the object that the next step is read on.
                var steps = animation.TargetProperty.Path.Split('.');
                var owner = steps[..^1].Aggregate((object)animation.Target, (value, step) => Property(value, step, animation).GetValue(value));
                // Only To is used: From, Duration and EasingFunction have no effect in this stub.
                Property(owner, steps[^1], animation).SetValue(owner, animation.To);
            }
            // Completed is raised before Begin returns in this stub, unlike Silverlight, which
            // raises it once the duration has run out.
            Completed?.Invoke(this, EventArgs.Empty);
        }

        static Reflection.PropertyInfo Property(object owner, string step, Timeline animation) =>
            owner.GetType().GetProperty(step) ?? throw new InvalidOperationException("Cannot resolve TargetProperty " + animation.TargetProperty.Path);
    }
}
