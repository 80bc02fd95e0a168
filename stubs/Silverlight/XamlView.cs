// Stand-in for the Silverlight 4 runtime: the XAML reader behind Application.LoadComponent. It
// builds a view into its component: elements, properties from attribute text, attached
// properties, property elements, content, resources by key, x:Name among the component's names,
// and event attributes bound to the component's methods once the whole view is built.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media.Animation;
using System.Xml.Linq;

namespace System.Windows.Markup {
    internal sealed class XamlView {
        private static readonly XNamespace Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        private readonly object component;
        private readonly Dictionary<string, object> names = new Dictionary<string, object>();
        private readonly List<Action> hooks = new List<Action>();

        private XamlView(object component) {
            this.component = component;
        }

        // "/rbnr;component/X.xaml" is the resource X.xaml of the assembly rbnr.
        internal static void Load(object component, Uri resourceLocator) {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(new[] { ";component/" }, StringSplitOptions.None);
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == parts[0]);
            XElement root;
            using (Stream stream = assembly.GetManifestResourceStream(parts[1])) {
                root = XElement.Load(stream);
            }
            XamlView view = new XamlView(component);
            FrameworkElement element = component as FrameworkElement;
            if (element != null) {
                element.Names = view.names;
            }
            view.Build(root, component);
            foreach (Action hook in view.hooks) {
                hook();
            }
        }

        private object Build(XElement element, object built) {
            built = built ?? Activator.CreateInstance(TypeOf(element.Name));
            Storyboard storyboard = built as Storyboard;
            if (storyboard != null) {
                storyboard.Scope = component as FrameworkElement;
            }
            foreach (XAttribute attribute in element.Attributes()) {
                if (attribute.Name == X + "Name") {
                    names[attribute.Value] = built;
                    if (built is FrameworkElement) {
                        ((FrameworkElement)built).Name = attribute.Value;
                    }
                } else if (attribute.Name.Namespace == XNamespace.None && !attribute.IsNamespaceDeclaration) {
                    Set(built, attribute.Name.LocalName, attribute.Value);
                }
            }
            foreach (XElement child in element.Elements()) {
                string[] member = child.Name.LocalName.Split('.');
                if (member.Length == 2) {
                    Type owner = TypeOf(child.Name.Namespace + member[0]);
                    PropertyInfo property = owner.IsInstanceOfType(built) ? built.GetType().GetProperty(member[1]) : null;
                    if (property != null) {
                        Fill(built, property, child.Elements());
                    } else {
                        ((DependencyObject)built).SetValue(Attached(owner, member[1]), Build(child.Elements().Single(), null));
                    }
                } else {
                    string content = built.GetType().GetCustomAttribute<ContentPropertyAttribute>(true).Name;
                    Fill(built, built.GetType().GetProperty(content), new[] { child });
                }
            }
            return built;
        }

        // Children go into the property's collection or dictionary where it holds one, else
        // become its value.
        private void Fill(object built, PropertyInfo property, IEnumerable<XElement> children) {
            object current = property.GetValue(built);
            foreach (XElement child in children) {
                object item = Build(child, null);
                if (current is ResourceDictionary) {
                    ((ResourceDictionary)current).Add((string)child.Attribute(X + "Key") ?? (string)child.Attribute(X + "Name"), item);
                } else if (current is IList) {
                    ((IList)current).Add(item);
                } else {
                    property.SetValue(built, item);
                }
            }
        }

        private void Set(object built, string name, string text) {
            string[] member = name.Split('.');
            EventInfo handled = built.GetType().GetEvent(name);
            if (member.Length == 2) {
                DependencyProperty property = Attached(TypeOf(Presentation + member[0]), member[1]);
                ((DependencyObject)built).SetValue(property, Convert(text, property.Type));
            } else if (handled != null) {
                MethodInfo handler = component.GetType().GetMethod(text, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                hooks.Add(() => handled.AddEventHandler(built, Delegate.CreateDelegate(handled.EventHandlerType, component, handler)));
            } else {
                PropertyInfo property = built.GetType().GetProperty(name);
                property.SetValue(built, Convert(text, property.PropertyType));
            }
        }

        /// <summary>
        /// Text becomes a value only as a string, an enum, a KeyTime, a Type or through
        /// Convert.ChangeType. There are no type converters or markup extensions, so text such as
        /// "1,2,3,4" for a Thickness or "{StaticResource x}" fails or stays a string. Silverlight's
        /// parser converts both.
        /// </summary>
        private static object Convert(string text, Type type) {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(object)) {
                return text;
            }
            if (type.IsEnum) {
                return Enum.Parse(type, text);
            }
            if (type == typeof(KeyTime)) {
                return (KeyTime)TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            }
            if (type == typeof(Type)) {
                return TypeOf(Presentation + text);
            }
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static Type TypeOf(XName name) {
            if (name.NamespaceName.StartsWith("clr-namespace:")) {
                string type = name.NamespaceName.Substring(14).Split(';')[0] + "." + name.LocalName;
                return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(type)).First(t => t != null);
            }
            // A name in the presentation namespace is looked up by its simple name among this
            // assembly's exported types. Silverlight maps that namespace to its own control types
            // instead.
            return typeof(XamlView).Assembly.GetExportedTypes().First(t => t.Name == name.LocalName);
        }

        private static DependencyProperty Attached(Type owner, string name) {
            return (DependencyProperty)owner.GetField(name + "Property").GetValue(null);
        }

        // "(Canvas.Left)" names Canvas.LeftProperty.
        internal static DependencyProperty Property(string path) {
            string[] member = path.Trim('(', ')').Split('.');
            return Attached(TypeOf(Presentation + member[0]), member[1]);
        }
    }
}
