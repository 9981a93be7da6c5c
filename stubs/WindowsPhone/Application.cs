// Stand-in for the Windows Phone 7.1 SDK: the application, its lifetime services, the message box and the
// run-time XAML loader that Application.LoadComponent uses. stubs/Device drives them as the phone does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Xml.Linq;

namespace System.Windows
{
    public interface IApplicationService
    {
        void StartService(ApplicationServiceContext context);
        void StopService();
    }

    public interface IApplicationLifetimeAware
    {
        void Starting();
        void Started();
        void Exiting();
        void Exited();
    }

    public class ApplicationServiceContext
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            this.ExceptionObject = ex;
            this.Handled = handled;
        }

        public Exception ExceptionObject { get; private set; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
            this.ApplicationLifetimeObjects = new List<object>();
        }

        public static Application Current { get; private set; }
        public IList ApplicationLifetimeObjects { get; private set; }
        public UIElement RootVisual { get; set; }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// "/Assembly;component/path" names a resource of that assembly, and a plain "/path" one of the app's.
        /// </summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string path = uriResource.OriginalString.TrimStart('/');
            Assembly assembly = Current == null ? null : Current.GetType().Assembly;
            int component = path.IndexOf(";component/", StringComparison.Ordinal);
            if (component >= 0)
            {
                assembly = Assembly.Load(path.Substring(0, component));
                path = path.Substring(component + ";component/".Length);
            }
            // A plain path is looked up among the app assembly's embedded resources, under a name
            // equal to the path, while on a phone a path without ;component names a content file
            // in the app's package.
            Stream stream = assembly.GetManifestResourceStream(path);
            return stream == null ? null : new StreamResourceInfo(stream, null);
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            StreamResourceInfo xaml = GetResourceStream(resourceLocator);
            if (xaml == null)
            {
                throw new IOException("No XAML resource " + resourceLocator);
            }
            // The loader knows no markup extensions, so an attribute such as {Binding Text} or
            // {StaticResource Key} is converted as plain text; XAML would make a binding or look
            // up the resource.
            new XamlLoader(component).Load(XDocument.Load(xaml.Stream).Root);
        }

        /// <summary>
        /// Returns whether a handler took the exception; if none did, the app ends.
        /// </summary>
        internal bool RaiseUnhandledException(Exception exception)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(exception, false);
            this.UnhandledException?.Invoke(this, args);
            return args.Handled;
        }
    }

    public enum MessageBoxButton
    {
        OK,
        OKCancel,
    }

    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
    }

    /// <summary>
    /// Prints the box on the device's screen; an OK/Cancel box takes the next input line as its answer.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, string.Empty, MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine(("-- message " + caption).Trim() + " --");
            Console.WriteLine(messageBoxText);
            // An OK box returns at once, without waiting for the user, while a phone's
            // MessageBox.Show blocks until the box is dismissed.
            if (button == MessageBoxButton.OK)
            {
                return MessageBoxResult.OK;
            }
            Console.WriteLine("(answer ok or cancel)");
            string answer = Console.ReadLine();
            Console.WriteLine("> " + answer);
            return "ok".Equals((answer ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase) ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }

    /// <summary>
    /// Builds the tree that a XAML resource describes onto its root component, hooks events to the root's
    /// handlers and gathers the names for FindName.
    /// </summary>
    internal class XamlLoader
    {
        private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string PresentationNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly string[] ContentProperties = { "Children", "Items", "Content" };

        private readonly object root;
        private readonly Dictionary<string, object> names = new Dictionary<string, object>();

        internal XamlLoader(object root)
        {
            this.root = root;
        }

        internal void Load(XElement element)
        {
            this.Fill(this.root, element);
            var frameworkElement = this.root as FrameworkElement;
            if (frameworkElement != null)
            {
                frameworkElement.Names = this.names;
            }
        }

        private object Create(XElement element)
        {
            Type type = this.ResolveType(element.Name);
            if (!element.HasElements && element.Value.Length > 0)
            {
                // A value written as text, such as <sys:String>inches</sys:String>.
                return Convert(element.Value, type);
            }
            object instance = Activator.CreateInstance(type);
            this.Fill(instance, element);
            return instance;
        }

        private void Fill(object instance, XElement element)
        {
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name == XName.Get("Name", XamlNamespace))
                {
                    this.names[attribute.Value] = instance;
                    var frameworkElement = instance as FrameworkElement;
                    if (frameworkElement != null)
                    {
                        frameworkElement.Name = attribute.Value;
                    }
                }
                else if (attribute.Name.NamespaceName != XamlNamespace)
                {
                    this.SetMember(instance, attribute.Name, attribute.Value, null);
                }
            }
            foreach (XElement child in element.Elements())
            {
                if (child.Name.LocalName.Contains('.'))
                {
                    // A property element, such as <Application.ApplicationLifetimeObjects>.
                    foreach (XElement value in child.Elements())
                    {
                        this.SetMember(instance, child.Name, this.Create(value), value);
                    }
                }
                else
                {
                    // The content property is the first of Children, Items and Content that the
                    // type has, in that order, while XAML reads it from the type's
                    // ContentPropertyAttribute.
                    string content = ContentProperties.First(p => instance.GetType().GetProperty(p) != null);
                    this.SetMember(instance, XName.Get(content), this.Create(child), child);
                }
            }
        }

        private void SetMember(object instance, XName name, object value, XElement valueElement)
        {
            string member = name.LocalName;
            int dot = member.IndexOf('.');
            if (dot >= 0)
            {
                Type owner = this.ResolveType(XName.Get(member.Substring(0, dot), name.NamespaceName));
                member = member.Substring(dot + 1);
                if (!owner.IsInstanceOfType(instance))
                {
                    // An attached property, such as Canvas.Left, is set through its owner's static setter.
                    MethodInfo setter = owner.GetMethod("Set" + member);
                    setter.Invoke(null, new[] { instance, Convert(value, setter.GetParameters()[1].ParameterType) });
                    return;
                }
            }
            EventInfo handlerEvent = instance.GetType().GetEvent(member);
            if (handlerEvent != null)
            {
                handlerEvent.AddEventHandler(instance, Delegate.CreateDelegate(handlerEvent.EventHandlerType, this.root, (string)value));
                return;
            }
            PropertyInfo property = instance.GetType().GetProperty(member);
            if (property == null)
            {
                throw new InvalidOperationException(instance.GetType().Name + " has no member " + member);
            }
            object current = property.GetValue(instance);
            if (current is IDictionary && !(value is IDictionary))
            {
                XAttribute key = valueElement.Attribute(XName.Get("Key", XamlNamespace)) ?? valueElement.Attribute(XName.Get("Name", XamlNamespace));
                ((IDictionary)current).Add(key.Value, value);
            }
            else if (current is IList && !(value is IList))
            {
                ((IList)current).Add(value);
            }
            else
            {
                property.SetValue(instance, Convert(value, property.PropertyType));
            }
        }

        /// <summary>
        /// A clr-namespace may name one of the phone SDK's own assemblies, which this stand-in gathers under
        /// another name, so a type not in the named assembly is looked for among all those loaded.
        /// </summary>
        private Type ResolveType(XName name)
        {
            string ns = name.NamespaceName;
            IEnumerable<Assembly> assemblies = AppDomain.CurrentDomain.GetAssemblies();
            string fullName;
            if (ns == PresentationNamespace || ns.Length == 0)
            {
                assemblies = new[] { typeof(UIElement).Assembly };
                fullName = null;
            }
            else
            {
                string[] parts = ns.Substring("clr-namespace:".Length).Split(';');
                fullName = parts[0] + "." + name.LocalName;
                Assembly named = parts.Length == 1 ? this.root.GetType().Assembly : TryLoad(parts[1].Substring("assembly=".Length));
                assemblies = new[] { named }.Where(a => a != null).Concat(assemblies);
            }
            Type type = assemblies
                .SelectMany(a => fullName == null
                    ? a.GetTypes().Where(t => t.Name == name.LocalName && t.Namespace.StartsWith("System.Windows", StringComparison.Ordinal))
                    : new[] { a.GetType(fullName) })
                .FirstOrDefault(t => t != null);
            if (type == null)
            {
                throw new InvalidOperationException("Unknown XAML type " + name);
            }
            return type;
        }

        private static Assembly TryLoad(string assemblyName)
        {
            try
            {
                return Assembly.Load(assemblyName);
            }
            catch (IOException)
            {
                return null;
            }
        }

        private static object Convert(object value, Type type)
        {
            string text = value as string;
            if (text == null || type == typeof(string) || type == typeof(object))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (type == typeof(ImageSource))
            {
                return new BitmapImage(new Uri(text, UriKind.RelativeOrAbsolute));
            }
            if (type == typeof(Point))
            {
                string[] xy = text.Split(',');
                return new Point(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture));
            }
            // Only enums, image sources and points have converters here. A value such as
            // Foreground="White" for a Brush goes to ChangeType and fails, where XAML would make a
            // SolidColorBrush.
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
