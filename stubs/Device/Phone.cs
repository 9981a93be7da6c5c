// Stand-in for the phone itself: it starts the app as Windows Phone does, takes one input a line from standard
// input and prints the screen after each. An app's exception goes to Application.UnhandledException, and if no
// handler takes it, the app ends as it would on a phone.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Controls.Primitives;
using Microsoft.Phone.Info;
using Microsoft.Phone.Shell;

namespace Device
{
    public static class Phone
    {
        private static readonly string[] Inputs =
        {
            "tap NAME", "drag NAME DX", "scroll NAME OFFSET", "pick NAME INDEX", "flick NAME N",
            "turn left|right|portrait", "home", "back", "wait SECONDS",
        };

        private static readonly Dictionary<string, PageOrientation> Turns = new Dictionary<string, PageOrientation>()
        {
            { "left", PageOrientation.LandscapeLeft },
            { "right", PageOrientation.LandscapeRight },
            { "portrait", PageOrientation.PortraitUp },
        };

        /// <summary>
        /// dotnet run --project stubs/Device -- [DEVICE NAME]
        /// </summary>
        public static void Main(string[] args)
        {
            Run(() => new PocketRuler.App(), args.Length == 0 ? null : string.Join(" ", args));
        }

        /// <summary>
        /// Runs the app from launch to close, as one process on the phone.
        /// </summary>
        public static void Run(Func<Application> startApp, string deviceName)
        {
            // A new process: the settings are read again from the store, and no timer of an earlier run is left.
            DeviceExtendedProperties.DeviceName = deviceName;
            IsolatedStorageSettings.Reset();
            DispatcherTimer.Running.Clear();

            Application app = startApp();
            PhoneApplicationFrame frame = PhoneApplicationFrame.Created;
            List<object> lifetimeObjects = app.ApplicationLifetimeObjects.Cast<object>().ToList();
            bool running = Safely(app, () => Launch(app, frame, lifetimeObjects));
            bool away = false;
            while (running)
            {
                if (away)
                    Console.WriteLine("== home screen (back returns to the app) ==");
                else PrintScreen(frame);

                string line = Console.ReadLine();
                if (line == null)
                    break;
                Console.WriteLine("> " + line);
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (!Inputs.Any(usage => Matches(usage, words)))
                {
                    Console.WriteLine("(inputs: " + string.Join(", ", Inputs) + ")");
                }
                else if (words[0] == "back" && !away && !frame.CanGoBack)
                {
                    // Back on the first page closes the app.
                    break;
                }
                else
                {
                    running = Safely(app, () => away = Input(frame, words, away));
                }
            }
            if (running && Safely(app, () => Close(lifetimeObjects)))
            {
                Console.WriteLine("== the app closed ==");
            }
        }

        private static void Launch(Application app, PhoneApplicationFrame frame, List<object> lifetimeObjects)
        {
            foreach (IApplicationService service in lifetimeObjects.OfType<IApplicationService>())
                service.StartService(new ApplicationServiceContext());
            foreach (IApplicationLifetimeAware aware in lifetimeObjects.OfType<IApplicationLifetimeAware>())
                aware.Starting();
            // No Application.Startup event is raised here, because this Application has none;
            // Silverlight raises Startup between the Starting and Started calls.
            foreach (IApplicationLifetimeAware aware in lifetimeObjects.OfType<IApplicationLifetimeAware>())
                aware.Started();

            // The first page is read from a manifest embedded in the app's assembly as the
            // resource Properties/WMAppManifest.xml, while a phone reads the manifest from the
            // installed package.
            using (Stream manifest = app.GetType().Assembly.GetManifestResourceStream("Properties/WMAppManifest.xml"))
            {
                string firstPage = XDocument.Load(manifest).Descendants("DefaultTask").Single().Attribute("NavigationPage").Value;
                frame.Navigate(new Uri("/" + firstPage, UriKind.Relative));
            }
        }

        private static void Close(List<object> lifetimeObjects)
        {
            PhoneApplicationService.Current.RaiseClosing();
            foreach (IApplicationLifetimeAware aware in lifetimeObjects.OfType<IApplicationLifetimeAware>())
                aware.Exiting();
            foreach (IApplicationService service in lifetimeObjects.OfType<IApplicationService>())
                service.StopService();
            foreach (IApplicationLifetimeAware aware in lifetimeObjects.OfType<IApplicationLifetimeAware>())
                aware.Exited();
        }

        /// <summary>
        /// Returns false when an exception escaped the app and no handler took it: the app has ended.
        /// </summary>
        private static bool Safely(Application app, Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                if (app.RaiseUnhandledException(e))
                    return true;
                Console.WriteLine("== the app stopped: " + e.GetBaseException().Message + " ==");
                return false;
            }
        }

        private static bool Matches(string usage, string[] words)
        {
            string[] parts = usage.Split(' ');
            double number;
            return parts.Length == words.Length && parts[0] == words[0] && parts.Zip(words, (part, word) =>
                part == parts[0] || part == "NAME" || (part.Contains('|') ? part.Split('|').Contains(word)
                    : double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number))).All(ok => ok);
        }

        /// <summary>
        /// Carries out one input; returns whether the app is then away on the home screen.
        /// </summary>
        private static bool Input(PhoneApplicationFrame frame, string[] words, bool away)
        {
            if (away || words[0] == "home")
            {
                // Home only raises Deactivated, and the process and its pages stay as they were,
                // so back always returns to the same instance; a phone may end a deactivated app
                // and start it again on return.
                if (!away)
                    PhoneApplicationService.Current.RaiseDeactivated();
                if (!away || words[0] != "back")
                    return true;
                PhoneApplicationService.Current.RaiseActivated();
            }
            else if (words[0] == "back")
                frame.GoBack();
            else if (words[0] == "turn")
                frame.Turn(Turns[words[1]]);
            else if (words[0] == "wait")
                DispatcherTimer.Advance(TimeSpan.FromSeconds(Number(words[1])));
            else Act(frame, words[0], words[1], words.Length > 2 ? Number(words[2]) : 0);
            return false;
        }

        /// <summary>
        /// Input reaches an element only while it and every element around it are visible and take input.
        /// </summary>
        private static void Act(PhoneApplicationFrame frame, string verb, string name, double number)
        {
            var shown = Walk((UIElement)frame.Content, string.Empty, true)
                .FirstOrDefault(s => s.Path != null && (s.Path == name || s.Path.EndsWith("." + name, StringComparison.Ordinal)));
            UIElement element = shown.Element;
            if (element == null || !shown.TakesInput)
            {
                Console.WriteLine(element == null ? "(no " + name + " on screen)" : "(" + name + " takes no input)");
                return;
            }
            switch (verb)
            {
                // A tap raises Click and nothing else, with no manipulation events around it. It
                // reaches only a Button or an element with a GestureListener, while a phone
                // delivers a tap to whatever element is under the finger.
                case "tap" when element is Button button:
                    button.RaiseClick();
                    break;
                case "tap" when GestureService.GetGestureListener(element) != null:
                    GestureService.GetGestureListener(element).RaiseTap(element);
                    break;
                // A drag is a single ManipulationDelta that carries the whole DX, followed by
                // ManipulationCompleted; a finger on a phone first sends ManipulationStarted and
                // then a stream of smaller deltas.
                case "drag":
                    element.RaiseManipulationDelta(number);
                    element.RaiseManipulationCompleted();
                    break;
                case "scroll" when element is ScrollViewer scroller:
                    scroller.ScrollToHorizontalOffset(number);
                    element.RaiseManipulationCompleted();
                    break;
                // The index is set directly, without first opening the expanded list that a tap on
                // a phone's ListPicker shows.
                case "pick" when element is ListPicker picker && number >= 0 && number < picker.Items.Count:
                    picker.SelectedIndex = (int)number;
                    break;
                case "flick" when element is LoopingSelector selector && selector.DataSource != null:
                    ILoopingSelectorDataSource source = selector.DataSource;
                    for (int step = 0; step < Math.Abs(number); step++)
                        source.SelectedItem = number > 0 ? source.GetNext(source.SelectedItem) : source.GetPrevious(source.SelectedItem);
                    break;
                default:
                    Console.WriteLine("(" + verb + " does nothing on " + name + ")");
                    break;
            }
        }

        /// <summary>
        /// The visible elements in screen order; the names inside a user control are read under its own name.
        /// </summary>
        private static IEnumerable<(UIElement Element, string Path, bool TakesInput)> Walk(UIElement element, string scope, bool takesInput)
        {
            if (element.Visibility == Visibility.Collapsed)
                yield break;
            takesInput &= element.IsHitTestVisible;
            string name = (element as FrameworkElement)?.Name;
            string path = name == null ? null : scope + name;
            yield return (element, path, takesInput);

            if (element is UserControl && path != null)
                scope = path + ".";
            IEnumerable<UIElement> children = element is Panel panel ? panel.Children : new[] { (element as ContentControl)?.Content as UIElement };
            foreach (UIElement child in children.Where(c => c != null))
            {
                foreach (var shown in Walk(child, scope, takesInput))
                    yield return shown;
            }
        }

        private static void PrintScreen(PhoneApplicationFrame frame)
        {
            var page = (PhoneApplicationPage)frame.Content;
            Console.WriteLine("== " + page.GetType().Name + " (" + page.Orientation + ") ==");
            foreach (var shown in Walk(page, string.Empty, true).Where(s => s.Path != null))
            {
                string reading = Reading(shown.Element);
                if (!shown.Element.IsHitTestVisible)
                    reading = (reading + " (takes no input)").Trim();
                if (!string.IsNullOrEmpty(reading))
                    Console.WriteLine("  " + shown.Path + ": " + reading);
            }
        }

        /// <summary>
        /// What a user reads on an element: its text, reading, selection, place or turn.
        /// </summary>
        private static string Reading(UIElement element)
        {
            switch (element)
            {
                case TextBlock text:
                    return string.IsNullOrEmpty(text.Text) ? null : "\"" + text.Text + "\"";
                case Button button:
                    return "[" + button.Content + "]";
                case Image image when image.Source is BitmapImage bitmap:
                    string missing = Application.GetResourceStream(bitmap.UriSource) == null ? " (missing)" : string.Empty;
                    return System.IO.Path.GetFileName(bitmap.UriSource.OriginalString) + missing + " at x=" + Format(Canvas.GetLeft(image));
                case ScrollViewer scroller:
                    var scale = scroller.Content as Panel;
                    return "offset " + Format(scroller.HorizontalOffset) + " of " + Format(scroller.ScrollableWidth)
                        + (scale == null ? string.Empty : "; scale " + string.Join(" ", scale.Children.OfType<TextBlock>().Select(t => t.Text)));
                case Rectangle rectangle:
                    return Format(rectangle.ActualHeight) + " px high";
                case ListPicker picker:
                    return picker.Header + ": " + picker.Items[picker.SelectedIndex];
                case LoopingSelector selector:
                    return selector.DataSource == null ? null : selector.DataSource.SelectedItem.ToString();
                default:
                    var rotate = element.RenderTransform as RotateTransform;
                    return rotate == null ? null : "turned " + Format(rotate.Angle);
            }
        }

        private static double Number(string word)
        {
            return double.Parse(word, CultureInfo.InvariantCulture);
        }

        private static string Format(double number)
        {
            return number.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
