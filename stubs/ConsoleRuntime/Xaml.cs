// Stands in for the console's Silverlight-based UI runtime: reading a component's XAML when its generated
// code loads it, and a theme (an assembly's themes/generic.xaml) when a control looks for its default style.
// A small reader: elements of the presentation namespace become the runtime's elements and those of a
// clr-namespace prefix the types of that namespace, x:Name names them, plain attributes set properties from
// text (text, numbers, true/false, enum names, time spans, addresses, types, a style's properties),
// {TemplateBinding Name} binds a property of a template's element to that of the control it is made for,
// Owner.Property attributes call the owner's Set method (Grid.Row), and Owner.Property elements fill a
// collection property (Grid.RowDefinitions), an attached one (VisualStateManager.VisualStateGroups) or set
// a property. A theme is a resource dictionary of styles, each keyed by the type it is for. There are no
// other markup extensions or resources, and no event handlers.
namespace System.Windows.Markup
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Xml.Linq;

    /// <summary>
    /// Reads a component's XAML onto the component.
    /// </summary>
    internal static class ComponentReader
    {
        private static readonly XNamespace Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        private const string ClrNamespace = "clr-namespace:";

        private const string TemplateBinding = "{TemplateBinding ";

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

            Fill(component, root, null);
        }

        /// <summary>
        /// Reads a theme: a resource dictionary of styles, each keyed by the type it is for.
        /// </summary>
        /// <param name="xaml">The theme's XAML.</param>
        /// <returns>The styles by their target type.</returns>
        public static Dictionary<Type, Style> LoadTheme(Stream xaml)
        {
            XElement root = XDocument.Load(xaml).Root;
            if (root.Name != Presentation + "ResourceDictionary")
            {
                throw new InvalidOperationException("A theme is a ResourceDictionary, not a " + root.Name.LocalName + ".");
            }

            return root.Elements().Select(e => (Style)Create(e, null)).ToDictionary(style => style.TargetType);
        }

        private static object Create(XElement element, Control templatedParent)
        {
            Type type = ResolveType(element.Name);
            if (type == typeof(ControlTemplate))
            {
                // Each control the template is applied to gets its own copy of the elements.
                XElement root = element.Elements().Single();
                return new ControlTemplate(control => (FrameworkElement)Create(root, control)) { TargetType = ReadType(element, (string)element.Attribute("TargetType")) };
            }

            object created = Activator.CreateInstance(type);
            Fill(created, element, templatedParent);
            return created;
        }

        private static void Fill(object target, XElement element, Control templatedParent)
        {
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name.Namespace == Xaml)
                {
                    if (attribute.Name.LocalName == "Name")
                    {
                        SetProperty(target, element, "Name", attribute.Value);
                    }
                    else if (attribute.Name.LocalName != "Class")
                    {
                        // Only x:Name and x:Class are read here. Any other x: attribute, such as
                        // x:Key, throws, whereas the runtime's parser accepts it.
                        throw new InvalidOperationException("x:" + attribute.Name.LocalName + " is not read.");
                    }
                }
                else if (attribute.Name.Namespace == XNamespace.None)
                {
                    SetAttribute(target, element, attribute.Name.LocalName, attribute.Value, templatedParent);
                }
                else
                {
                    // An attribute in any other namespace throws here, even one whose prefix
                    // mc:Ignorable lists. The runtime's parser skips such attributes.
                    throw new InvalidOperationException("The attribute " + attribute.Name + " is not read.");
                }
            }

            foreach (XElement child in element.Elements())
            {
                if (child.Name.LocalName.Contains('.'))
                {
                    SetPropertyElement(target, child, templatedParent);
                }
                else
                {
                    AddContent(target, Create(child, templatedParent));
                }
            }
        }

        private static void SetAttribute(object target, XElement element, string name, string text, Control templatedParent)
        {
            int dot = name.IndexOf('.');
            if (dot < 0 && text.StartsWith(TemplateBinding, StringComparison.Ordinal))
            {
                if (templatedParent == null)
                {
                    throw new InvalidOperationException("A template binding is read only in a control's template.");
                }

                string path = text.Substring(TemplateBinding.Length).TrimEnd('}').Trim();
                BindingOperations.SetBinding((DependencyObject)target, FindProperty(target.GetType(), name), new Binding(path) { Source = templatedParent });
                return;
            }

            if (dot < 0)
            {
                // Text in braces other than a template binding, such as {Binding Name} or
                // {StaticResource Key}, goes to FromText as plain text. The runtime's parser reads
                // it as a markup extension instead.
                SetProperty(target, element, name, text);
                return;
            }

            Type owner = ResolveType(element.Name.Namespace + name.Substring(0, dot));
            string property = name.Substring(dot + 1);
            MethodInfo setter = owner.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == "Set" + property && m.GetParameters().Length == 2 && m.GetParameters()[0].ParameterType.IsInstanceOfType(target));
            if (setter == null)
            {
                throw new InvalidOperationException(owner.Name + " has no attached property " + property + " for a " + target.GetType().Name + ".");
            }

            setter.Invoke(null, new[] { target, FromText(text, setter.GetParameters()[1].ParameterType, element) });
        }

        private static void SetProperty(object target, XElement element, string name, string text)
        {
            PropertyInfo property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property == null || !property.CanWrite || property.GetSetMethod() == null)
            {
                throw new InvalidOperationException(target.GetType().Name + " has no property " + name + " to set.");
            }

            property.SetValue(target, FromText(text, property.PropertyType, element));
        }

        private static void SetPropertyElement(object target, XElement element, Control templatedParent)
        {
            string name = element.Name.LocalName;
            int dot = name.IndexOf('.');
            Type owner = ResolveType(element.Name.Namespace + name.Substring(0, dot));
            PropertyInfo property = null;
            IList collection;
            if (owner.IsInstanceOfType(target))
            {
                property = target.GetType().GetProperty(name.Substring(dot + 1), BindingFlags.Public | BindingFlags.Instance);
                if (property == null)
                {
                    throw new InvalidOperationException(target.GetType().Name + " has no property " + name.Substring(dot + 1) + ".");
                }

                collection = property.GetValue(target) as IList;
            }
            else
            {
                // An attached collection, which the owner's Get method gives.
                MethodInfo getter = owner.GetMethod("Get" + name.Substring(dot + 1), BindingFlags.Public | BindingFlags.Static);
                collection = getter == null ? null : getter.Invoke(null, new[] { target }) as IList;
                if (collection == null)
                {
                    throw new InvalidOperationException("A " + target.GetType().Name + " has no " + name + ".");
                }
            }

            object[] values = element.Elements().Select(child => Create(child, templatedParent)).ToArray();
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
            Style style = target as Style;
            VisualStateGroup group = target as VisualStateGroup;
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
            else if (style != null)
            {
                style.Setters.Add((Setter)content);
            }
            else if (group != null)
            {
                group.States.Add((VisualState)content);
            }
            else
            {
                throw new InvalidOperationException("A " + target.GetType().Name + " cannot take a " + content.GetType().Name + " as content here.");
            }
        }

        private static Type ResolveType(XName name)
        {
            Type type;
            if (name.NamespaceName.StartsWith(ClrNamespace, StringComparison.Ordinal))
            {
                // The console SDK's assemblies are one here, so a type is looked up in every loaded
                // assembly rather than in the one the prefix names.
                string clrNamespace = name.NamespaceName.Substring(ClrNamespace.Length).Split(';')[0];
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType(clrNamespace + "." + name.LocalName))
                    .FirstOrDefault(t => t != null && t.IsPublic);
            }
            else if (name.Namespace == Presentation)
            {
                // Only these four namespaces are searched. Presentation elements of other
                // namespaces, such as Rectangle from System.Windows.Shapes or Storyboard from
                // System.Windows.Media.Animation, end in the error below, though the runtime's
                // parser knows them.
                type = PresentationClrNamespaces
                    .Select(n => typeof(UIElement).Assembly.GetType(n + "." + name.LocalName))
                    .FirstOrDefault(t => t != null && t.IsPublic);
            }
            else
            {
                throw new InvalidOperationException("The namespace " + name.Namespace + " is not read.");
            }

            if (type == null)
            {
                throw new InvalidOperationException("There is no element " + name.LocalName + ".");
            }

            return type;
        }

        /// <summary>
        /// Reads a type's name, "prefix:Name" or "Name" in the default namespace.
        /// </summary>
        private static Type ReadType(XElement element, string text)
        {
            if (text == null)
            {
                return null;
            }

            int colon = text.IndexOf(':');
            XNamespace xmlNamespace = colon < 0 ? element.GetDefaultNamespace() : element.GetNamespaceOfPrefix(text.Substring(0, colon));
            if (xmlNamespace == null)
            {
                throw new InvalidOperationException("The prefix of " + text + " is not declared.");
            }

            return ResolveType(xmlNamespace + text.Substring(colon + 1));
        }

        private static DependencyProperty FindProperty(Type owner, string name)
        {
            FieldInfo field = owner.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            DependencyProperty property = field == null ? null : field.GetValue(null) as DependencyProperty;
            if (property == null)
            {
                throw new InvalidOperationException(owner.Name + " has no dependency property " + name + ".");
            }

            return property;
        }

        private static object FromText(string text, Type type, XElement element)
        {
            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            if (plain == typeof(string) || plain == typeof(object))
            {
                return text;
            }

            if (plain == typeof(Type))
            {
                return ReadType(element, text);
            }

            if (plain == typeof(DependencyProperty))
            {
                // A setter's property belongs to the type of the style it is in.
                return FindProperty(ReadType(element.Parent, (string)element.Parent.Attribute("TargetType")), text);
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
                // The text goes straight to Convert here. So Width="Auto", which the runtime's
                // parser reads as NaN, throws a FormatException.
                return Convert.ChangeType(text, plain, CultureInfo.InvariantCulture);
            }

            // A type that the runtime reads through a type converter, such as a brush from "Red",
            // ends here with an error.
            throw new InvalidOperationException("A " + plain.Name + " cannot be read from text.");
        }
    }
}
