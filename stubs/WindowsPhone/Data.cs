// Stand-in of the Windows Phone SDK: Silverlight's data binding, System.Windows.Data.
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public enum BindingMode { OneWay, TwoWay }

    public class Binding
    {
        public string Path { get; set; }
        public BindingMode Mode { get; set; }
        public IValueConverter Converter { get; set; }
    }

    /// <summary>
    /// Joins a target's property to a property of the target's DataContext.
    /// </summary>
    public class BindingExpression
    {
        private readonly FrameworkElement target;
        private readonly Binding binding;
        private object source;

        internal BindingExpression(FrameworkElement target, PropertyInfo targetProperty, Binding binding)
        {
            this.target = target;
            this.binding = binding;
            TargetProperty = targetProperty;
        }

        internal PropertyInfo TargetProperty { get; private set; }

        private PropertyInfo SourceProperty
        {
            get { return string.IsNullOrEmpty(binding.Path) ? null : source.GetType().GetProperty(binding.Path); }
        }

        internal void Refresh()
        {
            object context = target.DataContext;
            if (context != source)
            {
                if (source is INotifyPropertyChanged)
                    ((INotifyPropertyChanged)source).PropertyChanged -= SourceChanged;
                source = context;
                if (source is INotifyPropertyChanged)
                    ((INotifyPropertyChanged)source).PropertyChanged += SourceChanged;
            }
            if (source == null)
                return;
            object value = SourceProperty == null ? source : SourceProperty.GetValue(source);
            // Converters get a null parameter here; Silverlight passes Binding.ConverterParameter,
            // which this stub's Binding lacks.
            if (binding.Converter != null)
                value = binding.Converter.Convert(value, TargetProperty.PropertyType, null, CultureInfo.CurrentCulture);
            TargetProperty.SetValue(target, ChangeType(value, TargetProperty.PropertyType));
        }

        private void SourceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == binding.Path)
                Refresh();
        }

        public void UpdateSource()
        {
            if (binding.Mode != BindingMode.TwoWay || source == null)
                return;
            object value = TargetProperty.GetValue(target);
            if (binding.Converter != null)
                value = binding.Converter.ConvertBack(value, SourceProperty.PropertyType, null, CultureInfo.CurrentCulture);
            SourceProperty.SetValue(source, ChangeType(value, SourceProperty.PropertyType));
        }

        internal static object ChangeType(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            if (type.IsEnum)
                return Enum.Parse(type, value.ToString());
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
