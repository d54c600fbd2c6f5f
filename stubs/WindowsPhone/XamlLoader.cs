/*
 * Stands in for the Windows Phone runtime's XAML parser behind Application.LoadComponent and
 * DataTemplate.LoadContent. It builds the elements from the stand-in types, sets the literal
 * attributes that a stand-in type has a property for, keeps {Binding Path} for the DataContext,
 * ignores {StaticResource} (the phone theme), wires events to the component's methods and
 * registers each x:Name for FindName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>Reads a XAML file embedded in the assembly, such as /DetailsPage.xaml.</summary>
        internal static XElement Read(Assembly assembly, string path)
        {
            Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + "." + path.TrimStart('/').Replace('/', '.'));
            if (stream == null)
                throw new FileNotFoundException("No such XAML file: " + path);
            using (stream)
                return XDocument.Load(stream).Root;
        }

        internal static void LoadComponent(object component, Uri resourceLocator)
        {
            string uri = resourceLocator.OriginalString;
            Load(Read(component.GetType().Assembly, uri.Substring(uri.IndexOf(";component/") + 11)), component);
        }

        /// <summary>Builds the element into the component, or a new object where there is none.</summary>
        internal static object Load(XElement root, object component)
        {
            Dictionary<string, object> names = new Dictionary<string, object>();
            object built = Build(root, component, component, names);
            if (built is FrameworkElement)
                ((FrameworkElement)built).NameScope = names;
            return built;
        }

        private static object Build(XElement element, object target, object component, Dictionary<string, object> names)
        {
            object built = target ?? Activator.CreateInstance(TypeOf(element.Name));
            if (built is DataTemplate)
            {
                // The template's content is built anew for each item by LoadContent.
                ((DataTemplate)built).Content = element.Elements().First();
                return built;
            }
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName, value = attribute.Value;
                if (attribute.Name == X + "Name")
                    names[value] = built;
                else if (attribute.Name.Namespace != XNamespace.None || name.Contains('.') || value.StartsWith("{StaticResource"))
                    continue;
                EventInfo handler = built.GetType().GetEvent(name);
                PropertyInfo property = built.GetType().GetProperty(name);
                if (handler != null)
                    handler.AddEventHandler(built, Delegate.CreateDelegate(handler.EventHandlerType, component, value));
                else if (property != null && value.StartsWith("{Binding"))
                    ((FrameworkElement)built).Bindings.Add(new KeyValuePair<PropertyInfo, string>(property, value.Substring(8).TrimEnd('}').Replace("Path=", "").Trim()));
                else if (property != null && property.CanWrite)
                    property.SetValue(built, property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, value) : Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
            }
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                int dot = name.IndexOf('.');
                if (dot < 0)
                {
                    Attach(built, built.GetType().GetProperty("Children") ?? built.GetType().GetProperty("Content"), Build(child, null, component, names));
                    continue;
                }
                // A property element: the element's own property, or an attached one that its
                // owner sets, as shell:SystemTray.ProgressIndicator; others (resources) are ignored.
                PropertyInfo property = built.GetType().GetProperty(name.Substring(dot + 1));
                foreach (XElement item in child.Elements())
                {
                    object value = Build(item, null, component, names);
                    if (property != null)
                        Attach(built, property, value);
                    else
                        TypeOf(XName.Get(name.Substring(0, dot), child.Name.NamespaceName)).GetMethod("Set" + name.Substring(dot + 1)).Invoke(null, new object[] { built, value });
                }
            }
            return built;
        }

        private static void Attach(object parent, PropertyInfo property, object child)
        {
            if (typeof(IList).IsAssignableFrom(property.PropertyType))
                ((IList)property.GetValue(parent)).Add(child);
            else
                property.SetValue(parent, child);
            if (parent is FrameworkElement && child is FrameworkElement)
                ((FrameworkElement)parent).AddChild((FrameworkElement)child);
        }

        /// <summary>
        /// The stand-in type of an element: a clr-namespace names its namespace, the default XAML
        /// namespace stands for System.Windows.Controls and System.Windows.
        /// </summary>
        private static Type TypeOf(XName name)
        {
            string space = name.NamespaceName;
            string[] spaces = space.StartsWith("clr-namespace:") ? new[] { space.Substring(14).Split(';')[0] } : new[] { "System.Windows.Controls", "System.Windows" };
            foreach (string candidate in spaces)
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type type = assembly.GetType(candidate + "." + name.LocalName);
                    if (type != null)
                        return type;
                }
            throw new TypeLoadException("No such XAML element: " + name);
        }
    }
}
