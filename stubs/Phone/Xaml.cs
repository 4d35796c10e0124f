// Part of the stand-in for the Windows Phone 7 Silverlight runtime: builds a view from its XAML.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows
{
    /// <summary>
    /// Builds the elements of a view for a component (the page or the app whose x:Class it is):
    /// each element by its XML name, attributes set as properties, or wired to the component's
    /// method of that name when they name an event.
    /// </summary>
    internal class XamlReader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly Dictionary<string, Type> types = typeof(XamlReader).Assembly.GetExportedTypes()
            .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());

        readonly object component;
        readonly Dictionary<string, object> names = new Dictionary<string, object>();

        internal XamlReader(object component)
        {
            this.component = component;
            if (component is FrameworkElement root) root.names = names;
        }

        internal static XElement Read(Assembly assembly, string name)
        {
            using (var stream = assembly.GetManifestResourceStream(name) ?? throw new InvalidOperationException("no view " + name))
                return XElement.Load(stream);
        }

        /// <summary>Creates an element; item is the list item a template copy is bound to.</summary>
        internal object Create(XElement xaml, object item)
        {
            Type type = types[xaml.Name.LocalName];
            if (type == typeof(DataTemplate)) return new DataTemplate { reader = this, xaml = xaml.Elements().Single() };
            object element = Activator.CreateInstance(type);
            Apply(element, xaml, item);
            return element;
        }

        internal void Apply(object target, XElement xaml, object item)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in xaml.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name != X + "Class"))
            {
                string name = attribute.Name.LocalName;
                if (attribute.Name == X + "Name" && item == null) names[attribute.Value] = target;
                EventInfo e = type.GetEvent(name);
                if (e != null)
                {
                    MethodInfo handler = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, component, handler));
                    continue;
                }
                PropertyInfo property = type.GetProperty(name);
                property.SetValue(target, Convert(attribute.Value.StartsWith("{Binding") ? Bind(item, attribute.Value) : attribute.Value, property.PropertyType));
            }
            foreach (XElement child in xaml.Elements())
            {
                string name = child.Name.LocalName;
                if (!name.Contains('.'))
                {
                    ((FrameworkElement)target).Children.Add((FrameworkElement)Create(child, item));
                    continue;
                }
                // A property element, such as ListBox.ItemTemplate: a list gets each child, any other property the one child.
                PropertyInfo property = type.GetProperty(name.Substring(name.IndexOf('.') + 1));
                if (property.GetValue(target) is IList list) foreach (XElement value in child.Elements()) list.Add(Create(value, item));
                else property.SetValue(target, Create(child.Elements().Single(), item));
            }
        }

        /// <summary>{Binding a.b}: the item's property a, then that value's property b.</summary>
        static object Bind(object item, string binding)
        {
            foreach (string step in binding.Substring(8).TrimEnd('}').Trim().Split('.', StringSplitOptions.RemoveEmptyEntries))
                item = item?.GetType().GetProperty(step).GetValue(item);
            return item;
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.Parse(type, (string)value);
            return type == typeof(string) ? value.ToString() : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
