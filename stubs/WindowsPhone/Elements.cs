// Stand-in for the Windows Phone 7.1 SDK (Silverlight for Windows Phone): the element tree, its dependency
// properties and the controls that PocketRuler and ZendaLio use. Nothing is drawn: there is no layout pass,
// so an element's actual size is the size it was given, and stubs/Device prints the tree instead.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public enum Visibility
    {
        Visible,
        Collapsed,
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch,
    }

    public enum TextAlignment
    {
        Center,
        Left,
        Right,
        Justify,
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public struct Point
    {
        public Point(double x, double y)
            : this()
        {
            this.X = x;
            this.Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public class PropertyMetadata
    {
        public PropertyMetadata(PropertyChangedCallback propertyChangedCallback)
        {
            this.PropertyChangedCallback = propertyChangedCallback;
        }

        public PropertyChangedCallback PropertyChangedCallback { get; private set; }
    }

    public class DependencyPropertyChangedEventArgs
    {
        internal DependencyPropertyChangedEventArgs(object newValue)
        {
            this.NewValue = newValue;
        }

        public object NewValue { get; private set; }
    }

    public class DependencyProperty
    {
        private DependencyProperty()
        {
        }

        internal Type PropertyType { get; private set; }
        internal PropertyMetadata Metadata { get; private set; }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty() { PropertyType = propertyType, Metadata = typeMetadata };
        }
    }

    /// <summary>
    /// Holds the values of its dependency properties; a value that really changes calls the property's callback.
    /// </summary>
    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value;
            if (this.values.TryGetValue(dp, out value))
            {
                return value;
            }
            return dp.PropertyType.IsValueType ? Activator.CreateInstance(dp.PropertyType) : null;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            object oldValue = this.GetValue(dp);
            // Any value is stored as given, with no check that it fits the property's type, while
            // Silverlight's SetValue throws on a value of the wrong type.
            this.values[dp] = value;
            if (!object.Equals(oldValue, value) && dp.Metadata != null && dp.Metadata.PropertyChangedCallback != null)
            {
                // The event args carry only NewValue, not the OldValue and Property that
                // Silverlight supplies.
                dp.Metadata.PropertyChangedCallback(this, new DependencyPropertyChangedEventArgs(value));
            }
        }
    }

    public class UIElement : DependencyObject
    {
        public UIElement()
        {
            this.IsHitTestVisible = true;
        }

        public Visibility Visibility { get; set; }
        public bool IsHitTestVisible { get; set; }
        public Transform RenderTransform { get; set; }
        public Point RenderTransformOrigin { get; set; }

        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        internal void RaiseManipulationDelta(double translationX)
        {
            var delta = new Input.ManipulationDelta() { Translation = new Point(translationX, 0) };
            this.ManipulationDelta?.Invoke(this, new ManipulationDeltaEventArgs() { DeltaManipulation = delta });
        }

        internal void RaiseManipulationCompleted()
        {
            this.ManipulationCompleted?.Invoke(this, new ManipulationCompletedEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        /// <summary>
        /// The names that Application.LoadComponent found in this element's own XAML.
        /// </summary>
        internal Dictionary<string, object> Names;

        public FrameworkElement()
        {
            this.Width = double.NaN;
            this.Height = double.NaN;
            this.Resources = new ResourceDictionary();
        }

        public string Name { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public object DataContext { get; set; }
        public ResourceDictionary Resources { get; private set; }

        public double ActualWidth
        {
            // A width left at Auto (NaN) reads as 0 here, even where a parent would stretch the
            // element, because nothing measures it.
            get { return double.IsNaN(this.Width) ? 0 : this.Width; }
        }

        public double ActualHeight
        {
            get { return double.IsNaN(this.Height) ? 0 : this.Height; }
        }

        public event RoutedEventHandler Loaded;

        /// <summary>
        /// Only the root passed to Application.LoadComponent gets Names, so FindName on any element
        /// created inside that XAML returns null, while Silverlight searches the namescope the
        /// element belongs to.
        /// </summary>
        public object FindName(string name)
        {
            object element = null;
            if (this.Names != null)
            {
                this.Names.TryGetValue(name, out element);
            }
            return element;
        }

        internal void RaiseLoaded()
        {
            this.Loaded?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }
}

namespace System.Windows.Controls
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems)
        {
            // removedItems is dropped, so there is no RemovedItems property here, unlike
            // Silverlight's SelectionChangedEventArgs.
            this.AddedItems = addedItems;
        }

        public IList AddedItems { get; private set; }
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            this.Children = new List<UIElement>();
        }

        public List<UIElement> Children { get; private set; }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = DependencyProperty.Register("Left", typeof(double), typeof(Canvas), null);
        public static readonly DependencyProperty TopProperty = DependencyProperty.Register("Top", typeof(double), typeof(Canvas), null);

        public static double GetLeft(UIElement element)
        {
            return (double)element.GetValue(LeftProperty);
        }

        public static void SetLeft(UIElement element, double length)
        {
            element.SetValue(LeftProperty, length);
        }

        public static void SetTop(UIElement element, double length)
        {
            element.SetValue(TopProperty, length);
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        public double FontSize { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public Brush Foreground { get; set; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class UserControl : ContentControl
    {
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void RaiseClick()
        {
            this.Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class ScrollViewer : ContentControl
    {
        private double offset;

        /// <summary>
        /// With no layout pass, the content scrolls as far as it is wider than the viewer.
        /// </summary>
        public double ScrollableWidth
        {
            get
            {
                var content = this.Content as FrameworkElement;
                return content == null ? 0 : Math.Max(0, content.ActualWidth - this.ActualWidth);
            }
        }

        public double HorizontalOffset
        {
            get { return Math.Min(this.offset, this.ScrollableWidth); }
        }

        public void ScrollToHorizontalOffset(double offset)
        {
            // The offset changes at once, while in Silverlight it takes effect only after the next
            // layout pass, so HorizontalOffset still reads the old value right after the call.
            this.offset = Math.Max(0, Math.Min(offset, this.ScrollableWidth));
        }
    }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
        public Brush Fill { get; set; }
    }
}

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
    }

    public static class Colors
    {
        public static Color White
        {
            get { return new Color() { A = 255, R = 255, G = 255, B = 255 }; }
        }
    }

    public class Brush : DependencyObject
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            this.Color = color;
        }

        public Color Color { get; set; }
    }

    public class Transform : DependencyObject
    {
    }

    public class RotateTransform : Transform
    {
        public double Angle { get; set; }
    }

    public class ImageSource : DependencyObject
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            this.UriSource = uriSource;
        }

        public Uri UriSource { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    /// <summary>
    /// Begin has an empty body, so no animated property takes its To value and no Completed event
    /// exists, while a phone's Storyboard moves its targets over the animation's duration.
    /// </summary>
    public class Storyboard : DependencyObject
    {
        /// <summary>
        /// Nothing is drawn, so the animation is over as soon as it begins.
        /// </summary>
        public void Begin()
        {
        }
    }
}

namespace System.Windows.Input
{
    public class ManipulationDelta
    {
        public Point Translation { get; internal set; }
    }

    public class ManipulationDeltaEventArgs : RoutedEventArgs
    {
        public ManipulationDelta DeltaManipulation { get; internal set; }
    }

    public class ManipulationCompletedEventArgs : RoutedEventArgs
    {
    }
}

namespace System.Windows.Ink
{
    /// <summary>
    /// The code-behind only names this namespace in its usings.
    /// </summary>
    public class Stroke
    {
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

namespace System.Windows.Threading
{
    /// <summary>
    /// Runs on the device's clock, which moves only when the device waits.
    /// </summary>
    public class DispatcherTimer
    {
        internal static readonly List<DispatcherTimer> Running = new List<DispatcherTimer>();
        internal static TimeSpan Now;
        private TimeSpan due;

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            this.due = Now + this.Interval;
            if (!Running.Contains(this))
            {
                Running.Add(this);
            }
        }

        public void Stop()
        {
            Running.Remove(this);
        }

        /// <summary>
        /// Moves the clock on, firing in time order every tick that falls due on the way.
        /// </summary>
        internal static void Advance(TimeSpan time)
        {
            TimeSpan end = Now + time;
            DispatcherTimer next;
            while ((next = Running.Where(t => t.due <= end).OrderBy(t => t.due).FirstOrDefault()) != null)
            {
                Now = next.due;
                next.due += next.Interval;
                next.Tick?.Invoke(next, EventArgs.Empty);
            }
            Now = end;
        }
    }
}
