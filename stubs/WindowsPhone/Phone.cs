// Stand-in for the Windows Phone 7.1 SDK's phone parts (frame, pages, navigation, the application service,
// device information, the Marketplace and the application settings) and for the phone toolkit's ListPicker,
// LoopingSelector and gesture listener. stubs/Device is the phone that drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Resources;
using System.Xml.Linq;

namespace Microsoft.Phone.Controls
{
    public enum SupportedPageOrientation
    {
        Portrait = 1,
        Landscape = 2,
        PortraitOrLandscape = 3,
    }

    /// <summary>
    /// Each orientation carries the bit of the kind (portrait or landscape) it belongs to.
    /// </summary>
    public enum PageOrientation
    {
        None = 0,
        Portrait = 1,
        Landscape = 2,
        PortraitUp = 5,
        PortraitDown = 9,
        LandscapeLeft = 18,
        LandscapeRight = 34,
    }

    public class OrientationChangedEventArgs : EventArgs
    {
        public OrientationChangedEventArgs(PageOrientation orientation)
        {
            this.Orientation = orientation;
        }

        public PageOrientation Orientation { get; private set; }
    }

    public class GestureEventArgs : EventArgs
    {
    }

    public static class GestureService
    {
        public static readonly DependencyProperty GestureListenerProperty =
            DependencyProperty.Register("GestureListener", typeof(GestureListener), typeof(GestureService), null);

        public static GestureListener GetGestureListener(DependencyObject obj)
        {
            return (GestureListener)obj.GetValue(GestureListenerProperty);
        }

        public static void SetGestureListener(DependencyObject obj, GestureListener value)
        {
            obj.SetValue(GestureListenerProperty, value);
        }
    }

    public class GestureListener : DependencyObject
    {
        public event EventHandler<GestureEventArgs> Tap;

        internal void RaiseTap(object element)
        {
            this.Tap?.Invoke(element, new GestureEventArgs());
        }
    }

    public class ListPicker : FrameworkElement
    {
        private int selectedIndex;

        public ListPicker()
        {
            this.Items = new List<object>();
        }

        public IList Items { get; private set; }
        public string Header { get; set; }

        /// <summary>
        /// The first item is selected from the start; choosing another raises SelectionChanged.
        /// </summary>
        public int SelectedIndex
        {
            get { return this.selectedIndex; }
            set
            {
                if (value != this.selectedIndex)
                {
                    object removed = this.Items[this.selectedIndex];
                    this.selectedIndex = value;
                    this.SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(new[] { removed }, new[] { this.Items[value] }));
                }
            }
        }

        public event SelectionChangedEventHandler SelectionChanged;
    }

    public class PhoneApplicationPage : UserControl
    {
        public PhoneApplicationPage()
        {
            this.SupportedOrientations = SupportedPageOrientation.Portrait;
            this.Orientation = PageOrientation.PortraitUp;
        }

        public NavigationService NavigationService { get; internal set; }
        public SupportedPageOrientation SupportedOrientations { get; set; }
        public PageOrientation Orientation { get; set; }

        public event EventHandler<OrientationChangedEventArgs> OrientationChanged;

        protected virtual void OnOrientationChanged(OrientationChangedEventArgs e)
        {
            this.OrientationChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Follows the device where the page supports its orientation; otherwise keeps to one of its own.
        /// </summary>
        internal void Turn(PageOrientation device)
        {
            PageOrientation wanted = device;
            if (((int)device & (int)this.SupportedOrientations) == 0)
            {
                wanted = ((int)this.Orientation & (int)this.SupportedOrientations) != 0 ? this.Orientation
                    : this.SupportedOrientations == SupportedPageOrientation.Landscape ? PageOrientation.LandscapeLeft : PageOrientation.PortraitUp;
            }
            if (wanted != this.Orientation)
            {
                this.Orientation = wanted;
                this.OnOrientationChanged(new OrientationChangedEventArgs(wanted));
            }
        }
    }

    /// <summary>
    /// Shows one page at a time; a Uri names a XAML resource, whose x:Class is the page to create.
    /// </summary>
    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();
        private readonly NavigationService navigationService;

        public PhoneApplicationFrame()
        {
            Created = this;
            this.navigationService = new NavigationService(this);
            this.Orientation = PageOrientation.PortraitUp;
        }

        /// <summary>
        /// The frame the app made, which the device sends to the manifest's first page.
        /// </summary>
        internal static PhoneApplicationFrame Created { get; private set; }

        internal PageOrientation Orientation { get; private set; }

        internal bool CanGoBack
        {
            get { return this.backStack.Count > 0; }
        }

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>
        /// Runs the whole navigation before returning, with the new page's Navigated and Loaded
        /// included; on the phone, Navigate only starts a navigation, and the page and Navigated
        /// come later.
        /// </summary>
        public bool Navigate(Uri source)
        {
            PhoneApplicationPage page;
            try
            {
                StreamResourceInfo xaml = Application.GetResourceStream(source);
                if (xaml == null)
                {
                    throw new IOException("No page " + source);
                }
                string className = XDocument.Load(xaml.Stream).Root.Attribute(XName.Get("Class", "http://schemas.microsoft.com/winfx/2006/xaml")).Value;
                page = (PhoneApplicationPage)Activator.CreateInstance(Application.Current.GetType().Assembly.GetType(className, true));
            }
            catch (Exception e)
            {
                var args = new NavigationFailedEventArgs(e);
                this.NavigationFailed?.Invoke(this, args);
                if (!args.Handled)
                {
                    throw;
                }
                return false;
            }
            if (this.Content != null)
            {
                this.backStack.Push((PhoneApplicationPage)this.Content);
            }
            this.Show(page);
            return true;
        }

        public void GoBack()
        {
            this.Show(this.backStack.Pop());
        }

        internal void Turn(PageOrientation orientation)
        {
            this.Orientation = orientation;
            ((PhoneApplicationPage)this.Content).Turn(orientation);
        }

        private void Show(PhoneApplicationPage page)
        {
            page.NavigationService = this.navigationService;
            this.Content = page;
            page.Turn(this.Orientation);
            this.Navigated?.Invoke(this, new NavigationEventArgs());
            page.RaiseLoaded();
        }
    }
}

namespace Microsoft.Phone.Controls.Primitives
{
    public interface ILoopingSelectorDataSource
    {
        object SelectedItem { get; set; }

        event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        object GetNext(object relativeTo);
        object GetPrevious(object relativeTo);
    }

    public class LoopingSelector : FrameworkElement
    {
        public ILoopingSelectorDataSource DataSource { get; set; }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source)
        {
            return this.frame.Navigate(source);
        }

        public void GoBack()
        {
            this.frame.GoBack();
        }
    }

    /// <summary>
    /// Carries nothing in this stub; the platform's NavigationEventArgs also gives the new page as
    /// Content, along with its Uri.
    /// </summary>
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        internal NavigationFailedEventArgs(Exception exception)
        {
            this.Exception = exception;
        }

        public Exception Exception { get; private set; }
        public bool Handled { get; set; }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled,
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Raises Launching when the device starts it; the device raises the other lifetime events.
    /// </summary>
    public class PhoneApplicationService : IApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        public void StartService(ApplicationServiceContext context)
        {
            this.Launching?.Invoke(this, new LaunchingEventArgs());
        }

        public void StopService()
        {
        }

        internal void RaiseActivated()
        {
            this.Activated?.Invoke(this, new ActivatedEventArgs());
        }

        internal void RaiseDeactivated()
        {
            this.Deactivated?.Invoke(this, new DeactivatedEventArgs());
        }

        internal void RaiseClosing()
        {
            this.Closing?.Invoke(this, new ClosingEventArgs());
        }
    }
}

namespace Microsoft.Phone.Info
{
    public static class DeviceExtendedProperties
    {
        /// <summary>
        /// The name the device was started with, or null.
        /// </summary>
        internal static string DeviceName;

        /// <summary>
        /// Only DeviceName is answered here, from the name the device was started with; the
        /// platform's class also knows names such as DeviceManufacturer and DeviceUniqueId, which
        /// give false here.
        /// </summary>
        public static bool TryGetValue(string propertyName, out object propertyValue)
        {
            propertyValue = propertyName == "DeviceName" ? DeviceName : null;
            return propertyValue != null;
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public class MarketplaceDetailTask
    {
        /// <summary>
        /// With no content identifier, the Marketplace opens the app's own page; nothing is bought here.
        /// </summary>
        public void Show()
        {
            // Only writes this line to the console; on the phone, the task leaves the app and
            // opens the Marketplace client.
            Console.WriteLine("-- Marketplace: the app's details page opened --");
        }
    }
}

namespace Microsoft.Phone.Marketplace
{
    public class LicenseInformation
    {
        /// <summary>
        /// This Marketplace holds no purchase: the app is unpaid unless a test's own call says otherwise.
        /// </summary>
        internal static bool Paid;

        public bool IsTrial()
        {
            return !Paid;
        }
    }
}

namespace System.IO.IsolatedStorage
{
    /// <summary>
    /// The app's settings, kept in a file of its isolated store; each value keeps its type across restarts.
    /// </summary>
    public sealed class IsolatedStorageSettings
    {
        private const string FileName = "__ApplicationSettings";
        private static IsolatedStorageSettings applicationSettings;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (applicationSettings == null)
                {
                    applicationSettings = new IsolatedStorageSettings();
                    applicationSettings.Load();
                }
                return applicationSettings;
            }
        }

        /// <summary>
        /// A new process reads the file again.
        /// </summary>
        internal static void Reset()
        {
            applicationSettings = null;
        }

        public bool Contains(string key)
        {
            return this.values.ContainsKey(key);
        }

        public void Add(string key, object value)
        {
            this.values.Add(key, value);
        }

        public bool Remove(string key)
        {
            return this.values.Remove(key);
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            object stored;
            bool found = this.values.TryGetValue(key, out stored);
            value = found ? (T)stored : default(T);
            return found;
        }

        /// <summary>
        /// Stores each value as text beside its type's name, so only enums and types that Convert
        /// can turn back from text survive a restart; the platform's settings serialize each value
        /// instead.
        /// </summary>
        public void Save()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var writer = new StreamWriter(store.OpenFile(FileName, FileMode.Create)))
            {
                foreach (KeyValuePair<string, object> entry in this.values)
                {
                    writer.WriteLine(entry.Key + "\t" + entry.Value.GetType().AssemblyQualifiedName + "\t" + Convert.ToString(entry.Value, CultureInfo.InvariantCulture));
                }
            }
        }

        private void Load()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(FileName))
                {
                    return;
                }
                using (var reader = new StreamReader(store.OpenFile(FileName, FileMode.Open)))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string[] entry = line.Split('\t');
                        Type type = Type.GetType(entry[1], true);
                        this.values[entry[0]] = type.IsEnum ? Enum.Parse(type, entry[2]) : Convert.ChangeType(entry[2], type, CultureInfo.InvariantCulture);
                    }
                }
            }
        }
    }
}
