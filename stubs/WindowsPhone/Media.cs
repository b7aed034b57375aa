// Stand-in of the Windows Phone SDK: Silverlight's System.Windows.Media, with its animations and bitmaps.
// Nothing is drawn: pictures keep what they were made from, animations jump to their end.
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public static class Colors
    {
        public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
        public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
    }

    public enum Stretch { None, Fill, Uniform, UniformToFill }

    public class Brush : DependencyObject
    {
    }

    public class SolidColorBrush : Brush
    {
        /// <summary>
        /// The color is dropped, and the brush has no Color property, unlike Silverlight's
        /// SolidColorBrush.
        /// </summary>
        public SolidColorBrush(Color color)
        {
        }
    }

    public class ImageSource : DependencyObject
    {
    }

    public class Transform : DependencyObject
    {
    }

    public class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    public class Timeline : DependencyObject
    {
        internal DependencyObject Target;
        internal PropertyPath TargetProperty;

        public TimeSpan? BeginTime { get; set; }
        public TimeSpan Duration { get; set; }
    }

    public class DoubleAnimation : Timeline
    {
        public double? To { get; set; }
    }

    public class Storyboard : Timeline
    {
        public Storyboard()
        {
            Children = new List<Timeline>();
        }

        public List<Timeline> Children { get; private set; }

        public static void SetTarget(Timeline timeline, DependencyObject target)
        {
            timeline.Target = target;
        }

        public static void SetTargetProperty(Timeline element, PropertyPath path)
        {
            element.TargetProperty = path;
        }

        /// <summary>
        /// With no frames to show, each animation sets its target to its end value at once.
        /// </summary>
        public void Begin()
        {
            foreach (DoubleAnimation animation in Children)
            {
                if (animation.To.HasValue)
                    animation.Target.SetValue(animation.TargetProperty.Property, animation.To.Value);
            }
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        internal Stream Source;

        public void SetSource(Stream streamSource)
        {
            Source = streamSource;
        }
    }

    /// <summary>
    /// Records the picture it was rendered from and the offset, so the device can tell which slice it shows.
    /// </summary>
    public class WriteableBitmap : ImageSource
    {
        internal int PixelWidth;
        internal int PixelHeight;
        internal ImageSource RenderedFrom;
        internal double OffsetX;
        internal double OffsetY;

        public WriteableBitmap(int pixelWidth, int pixelHeight)
        {
            PixelWidth = pixelWidth;
            PixelHeight = pixelHeight;
        }

        /// <summary>
        /// Only an Image element works here, and only a TranslateTransform's offset is recorded;
        /// Silverlight renders any UIElement with any transform.
        /// </summary>
        public void Render(UIElement element, Transform transform)
        {
            RenderedFrom = ((Image)element).Source;
            TranslateTransform translate = transform as TranslateTransform;
            if (translate != null)
            {
                OffsetX = translate.X;
                OffsetY = translate.Y;
            }
        }

        public void Invalidate()
        {
        }
    }
}
