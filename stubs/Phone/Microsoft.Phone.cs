// Stand-in for the Windows Phone SDK and Toolkit (Microsoft.Phone.Controls, .Shell, .Tasks) and for
// Windows.Storage: the types and members the app calls, a frame that opens pages by URI, and a
// local folder on this machine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        public PhoneApplicationPage()
        {
            Elements = new List<FrameworkElement>();
        }

        public NavigationService NavigationService { get; private set; }
        public NavigationContext NavigationContext { get; private set; }

        /// <summary>
        /// The named elements of the page's XAML, in its order; filled by InitializeComponent.
        /// </summary>
        public List<FrameworkElement> Elements { get; private set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }

        internal void Open(NavigationService service, NavigationContext context)
        {
            NavigationService = service;
            NavigationContext = context;
            OnNavigatedTo(new NavigationEventArgs());
            OnLoaded();
        }
    }

    /// <summary>
    /// Shows one page at a time. Each navigation makes a new instance of the page whose XAML is at
    /// the URI's path, hands it the query, and raises OnNavigatedTo and then Loaded.
    /// </summary>
    public class PhoneApplicationFrame
    {
        public PhoneApplicationPage Content { get; private set; }
        public Uri CurrentSource { get; private set; }

        public bool Navigate(Uri source)
        {
            string[] parts = source.OriginalString.Split(new[] { '?' }, 2);
            XamlPageAttribute xaml = Application.Current.GetType().Assembly.GetCustomAttributes<XamlPageAttribute>().FirstOrDefault(a => a.Path == parts[0]);
            if (xaml == null)
            {
                throw new InvalidOperationException("No hi ha cap pàgina a " + parts[0]);
            }
            Dictionary<string, string> query = new Dictionary<string, string>();
            if (parts.Length > 1)
            {
                foreach (string[] pair in parts[1].Split('&').Select(p => p.Split(new[] { '=' }, 2)))
                {
                    query[Uri.UnescapeDataString(pair[0])] = pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : "";
                }
            }
            PhoneApplicationPage page = (PhoneApplicationPage)Activator.CreateInstance(xaml.Page);
            Content = page;
            CurrentSource = source;
            page.Open(new NavigationService(this), new NavigationContext(query));
            return true;
        }
    }

    public class LongListSelector : Selector { }

    public class LongListMultiSelector : ItemsControl
    {
        public LongListMultiSelector()
        {
            SelectedItems = new List<object>();
        }

        public System.Collections.IList SelectedItems { get; private set; }
    }

    /// <summary>
    /// A picker always has a row selected once it has rows: the first, until another is chosen.
    /// </summary>
    public class ListPicker : Selector
    {
        public SelectionMode SelectionMode { get; set; }

        protected override void OnItemsSourceChanged()
        {
            SelectedIndex = Items.Count > 0 ? 0 : -1;
        }
    }

    public class DateTimeValueChangedEventArgs : EventArgs { }

    public class TimePicker : FrameworkElement
    {
        private DateTime? value;

        public event EventHandler<DateTimeValueChangedEventArgs> ValueChanged;

        public DateTime? Value
        {
            get { return value; }
            set
            {
                if (value != this.value)
                {
                    this.value = value;
                    if (ValueChanged != null)
                    {
                        ValueChanged(this, new DateTimeValueChangedEventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// The time in the culture's short time format; empty while no time is set.
        /// </summary>
        public string ValueString
        {
            get { return value.HasValue ? value.Value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern) : ""; }
        }
    }

    public class ToggleSwitch : FrameworkElement { }
}

namespace Microsoft.Phone.Shell
{
    public class LaunchingEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public event EventHandler<LaunchingEventArgs> Launching;

        internal void OnLaunching()
        {
            if (Launching != null)
            {
                Launching(this, new LaunchingEventArgs());
            }
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public class WebBrowserTask
    {
        /// <summary>
        /// The phone's browser: raised with the address of each page it is asked to open.
        /// </summary>
        public static event Action<Uri> Showing;

        public Uri Uri { get; set; }

        public void Show()
        {
            if (Showing != null)
            {
                Showing(Uri);
            }
        }
    }
}

namespace Windows.Storage
{
    public class ApplicationData
    {
        private static readonly ApplicationData current = new ApplicationData();

        public static ApplicationData Current
        {
            get { return current; }
        }

        /// <summary>
        /// The app's folder on this machine: the one PHONE_LOCALFOLDER names, else one in the user's
        /// local application data.
        /// </summary>
        public StorageFolder LocalFolder
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PHONE_LOCALFOLDER");
                if (string.IsNullOrEmpty(path))
                {
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PhoneLocalFolder");
                }
                return new StorageFolder(path);
            }
        }
    }

    public class StorageFolder
    {
        public StorageFolder(string path)
        {
            Directory.CreateDirectory(path);
            Path = path;
        }

        public string Path { get; private set; }

        /// <summary>
        /// The file of that name in this folder; it fails with FileNotFoundException when missing.
        /// </summary>
        public Task<StorageFile> GetFileAsync(string name)
        {
            string path = System.IO.Path.Combine(Path, name);
            if (!File.Exists(path))
            {
                return Task.FromException<StorageFile>(new FileNotFoundException(path));
            }
            return Task.FromResult(new StorageFile());
        }
    }

    public class StorageFile { }
}
