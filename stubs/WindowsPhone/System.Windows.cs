/*
 * Stands in for the Windows Phone runtime: Silverlight's System.Windows types that ProgramManager
 * uses, with only the members it calls. There is no phone here: PHONE_ROOT names the folder that
 * stands for the phone's file system.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Markup;
using System.Windows.Resources;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
            this.Host = new SilverlightHost();
            this.ApplicationLifetimeObjects = new List<object>();
        }

        public static Application Current { get; private set; }
        public SilverlightHost Host { get; private set; }
        public UIElement RootVisual { get; set; }
        public IList ApplicationLifetimeObjects { get; private set; }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>Called by the host for an exception that the app let through, before it closes the app.</summary>
        public void RaiseUnhandledException()
        {
            if (UnhandledException != null)
                UnhandledException(this, new ApplicationUnhandledExceptionEventArgs());
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.LoadComponent(component, resourceLocator);
        }

        /// <summary>
        /// Reads a relative URI as a file of the phone's file system; null where there is none.
        /// </summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string path = Path.Combine(Environment.GetEnvironmentVariable("PHONE_ROOT"), uriResource.OriginalString.Replace('\\', '/').TrimStart('/'));
            return File.Exists(path) ? new StreamResourceInfo(File.OpenRead(path), null) : null;
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
    }

    public class SilverlightHost
    {
        public SilverlightHost()
        {
            this.Settings = new Settings();
        }

        public Settings Settings { get; private set; }
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public enum Visibility
    {
        Visible,
        Collapsed,
    }

    public static class MessageBox
    {
        /// <summary>The phone shows the text; here it goes to standard output.</summary>
        public static void Show(string messageBoxText)
        {
            Console.WriteLine(messageBoxText);
        }
    }

    public class DependencyObject
    {
    }

    public class UIElement : DependencyObject
    {
    }

    public class FrameworkElement : UIElement
    {
        private object dataContext;
        internal Dictionary<string, object> NameScope;
        internal readonly List<FrameworkElement> LogicalChildren = new List<FrameworkElement>();
        internal readonly List<KeyValuePair<PropertyInfo, string>> Bindings = new List<KeyValuePair<PropertyInfo, string>>();

        public string Name { get; set; }
        public XmlLanguage Language { get; set; }
        public FrameworkElement Parent { get; private set; }

        /// <summary>Inherited from the parent unless set here; setting it updates the bindings below.</summary>
        public object DataContext
        {
            get { return this.dataContext ?? (this.Parent == null ? null : this.Parent.DataContext); }
            set
            {
                this.dataContext = value;
                this.UpdateBindings();
            }
        }

        public object FindName(string name)
        {
            for (FrameworkElement element = this; element != null; element = element.Parent)
            {
                object found;
                if (element.NameScope != null)
                    return element.NameScope.TryGetValue(name, out found) ? found : null;
            }
            return null;
        }

        internal void AddChild(FrameworkElement child)
        {
            child.Parent = this;
            this.LogicalChildren.Add(child);
        }

        /// <summary>
        /// Sets each bound property from the public property of the DataContext that its path
        /// names; where that fails the value stays unset, as Silverlight leaves it.
        /// </summary>
        private void UpdateBindings()
        {
            object source = this.DataContext;
            foreach (KeyValuePair<PropertyInfo, string> binding in this.Bindings)
            {
                try
                {
                    object value = binding.Value == "" ? source : source.GetType().GetProperty(binding.Value).GetValue(source);
                    binding.Key.SetValue(this, binding.Key.PropertyType == typeof(string) && value != null ? value.ToString() : value);
                }
                catch (Exception)
                {
                }
            }
            foreach (FrameworkElement child in this.LogicalChildren)
                child.UpdateBindings();
        }
    }

    public class DataTemplate : DependencyObject
    {
        internal System.Xml.Linq.XElement Content;

        public DependencyObject LoadContent()
        {
            return (DependencyObject)XamlLoader.Load(this.Content, null);
        }
    }
}

namespace System.Windows.Markup
{
    public sealed class XmlLanguage
    {
        public static XmlLanguage GetLanguage(string ietfLanguageTag)
        {
            return new XmlLanguage();
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream, string contentType)
        {
            this.Stream = stream;
        }

        public Stream Stream { get; private set; }
    }
}

namespace System.Windows.Media
{
    public abstract class ImageSource : DependencyObject
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : System.Windows.Media.ImageSource
    {
        /// <summary>Reads the image's bytes; nothing renders them here.</summary>
        public void SetSource(Stream streamSource)
        {
            streamSource.CopyTo(Stream.Null);
        }
    }
}

namespace System.Windows.Ink
{
    public class Stroke
    {
    }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard
    {
    }
}
