// Stand-in of the Windows Phone SDK: the XAML reader behind Application.LoadComponent and DataTemplate.
// It sets what the stand-in models (text, numbers, bools, enums, resources, bindings, events, content) and skips the rest.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        internal static XDocument Read(Assembly assembly, string path)
        {
            string name = assembly.GetManifestResourceNames().First(n => string.Equals(n, path, StringComparison.OrdinalIgnoreCase));
            using (Stream stream = assembly.GetManifestResourceStream(name))
                return XDocument.Load(stream);
        }

        /// <summary>
        /// Builds the element onto target, or onto a new object of its type when target is null; events hook
        /// the component's methods and names go to its name scope.
        /// </summary>
        internal static object Build(XElement element, object target, object component)
        {
            object obj = target ?? Activator.CreateInstance(TypeOf(element.Name));
            Type type = obj.GetType();
            if (obj is DataTemplate)
            {
                ((DataTemplate)obj).Content = element.Elements().First();
                return obj;
            }
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string name = attribute.Name.LocalName;
                if (attribute.Name == X + "Name")
                {
                    if (obj is FrameworkElement)
                        ((FrameworkElement)obj).Name = attribute.Value;
                    if (component is FrameworkElement)
                        ((FrameworkElement)component).Names[attribute.Value] = obj;
                    continue;
                }
                // Attached properties such as Grid.Row and attributes in other namespaces are
                // skipped, whereas real XAML sets them.
                if (attribute.Name.Namespace != XNamespace.None || name.Contains('.'))
                    continue;
                EventInfo ev = type.GetEvent(name);
                if (ev != null)
                {
                    MethodInfo handler = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (handler == null)
                        throw new InvalidOperationException("Failed to assign to property '" + name + "': no method " + attribute.Value);
                    ev.AddEventHandler(obj, Delegate.CreateDelegate(ev.EventHandlerType, component, handler));
                    continue;
                }
                PropertyInfo property = type.GetProperty(name);
                if (property == null || !property.CanWrite)
                    continue;
                string value = attribute.Value;
                // Text for any other property type, such as a Thickness, is dropped, where real
                // XAML converts it with a type converter.
                if (value.StartsWith("{Binding"))
                    ((FrameworkElement)obj).SetBinding(name, ParseBinding(value, obj, component));
                else if (value.StartsWith("{StaticResource "))
                    property.SetValue(obj, Resource(value, obj, component));
                else if (property.PropertyType == typeof(string) || property.PropertyType.IsEnum || property.PropertyType.IsPrimitive)
                    property.SetValue(obj, BindingExpression.ChangeType(value, property.PropertyType));
            }
            foreach (XElement child in element.Elements())
            {
                int dot = child.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    AddContent(obj, Build(child, null, component));
                    continue;
                }
                PropertyInfo property = type.GetProperty(child.Name.LocalName.Substring(dot + 1));
                if (property == null)
                    continue;
                object value = property.GetValue(obj);
                foreach (XElement item in child.Elements())
                {
                    object built = Build(item, null, component);
                    if (value is IDictionary)
                        ((IDictionary)value).Add((string)item.Attribute(X + "Key"), built);
                    else if (value is IList)
                        ((IList)value).Add(built);
                    else
                        property.SetValue(obj, built);
                }
            }
            return obj;
        }

        private static Type TypeOf(XName name)
        {
            string ns = name.NamespaceName;
            // Types without a clr-namespace are looked up by bare name among this assembly's
            // exported types only.
            Type type = ns.StartsWith("clr-namespace:")
                ? AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType(ns.Substring(14).Split(';')[0] + "." + name.LocalName)).FirstOrDefault(t => t != null)
                : typeof(XamlLoader).Assembly.GetExportedTypes().FirstOrDefault(t => t.Name == name.LocalName);
            if (type == null)
                throw new InvalidOperationException("The type '" + name + "' was not found.");
            return type;
        }

        private static void AddContent(object parent, object child)
        {
            // A child of any other parent type is built but then silently discarded.
            if (parent is Panel)
                ((Panel)parent).Children.Add((UIElement)child);
            else if (parent is Border)
                ((Border)parent).Child = (UIElement)child;
            else if (parent is ContentControl)
                ((ContentControl)parent).Content = child;
            else if (parent is UserControl)
                ((UserControl)parent).Content = (UIElement)child;
        }

        /// <summary>
        /// Looks the key of "{StaticResource Key}" up in the element's, the page's and the application's resources.
        /// </summary>
        private static object Resource(string markup, object obj, object component)
        {
            string key = markup.Substring("{StaticResource ".Length).TrimEnd('}').Trim();
            foreach (ResourceDictionary resources in new[] { obj, component }.OfType<FrameworkElement>().Select(e => e.Resources)
                .Concat(new[] { Application.Current.Resources }))
            {
                // A missing key throws here, as Silverlight does, but the lookup checks only the
                // element, the page and the application.
                if (resources.ContainsKey(key))
                    return resources[key];
            }
            throw new InvalidOperationException("Cannot find a Resource with the Name/Key " + key);
        }

        /// <summary>
        /// Reads "{Binding Path, Mode=TwoWay, Converter={StaticResource Key}}".
        /// </summary>
        private static Binding ParseBinding(string markup, object obj, object component)
        {
            Binding binding = new Binding();
            string inner = markup.Substring("{Binding".Length, markup.Length - "{Binding".Length - 1);
            List<string> parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i <= inner.Length; i++)
            {
                if (i == inner.Length || (inner[i] == ',' && depth == 0))
                {
                    parts.Add(inner.Substring(start, i - start).Trim());
                    start = i + 1;
                }
                else if (inner[i] == '{')
                    depth++;
                else if (inner[i] == '}')
                    depth--;
            }
            foreach (string part in parts.Where(p => p.Length > 0))
            {
                int equals = part.IndexOf('=');
                string key = equals < 0 ? "Path" : part.Substring(0, equals).Trim();
                string value = part.Substring(equals + 1).Trim();
                if (key == "Path")
                    binding.Path = value;
                else if (key == "Mode")
                    binding.Mode = (BindingMode)Enum.Parse(typeof(BindingMode), value);
                else if (key == "Converter")
                    binding.Converter = (IValueConverter)Resource(value, obj, component);
            }
            return binding;
        }
    }
}
