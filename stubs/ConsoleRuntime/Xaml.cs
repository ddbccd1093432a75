// Stands in for the console's Silverlight-based UI runtime: reading a component's XAML when its generated
// code loads it. A small reader: elements of the presentation namespace become the runtime's elements,
// x:Name names them, plain attributes set properties from text (text, numbers, true/false, enum names,
// time spans, addresses), Owner.Property attributes call the owner's Set method (Grid.Row), and
// Owner.Property elements fill a collection property (Grid.RowDefinitions) or set a property. There are
// no markup extensions, bindings, resources or event handlers.
namespace System.Windows.Markup
{
    using System.Collections;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Controls;
    using System.Xml.Linq;

    /// <summary>
    /// Reads a component's XAML onto the component.
    /// </summary>
    internal static class ComponentReader
    {
        private static readonly XNamespace Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static readonly string[] PresentationClrNamespaces =
        {
            "System.Windows.Controls",
            "System.Windows.Controls.Primitives",
            "System.Windows",
            "System.Windows.Documents",
        };

        /// <summary>
        /// Reads the XAML: its root element describes the component itself.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="xaml">The XAML.</param>
        public static void Load(object component, Stream xaml)
        {
            XElement root = XDocument.Load(xaml).Root;
            string className = (string)root.Attribute(Xaml + "Class");
            if (className != null && className != component.GetType().FullName)
            {
                throw new InvalidOperationException("The XAML is for " + className + ", not " + component.GetType().FullName + ".");
            }

            Type rootType = ResolveType(root.Name);
            if (!rootType.IsInstanceOfType(component))
            {
                throw new InvalidOperationException("The XAML's root is a " + rootType.Name + ", which " + component.GetType().FullName + " is not.");
            }

            Fill(component, root);
        }

        private static object Create(XElement element)
        {
            Type type = ResolveType(element.Name);
            object created = Activator.CreateInstance(type);
            Fill(created, element);
            return created;
        }

        private static void Fill(object target, XElement element)
        {
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name.Namespace == Xaml)
                {
                    if (attribute.Name.LocalName == "Name")
                    {
                        SetProperty(target, "Name", attribute.Value);
                    }
                    else if (attribute.Name.LocalName != "Class")
                    {
                        throw new InvalidOperationException("x:" + attribute.Name.LocalName + " is not read.");
                    }
                }
                else if (attribute.Name.Namespace == XNamespace.None)
                {
                    SetAttribute(target, element.Name.Namespace, attribute.Name.LocalName, attribute.Value);
                }
                else
                {
                    throw new InvalidOperationException("The attribute " + attribute.Name + " is not read.");
                }
            }

            foreach (XElement child in element.Elements())
            {
                if (child.Name.LocalName.Contains('.'))
                {
                    SetPropertyElement(target, child);
                }
                else
                {
                    AddContent(target, Create(child));
                }
            }
        }

        private static void SetAttribute(object target, XNamespace xmlNamespace, string name, string text)
        {
            int dot = name.IndexOf('.');
            if (dot < 0)
            {
                SetProperty(target, name, text);
                return;
            }

            Type owner = ResolveType(xmlNamespace + name.Substring(0, dot));
            string property = name.Substring(dot + 1);
            MethodInfo setter = owner.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == "Set" + property && m.GetParameters().Length == 2 && m.GetParameters()[0].ParameterType.IsInstanceOfType(target));
            if (setter == null)
            {
                throw new InvalidOperationException(owner.Name + " has no attached property " + property + " for a " + target.GetType().Name + ".");
            }

            setter.Invoke(null, new[] { target, FromText(text, setter.GetParameters()[1].ParameterType) });
        }

        private static void SetProperty(object target, string name, string text)
        {
            PropertyInfo property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property == null || !property.CanWrite || property.GetSetMethod() == null)
            {
                throw new InvalidOperationException(target.GetType().Name + " has no property " + name + " to set.");
            }

            property.SetValue(target, FromText(text, property.PropertyType));
        }

        private static void SetPropertyElement(object target, XElement element)
        {
            string name = element.Name.LocalName;
            int dot = name.IndexOf('.');
            Type owner = ResolveType(element.Name.Namespace + name.Substring(0, dot));
            if (!owner.IsInstanceOfType(target))
            {
                throw new InvalidOperationException("A " + target.GetType().Name + " has no " + name + ".");
            }

            PropertyInfo property = target.GetType().GetProperty(name.Substring(dot + 1), BindingFlags.Public | BindingFlags.Instance);
            if (property == null)
            {
                throw new InvalidOperationException(target.GetType().Name + " has no property " + name.Substring(dot + 1) + ".");
            }

            object[] values = element.Elements().Select(Create).ToArray();
            IList collection = property.GetValue(target) as IList;
            if (collection != null)
            {
                foreach (object value in values)
                {
                    collection.Add(value);
                }
            }
            else if (values.Length == 1 && property.CanWrite)
            {
                property.SetValue(target, values[0]);
            }
            else
            {
                throw new InvalidOperationException(name + " takes one element.");
            }
        }

        private static void AddContent(object target, object content)
        {
            Panel panel = target as Panel;
            UserControl userControl = target as UserControl;
            ContentControl contentControl = target as ContentControl;
            ItemsControl itemsControl = target as ItemsControl;
            if (panel != null)
            {
                panel.Children.Add((UIElement)content);
            }
            else if (userControl != null && userControl.Content == null)
            {
                userControl.Content = (UIElement)content;
            }
            else if (contentControl != null && contentControl.Content == null)
            {
                contentControl.Content = content;
            }
            else if (itemsControl != null)
            {
                itemsControl.Items.Add(content);
            }
            else
            {
                throw new InvalidOperationException("A " + target.GetType().Name + " cannot take a " + content.GetType().Name + " as content here.");
            }
        }

        private static Type ResolveType(XName name)
        {
            if (name.Namespace != Presentation)
            {
                throw new InvalidOperationException("The namespace " + name.Namespace + " is not read.");
            }

            Type type = PresentationClrNamespaces
                .Select(n => typeof(UIElement).Assembly.GetType(n + "." + name.LocalName))
                .FirstOrDefault(t => t != null && t.IsPublic);
            if (type == null)
            {
                throw new InvalidOperationException("There is no element " + name.LocalName + ".");
            }

            return type;
        }

        private static object FromText(string text, Type type)
        {
            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            if (plain == typeof(string) || plain == typeof(object))
            {
                return text;
            }

            if (plain.IsEnum)
            {
                return Enum.Parse(plain, text, true);
            }

            if (plain == typeof(TimeSpan))
            {
                return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            }

            if (plain == typeof(Uri))
            {
                return new Uri(text, UriKind.RelativeOrAbsolute);
            }

            if (typeof(IConvertible).IsAssignableFrom(plain))
            {
                return Convert.ChangeType(text, plain, CultureInfo.InvariantCulture);
            }

            throw new InvalidOperationException("A " + plain.Name + " cannot be read from text.");
        }
    }
}
