// The device: a stand-in for the phone, which has none here. It starts the app as the phone does, takes the user's
// commands one a line, and prints what the phone would show. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;

namespace Phone
{
    public class Device
    {
        private readonly TextWriter output;
        private PhoneApplicationFrame frame;

        public Device(TextWriter output)
        {
            this.output = output;
            PhoneHost.Print = output.WriteLine;
            PhoneHost.Chooser = null;
        }

        /// <summary>
        /// Creates the app, raises Launching and navigates to the manifest's start page; false when the app ended.
        /// </summary>
        public bool Start()
        {
            return Act(() =>
            {
                Assembly assembly = Assembly.Load("16Puzzle");
                Activator.CreateInstance(assembly.GetTypes().First(t => t.IsSubclassOf(typeof(Application))));
                frame = PhoneHost.Frame;
                PhoneApplicationService.Current.RaiseLaunching();
                using (Stream manifest = assembly.GetManifestResourceStream("Properties/WMAppManifest.xml"))
                {
                    XElement task = XDocument.Load(manifest).Descendants().First(e => e.Name.LocalName == "DefaultTask");
                    frame.Navigate(new Uri("/" + (string)task.Attribute("NavigationPage"), UriKind.Relative));
                }
                return true;
            });
        }

        /// <summary>
        /// Runs one command; false when the app has ended.
        /// </summary>
        public bool Run(string line)
        {
            return Act(() => Command(line.Trim()));
        }

        private bool Act(Func<bool> action)
        {
            try
            {
                bool running = action();
                if (running)
                    frame.RunPending();
                return running;
            }
            catch (Exception ex)
            {
                while (ex is TargetInvocationException && ex.InnerException != null)
                    ex = ex.InnerException;
                // On the phone, an UnhandledException handler that marks the exception handled
                // keeps the app running; here the device ends the app after raising the event,
                // whatever the handler does.
                if (Application.Current != null)
                    Application.Current.RaiseUnhandledException();
                output.WriteLine("Unhandled exception: " + ex);
                return false;
            }
        }

        private bool Command(string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string rest = words.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
            string restAfterName = words.Length > 2 ? rest.Substring(rest.IndexOf(' ') + 1).Trim() : "";
            PhoneApplicationPage page = (PhoneApplicationPage)frame.Page;
            object named = words.Length > 1 ? page.FindName(words[1]) : null;
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    return true;
                case "screen":
                    Screen(page);
                    return true;
                case "type":
                    if (named is TextBox)
                    {
                        ((TextBox)named).Text = restAfterName;
                        return true;
                    }
                    break;
                case "menu":
                    ApplicationBarMenuItem item = page.ApplicationBar == null ? null
                        : page.ApplicationBar.MenuItems.OfType<ApplicationBarMenuItem>().FirstOrDefault(i => i.Text == rest);
                    if (item != null)
                    {
                        item.RaiseClick();
                        return true;
                    }
                    break;
                case "tap":
                    return Tap(named as UIElement, words.Length > 2 ? words[2] : null) || Nothing(line);
                case "slide":
                    if (named is Slider && words.Length > 2 && !double.IsNaN(Number(words[2])))
                    {
                        ((Slider)named).Value = Number(words[2]);
                        return true;
                    }
                    break;
                case "drag":
                    return (words.Length == 5 && words.Skip(1).All(w => !double.IsNaN(Number(w))) && Drag(page, Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4])))
                        || Nothing(line);
                case "photo":
                    return Photo(page, rest) || Nothing(line);
                case "back":
                    if (page.BackKeyPress())
                        return true;
                    if (frame.CanGoBack)
                    {
                        frame.GoBack();
                        return true;
                    }
                    PhoneApplicationService.Current.RaiseClosing();
                    output.WriteLine("The app is closed.");
                    return false;
                default:
                    output.WriteLine("Unknown command: " + line);
                    return true;
            }
            return Nothing(line);
        }

        private bool Nothing(string line)
        {
            output.WriteLine("Nothing to act on: " + line);
            return true;
        }

        private static double Number(string text)
        {
            double value;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : double.NaN;
        }

        private static string Text(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private static IEnumerable<FrameworkElement> Tree(FrameworkElement element)
        {
            return new[] { element }.Concat(element.LogicalChildren().SelectMany(Tree));
        }

        private bool Tap(UIElement element, string index)
        {
            ListBox list = element as ListBox;
            int i;
            if (element == null || (index != null && (list == null || !int.TryParse(index, out i) || i < 0 || i >= list.Items.Count)))
                return false;
            if (index != null)
                list.SelectedItem = list.Items[int.Parse(index)].Key;
            element.RaiseTap();
            return true;
        }

        /// <summary>
        /// A finger on the page's canvas at x,y, moved by dx,dy and lifted: the child under it gets one
        /// ManipulationDelta, then ManipulationCompleted.
        /// </summary>
        private bool Drag(PhoneApplicationPage page, double x, double y, double dx, double dy)
        {
            Canvas canvas = Tree(page).OfType<Canvas>().FirstOrDefault();
            if (canvas == null)
                return false;
            FrameworkElement hit = canvas.Children.OfType<FrameworkElement>().Reverse().FirstOrDefault(c =>
            {
                Point size = Extent(c);
                double left = Canvas.GetLeft(c), top = Canvas.GetTop(c);
                return x >= left && x < left + size.X && y >= top && y < top + size.Y;
            });
            if (hit == null)
                return false;
            hit.RaiseManipulation(new Point(dx, dy));
            return true;
        }

        /// <summary>
        /// An element's Width and Height, or, where it has none, its content's plus its border.
        /// </summary>
        private static Point Extent(FrameworkElement element)
        {
            if (!double.IsNaN(element.Width) && !double.IsNaN(element.Height))
                return new Point(element.Width, element.Height);
            FrameworkElement content = element.LogicalChildren().FirstOrDefault();
            Point size = content == null ? new Point() : Extent(content);
            Border border = element as Border;
            if (border != null)
                return new Point(size.X + border.BorderThickness.Left + border.BorderThickness.Right,
                    size.Y + border.BorderThickness.Top + border.BorderThickness.Bottom);
            return size;
        }

        /// <summary>
        /// Answers the open photo chooser with a file or a cancel: the app is deactivated and activated again, the
        /// chooser completes, and the page is navigated to again.
        /// </summary>
        private bool Photo(PhoneApplicationPage page, string answer)
        {
            PhotoChooserTask chooser = PhoneHost.Chooser;
            if (chooser == null || (answer != "cancel" && !File.Exists(answer)))
                return false;
            PhoneHost.Chooser = null;
            // On the phone, the page gets OnNavigatedFrom and the app gets Deactivated when the
            // chooser opens, and Activated only on the return; here the page gets no NavigatedFrom
            // and both app events come together with the answer. Completed coming before the
            // page's NavigatedTo follows the phone's order.
            PhoneApplicationService.Current.RaiseDeactivatedAndActivated();
            chooser.Complete(answer == "cancel" ? null : File.OpenRead(answer));
            page.NavigatedTo();
            return true;
        }

        private void Screen(PhoneApplicationPage page)
        {
            output.WriteLine("page: " + page.GetType().Name);
            Show(page);
            if (page.ApplicationBar != null)
                output.WriteLine("menu: " + string.Join(" | ", page.ApplicationBar.MenuItems.OfType<ApplicationBarMenuItem>().Select(i => i.Text)));
        }

        private void Show(FrameworkElement element)
        {
            string name = string.IsNullOrEmpty(element.Name) ? "" : " " + element.Name;
            if (element is TextBlock)
                output.WriteLine("text" + name + ": " + ((TextBlock)element).Text);
            else if (element is TextBox)
                output.WriteLine("textbox" + name + ": " + ((TextBox)element).Text);
            else if (element is Slider)
                output.WriteLine("slider" + name + ": " + Text(((Slider)element).Value));
            else if (element is ListBox)
            {
                List<KeyValuePair<object, FrameworkElement>> items = ((ListBox)element).Items;
                output.WriteLine("list" + name + ":");
                for (int i = 0; i < items.Count; i++)
                    output.WriteLine("  [" + i + "] " + string.Join(" ", Tree(items[i].Value).OfType<TextBlock>().Select(t => t.Text)));
            }
            else if (element is Canvas)
            {
                output.WriteLine("canvas" + name + ":");
                foreach (FrameworkElement child in ((Canvas)element).Children.OfType<FrameworkElement>()
                    .OrderBy(Canvas.GetTop).ThenBy(Canvas.GetLeft))
                    output.WriteLine("  at " + Text(Canvas.GetLeft(child)) + "," + Text(Canvas.GetTop(child)) + ": " + Slice(child));
            }
            else
            {
                foreach (FrameworkElement child in element.LogicalChildren())
                    Show(child);
            }
        }

        /// <summary>
        /// Which part of which picture an element shows, as "slice X,Y WxH of FILE".
        /// </summary>
        private static string Slice(FrameworkElement element)
        {
            Image image = Tree(element).OfType<Image>().FirstOrDefault();
            WriteableBitmap bitmap = image == null ? null : image.Source as WriteableBitmap;
            if (bitmap == null)
                return "no picture";
            BitmapImage picture = bitmap.RenderedFrom as BitmapImage;
            FileStream file = picture == null ? null : picture.Source as FileStream;
            return "slice " + Text(0 - bitmap.OffsetX) + "," + Text(0 - bitmap.OffsetY) + " " + bitmap.PixelWidth + "x" + bitmap.PixelHeight
                + " of " + (file == null ? "?" : Path.GetFileName(file.Name));
        }
    }
}
