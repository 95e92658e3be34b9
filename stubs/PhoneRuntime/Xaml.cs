// Stand-in for Silverlight's XAML loader: builds a XAML file's element tree from the stand-in's types,
// setting the attributes that they have and passing over the rest (there is no renderer).
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows
{
    static class Xaml
    {
        internal static readonly XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly string[] presentation = { "System.Windows", "System.Windows.Controls", "System.Windows.Media", "System.Windows.Media.Animation" };

        internal static XElement read(Assembly assembly, string path)
        {
            var stream = assembly.GetManifestResourceStream(path.TrimStart('/'));
            return stream == null ? null : XElement.Load(stream);
        }

        // Loads "/Assembly;component/Path.xaml" into the component that its x:Class names.
        internal static void load(object component, Uri uri)
        {
            var path = uri.OriginalString.Split(";component/").Last();
            var names = component is FrameworkElement element ? element._names : new Dictionary<string, object>();
            fill(component, read(component.GetType().Assembly, path), component, names);
        }

        static void fill(object target, XElement xaml, object component, Dictionary<string, object> names)
        {
            var type = target.GetType();
            foreach (var a in xaml.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (a.Name == x + "Name")
                {
                    names[a.Value] = target;
                    if (target is FrameworkElement element)
                        element.Name = a.Value;
                }
                // Attributes in a namespace other than x:Name, and markup extensions such as
                // {StaticResource ...}, are left unset here, whereas Silverlight applies them.
                if (a.Name.Namespace != XNamespace.None || a.Value.StartsWith("{"))
                    continue;
                var e = type.GetEvent(a.Name.LocalName);
                var p = type.GetProperty(a.Name.LocalName);
                if (e != null)
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, component, a.Value));
                else if (p != null && p.CanWrite)
                    p.SetValue(target, convert(p.PropertyType, a.Value));
            }
            var content = type.GetProperty("Children") ?? type.GetProperty("Content");
            foreach (var child in xaml.Elements())
            {
                var dot = child.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    add(target, content, create(child, component, names));
                    continue;
                }
                var p = type.GetProperty(child.Name.LocalName.Substring(dot + 1));
                foreach (var value in child.Elements())
                    add(target, p, create(value, component, names));
            }
        }

        static object create(XElement xaml, object component, Dictionary<string, object> names)
        {
            var ns = xaml.Name.NamespaceName;
            var spaces = ns.StartsWith("clr-namespace:") ? new[] { ns.Substring(14).Split(';')[0] } : presentation;
            var type = spaces.Select(s => typeof(Xaml).Assembly.GetType(s + "." + xaml.Name.LocalName)).FirstOrDefault(t => t != null);
            if (type == null)
                return null;
            var created = Activator.CreateInstance(type);
            fill(created, xaml, component, names);
            return created;
        }

        static void add(object target, PropertyInfo p, object value)
        {
            if (p == null || value == null)
                return;
            if (p.GetValue(target) is IList list)
                list.Add(value);
            else
                p.SetValue(target, value);
        }

        static object convert(Type type, string value)
        {
            if (type == typeof(Media.ImageSource))
                return new Media.Imaging.BitmapImage(new Uri(value, UriKind.Relative));
            return type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
