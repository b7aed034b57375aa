// Stand-in of the Windows Phone SDK: the Silverlight core of System.Windows that the app uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;

namespace System.Windows
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);

    public class RoutedEventArgs : EventArgs
    {
    }

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
    }

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
        {
            DefaultValue = defaultValue;
            Callback = propertyChangedCallback;
        }

        internal object DefaultValue;
        internal PropertyChangedCallback Callback;
    }

    public class DependencyPropertyChangedEventArgs
    {
        /// <summary>
        /// Only the new value is passed, unlike Silverlight, whose event args also carry OldValue.
        /// </summary>
        internal DependencyPropertyChangedEventArgs(DependencyProperty property, object newValue)
        {
            Property = property;
            NewValue = newValue;
        }

        public DependencyProperty Property { get; private set; }
        public object NewValue { get; private set; }
    }

    public class DependencyProperty
    {
        internal string Name;
        internal PropertyMetadata Metadata;

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            // propertyType and ownerType are ignored, so SetValue accepts a value of any type,
            // where Silverlight throws on a value of the wrong type.
            return new DependencyProperty { Name = name, Metadata = typeMetadata };
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            // An attached property is registered exactly like a plain one.
            return Register(name, propertyType, ownerType, defaultMetadata);
        }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return values.TryGetValue(dp, out value) ? value : dp.Metadata.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            object old = GetValue(dp);
            values[dp] = value;
            if (!Equals(old, value) && dp.Metadata.Callback != null)
                dp.Metadata.Callback(this, new DependencyPropertyChangedEventArgs(dp, value));
        }
    }

    public class PropertyPath
    {
        public PropertyPath(object parameter)
        {
            Property = parameter as DependencyProperty;
        }

        internal DependencyProperty Property;
    }

    public struct Point
    {
        public Point(double x, double y)
            : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Thickness
    {
        public Thickness(double uniformLength)
            : this()
        {
            Left = Top = Right = Bottom = uniformLength;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public enum HorizontalAlignment { Left, Center, Right, Stretch }

    public enum VerticalAlignment { Top, Center, Bottom, Stretch }

    /// <summary>
    /// Only OK exists here; the SDK's MessageBoxResult also has values such as Cancel.
    /// </summary>
    public enum MessageBoxResult { OK }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public class UIElement : DependencyObject
    {
        public event EventHandler<GestureEventArgs> Tap;
        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        internal void RaiseTap()
        {
            if (Tap != null)
                Tap(this, new GestureEventArgs());
        }

        /// <summary>
        /// One call raises ManipulationDelta with the whole translation and then
        /// ManipulationCompleted at once, whereas a real drag reports a series of deltas.
        /// </summary>
        internal void RaiseManipulation(Point translation)
        {
            if (ManipulationDelta != null)
                ManipulationDelta(this, new ManipulationDeltaEventArgs(translation));
            if (ManipulationCompleted != null)
                ManipulationCompleted(this, new ManipulationCompletedEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        private object dataContext;
        private bool hasDataContext;
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();
        internal readonly List<BindingExpression> Bindings = new List<BindingExpression>();

        public FrameworkElement()
        {
            Width = Height = double.NaN;
            Resources = new ResourceDictionary();
        }

        public event RoutedEventHandler Loaded;

        public string Name { get; set; }
        public object Tag { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public ResourceDictionary Resources { get; private set; }
        internal FrameworkElement Parent { get; set; }

        /// <summary>
        /// Inherited from the parent until set; setting it refreshes the bindings below.
        /// </summary>
        public object DataContext
        {
            get { return hasDataContext || Parent == null ? dataContext : Parent.DataContext; }
            set
            {
                dataContext = value;
                hasDataContext = true;
                Refresh(this);
            }
        }

        internal virtual IEnumerable<FrameworkElement> LogicalChildren()
        {
            return Enumerable.Empty<FrameworkElement>();
        }

        internal T Adopt<T>(T child)
        {
            FrameworkElement element = child as FrameworkElement;
            if (element != null)
                element.Parent = this;
            return child;
        }

        private static void Refresh(FrameworkElement element)
        {
            foreach (BindingExpression binding in element.Bindings)
                binding.Refresh();
            foreach (FrameworkElement child in element.LogicalChildren())
                Refresh(child);
        }

        public object FindName(string name)
        {
            object found;
            return Names.TryGetValue(name, out found) ? found : null;
        }

        internal BindingExpression SetBinding(string property, Binding binding)
        {
            BindingExpression expression = new BindingExpression(this, GetType().GetProperty(property), binding);
            Bindings.Add(expression);
            expression.Refresh();
            return expression;
        }

        public BindingExpression GetBindingExpression(DependencyProperty dp)
        {
            return Bindings.FirstOrDefault(b => b.TargetProperty.Name == dp.Name);
        }

        internal void RaiseLoaded()
        {
            if (Loaded != null)
                Loaded(this, new RoutedEventArgs());
        }
    }

    public class DataTemplate
    {
        internal Xml.Linq.XElement Content;

        internal DependencyObject LoadContent()
        {
            return (DependencyObject)XamlLoader.Build(Content, null, null);
        }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
            Resources = new ResourceDictionary();
            ApplicationLifetimeObjects = new List<object>();
            Host = new SilverlightHost();
        }

        public static Application Current { get; private set; }
        public ResourceDictionary Resources { get; private set; }
        public IList ApplicationLifetimeObjects { get; private set; }
        public SilverlightHost Host { get; private set; }
        public UIElement RootVisual { get; set; }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal void RaiseUnhandledException()
        {
            if (UnhandledException != null)
                UnhandledException(this, new ApplicationUnhandledExceptionEventArgs());
        }

        /// <summary>
        /// Loads the XAML embedded as "/Assembly;component/Path" onto the component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(new[] { ";component/" }, StringSplitOptions.None);
            Reflection.Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == parts[0]);
            XamlLoader.Build(XamlLoader.Read(assembly, parts[1]).Root, component, component);
        }
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            // The text is printed and OK comes back at once, whereas the real MessageBox.Show
            // blocks until the user dismisses it.
            PhoneHost.Print("MessageBox: " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }

    /// <summary>
    /// What the device hands the stand-in: where its screen prints, and what waits for its answer.
    /// </summary>
    internal static class PhoneHost
    {
        internal static Action<string> Print = Console.WriteLine;
        internal static Microsoft.Phone.Controls.PhoneApplicationFrame Frame;
        internal static Microsoft.Phone.Tasks.PhotoChooserTask Chooser;
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public SilverlightHost()
        {
            Settings = new Settings();
        }

        public Settings Settings { get; private set; }
    }

    public class Settings
    {
        /// <summary>
        /// The value is only stored; nothing draws a frame-rate counter.
        /// </summary>
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs
    {
    }

    public class ManipulationDelta
    {
        public Point Translation { get; internal set; }
    }

    public class ManipulationDeltaEventArgs : RoutedEventArgs
    {
        internal ManipulationDeltaEventArgs(Point translation)
        {
            DeltaManipulation = new ManipulationDelta { Translation = translation };
        }

        public ManipulationDelta DeltaManipulation { get; private set; }
    }

    public class ManipulationCompletedEventArgs : RoutedEventArgs
    {
    }
}

// Namespaces that the app's files only name in a using line.
namespace System.Windows.Documents
{
    internal class Placeholder
    {
    }
}

namespace System.Windows.Ink
{
    internal class Placeholder
    {
    }
}

namespace System.Windows.Media.Effects
{
    internal class Placeholder
    {
    }
}
