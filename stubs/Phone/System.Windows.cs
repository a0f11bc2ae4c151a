// Stand-in for Silverlight for Windows Phone (System.Windows and its Input and Navigation
// namespaces): the types and members the pages call, with no drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace System.Windows
{
    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class FrameworkElement
    {
        public string Name { get; set; }
        public object DataContext { get; set; }
        public event RoutedEventHandler Loaded;

        internal void OnLoaded()
        {
            if (Loaded != null)
            {
                Loaded(this, new RoutedEventArgs());
            }
        }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
            ApplicationLifetimeObjects = new List<object>();
        }

        public static Application Current { get; private set; }
        public IList ApplicationLifetimeObjects { get; private set; }

        /// <summary>
        /// What the phone does when the user starts the app: raises Launching on its
        /// PhoneApplicationService.
        /// </summary>
        public void Launch()
        {
            foreach (PhoneApplicationService service in ApplicationLifetimeObjects.OfType<PhoneApplicationService>())
            {
                service.OnLaunching();
            }
        }
    }

    public enum MessageBoxButton
    {
        OK = 0,
        OKCancel = 1
    }

    public enum MessageBoxResult
    {
        OK = 1,
        Cancel = 2
    }

    public static class MessageBox
    {
        /// <summary>
        /// The screen of the stand-in: raised with the text of each box shown.
        /// </summary>
        public static event Action<string> Showing;

        /// <summary>
        /// The user's answer to the next OK/Cancel box; it goes back to OK once used.
        /// </summary>
        public static MessageBoxResult NextAnswer = MessageBoxResult.OK;

        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            if (Showing != null)
            {
                Showing(messageBoxText);
            }
            MessageBoxResult answer = button == MessageBoxButton.OKCancel ? NextAnswer : MessageBoxResult.OK;
            NextAnswer = MessageBoxResult.OK;
            return answer;
        }
    }

    /// <summary>
    /// A list's item template as the stand-in keeps it: the paths of its {Binding …} values, in
    /// order ("" for {Binding}), and the button or toggle a row holds, with its Click handler.
    /// </summary>
    public class DataTemplate
    {
        private readonly FrameworkElement button;
        private readonly RoutedEventHandler click;

        public DataTemplate(string[] bindings, FrameworkElement button = null, RoutedEventHandler click = null)
        {
            Bindings = bindings;
            this.button = button;
            this.click = click;
        }

        public string[] Bindings { get; private set; }

        /// <summary>
        /// The row of item: its bound values joined by " | ".
        /// </summary>
        public string Text(object item)
        {
            return string.Join(" | ", Bindings.Select(path => Value(item, path)));
        }

        /// <summary>
        /// Clicks the row's button or toggle, whose DataContext is item; false when it has none.
        /// </summary>
        public bool Press(object item)
        {
            if (click == null)
            {
                return false;
            }
            button.DataContext = item;
            click(button, new RoutedEventArgs());
            return true;
        }

        private static string Value(object item, string path)
        {
            foreach (string name in path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                PropertyInfo property = item == null ? null : item.GetType().GetProperty(name);
                item = property == null ? null : property.GetValue(item);
            }
            return item == null ? "" : item.ToString();
        }
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs { }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { }

    public class NavigationContext
    {
        public NavigationContext(IDictionary<string, string> queryString)
        {
            QueryString = queryString;
        }

        public IDictionary<string, string> QueryString { get; private set; }
    }

    public class NavigationService
    {
        private readonly PhoneApplicationFrame frame;

        public NavigationService(PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }
    }

    /// <summary>
    /// Written by the XAML step for each page: the path of its .xaml, from which a URI opens it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class XamlPageAttribute : Attribute
    {
        public XamlPageAttribute(string path, Type page)
        {
            Path = path;
            Page = page;
        }

        public string Path { get; private set; }
        public Type Page { get; private set; }
    }
}
