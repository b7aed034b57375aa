// Stand-in of the Windows Phone SDK: the Silverlight controls of System.Windows.Controls that the app uses.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    public class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement owner;

        internal UIElementCollection(FrameworkElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, owner.Adopt(item));
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; private set; }
        public Brush Background { get; set; }

        internal override IEnumerable<FrameworkElement> LogicalChildren()
        {
            return Children.OfType<FrameworkElement>();
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty =
            DependencyProperty.RegisterAttached("Left", typeof(double), typeof(Canvas), new PropertyMetadata(0.0, null));
        public static readonly DependencyProperty TopProperty =
            DependencyProperty.RegisterAttached("Top", typeof(double), typeof(Canvas), new PropertyMetadata(0.0, null));

        public static double GetLeft(UIElement element)
        {
            return (double)element.GetValue(LeftProperty);
        }

        public static void SetLeft(UIElement element, double length)
        {
            element.SetValue(LeftProperty, length);
        }

        public static double GetTop(UIElement element)
        {
            return (double)element.GetValue(TopProperty);
        }

        public static void SetTop(UIElement element, double length)
        {
            element.SetValue(TopProperty, length);
        }
    }

    public class Border : FrameworkElement
    {
        private UIElement child;

        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }

        public UIElement Child
        {
            get { return child; }
            set { child = Adopt(value); }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren()
        {
            return new[] { child }.OfType<FrameworkElement>();
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
        public Stretch Stretch { get; set; }
    }

    public class Control : FrameworkElement
    {
    }

    public class TextBox : Control
    {
        public TextBox()
        {
            Text = "";
        }

        public string Text { get; set; }
    }

    public class Slider : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(Slider),
            new PropertyMetadata(0.0, (d, e) => ((Slider)d).OnValueChanged()));

        public double Minimum { get; set; }
        public double Maximum { get; set; }

        /// <summary>
        /// The value is not held between Minimum and Maximum here, whereas Silverlight keeps a
        /// Slider's Value within its range.
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<double> ValueChanged;

        private void OnValueChanged()
        {
            // ValueChanged carries no old or new value here, unlike Silverlight's event arguments.
            if (ValueChanged != null)
                ValueChanged(this, new RoutedPropertyChangedEventArgs<double>());
        }
    }

    /// <summary>
    /// Shows each item of ItemsSource through a fresh tree of ItemTemplate, with the item as its DataContext.
    /// </summary>
    public class ListBox : Control
    {
        private IEnumerable itemsSource;
        internal readonly List<KeyValuePair<object, FrameworkElement>> Items = new List<KeyValuePair<object, FrameworkElement>>();

        public DataTemplate ItemTemplate { get; set; }
        public object SelectedItem { get; set; }

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            // A null ItemsSource throws here, where Silverlight clears the list. An ItemsSource
            // set without an ItemTemplate fails too, where Silverlight shows each item's ToString.
            // Later changes to an observable collection are not followed.
            set
            {
                itemsSource = value;
                Items.Clear();
                foreach (object item in value)
                {
                    FrameworkElement tree = Adopt((FrameworkElement)ItemTemplate.LoadContent());
                    tree.DataContext = item;
                    Items.Add(new KeyValuePair<object, FrameworkElement>(item, tree));
                }
            }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren()
        {
            return Items.Select(i => i.Value);
        }
    }

    public class ContentControl : Control
    {
        private object content;

        public object Content
        {
            get { return content; }
            set { content = Adopt(value); }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren()
        {
            return new[] { content }.OfType<FrameworkElement>();
        }
    }

    public class UserControl : Control
    {
        private UIElement content;

        public UIElement Content
        {
            get { return content; }
            set { content = Adopt(value); }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren()
        {
            return new[] { content }.OfType<FrameworkElement>();
        }
    }

    public class Page : UserControl
    {
        public NavigationService NavigationService { get; internal set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected virtual void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        protected virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo()
        {
            OnNavigatedTo(new NavigationEventArgs());
        }

        /// <summary>
        /// Setting Cancel in OnNavigatingFrom stops nothing here, whereas in Silverlight it cancels
        /// the navigation.
        /// </summary>
        internal void NavigatedFrom()
        {
            OnNavigatingFrom(new NavigatingCancelEventArgs());
            OnNavigatedFrom(new NavigationEventArgs());
        }
    }
}
