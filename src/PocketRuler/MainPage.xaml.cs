/*
 * Shows two scrollable rulers, each drawn in centimetres or inches according to App.Settings, and
 * turns the position of one or two draggable sliders into a reading on each. Each load refreshes
 * the background if SettingsView flagged a change and runs first-run calibration, which may
 * navigate away and end the load. It then rebuilds both ruler canvases and computes the readings.
 * Drawing and readings both scale by App.Settings.CmToPixels, and an inch ruler also uses
 * Settings.InchToCm, so the ticks and the numbers agree only while both use the same values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Microsoft.Phone.Controls;
using PocketRuler.Views;
using Microsoft.Phone.Info;
using System.Resources;
using System.Windows.Media.Imaging;
using System.IO.IsolatedStorage;

namespace PocketRuler
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Sets the page as its own DataContext. Wires the popup's Continue button to restore the
        /// input that MainPage_Loaded blocks for trials. Limits the page to landscape, and sets a
        /// centre render origin so the orientation handler can flip the layout in place.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();
            this.InitializeBackground();
            this.DataContext = this;

            this.Loaded += MainPage_Loaded;
            buyPopup.btnContinue.Click += (o, s) =>
            {
                this.main.IsHitTestVisible = true;
                this.buyPopup.Visibility = Visibility.Collapsed;
            };

            this.SupportedOrientations = SupportedPageOrientation.Landscape;

            LayoutRoot.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
            this.OrientationChanged +=
    new EventHandler<OrientationChangedEventArgs>(MainPage_OrientationChanged);
        }

        /// <summary>
        /// Each change assigns a new transform, so the angle is absolute: 0 for LandscapeLeft and
        /// 180 for every other orientation.
        /// </summary>
        private void MainPage_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            RotateTransform rotate = new RotateTransform();
            if (this.Orientation == PageOrientation.LandscapeLeft)
            {
                rotate.Angle = 0;
            }
            else
            {
                rotate.Angle = 180;
            }
            LayoutRoot.RenderTransform = rotate;
        }

        protected override void OnOrientationChanged(OrientationChangedEventArgs e)
        {
            base.OnOrientationChanged(e);
        }

        /// <summary>
        /// Can run again when the page is shown again. The background is reloaded only when
        /// flagged, and the flag is cleared so later loads skip the reload.
        /// </summary>
        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (App.Settings.BackgroundChanged)
            {
                this.InitializeBackground();
                App.Settings.BackgroundChanged = false;
            }

            // True means navigation to CalibrationView has already started, so the rulers are not
            // built with the uncalibrated scale.
            if (this.RulerSetup())
                return;

            this.CreateRulers();


            this.AnimationShowRuler.Begin();
            this.UpdateValues();


            // Trial licences block input to the main area and start the popup countdown; only the
            // Continue button, wired in the constructor, unblocks it.
            if (ZendaLio.Framework.Services.License.LicenseInfo.IsTrial)
            {
                this.main.IsHitTestVisible = false;
                this.buyPopup.Visibility = Visibility.Visible;
                this.buyPopup.StartTimer();
            }
        }


        private void InitializeBackground()
        {
            BitmapImage imageSource = new BitmapImage(App.Settings.BackgroundUri);
            imgBackground.Source = imageSource;
        }




        #region First time run calibration
        // Set up the landing bit filename.
        private const string LandingBitFileName = "IsFirstRun.txt";
        /// <summary>
        /// Static, so once the marker file has been found, later calls in the same process skip
        /// isolated storage.
        /// </summary>
        private static bool hasSeenIntro = false;

        /// <summary>
        /// Acts only on the first run. A device name found in DevicesLibrary sets CmToPixels to the
        /// stored value divided by Settings.InchToCm. An unknown name asks the user, and OK
        /// navigates to calibration and returns true. Cancel, or a device that reports no name,
        /// returns false and keeps the existing scale.
        /// </summary>
        private bool RulerSetup()
        {
            if (this.HasUserSeenIntro() == false)
            {
                string deviceName = string.Empty;

                object value;

                if (Microsoft.Phone.Info.DeviceExtendedProperties.TryGetValue("DeviceName", out value))
                {
                    deviceName = value.ToString().ToUpper();
                    if(DevicesLibrary.DeviceNameScreenDictionary.ContainsKey(deviceName))
                    {
                        float deviceConstantValue = DevicesLibrary.DeviceNameScreenDictionary[deviceName];
                        App.Settings.CmToPixels = deviceConstantValue / Settings.InchToCm;
                        MessageBox.Show("Autocalibration completed successfully!");
                    }
                    else if (MessageBox.Show("Unknown device, would you like to calibrate Pocket Ruler?", "Calibration", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        this.NavigationService.Navigate(new Uri("/Views/CalibrationView.xaml", UriKind.RelativeOrAbsolute));
                        return true;
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// The first call that finds no marker file creates it and returns false, so only that call
        /// reports a first run; the one byte written is never read. Any call that finds the file
        /// sets the static cache and returns true.
        /// </summary>
        public bool HasUserSeenIntro()
        {
            if (hasSeenIntro)
                return true;

            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (store.FileExists(LandingBitFileName) == false)
                {
                    using (IsolatedStorageFileStream stream = store.OpenFile(LandingBitFileName, System.IO.FileMode.Create))
                    {
                        byte[] bits = new byte[1];
                        bits[0] = 1;
                        stream.Write(bits, 0, 1);
                    }

                    return false;
                }
                else
                {
                    hasSeenIntro = true;
                    return true;
                }
            }
        }
        #endregion



        /// <summary>
        /// Builds fresh canvases on every call and replaces both scroll viewers' content, so unit
        /// changes made in SettingsView appear on the next load. The top ruler goes into CMScroll
        /// and is labelled by rightText; the bottom ruler goes into INCHScroll and is labelled by
        /// leftText, whatever units each one shows.
        /// </summary>
        private void CreateRulers()
        {
            #region CANVASs setup
            Canvas topPanel = new Canvas() { VerticalAlignment = VerticalAlignment.Top };
            Canvas bottomPanel = new Canvas() { VerticalAlignment = VerticalAlignment.Top };
            #endregion
            #region CONSTANTS and VARIABLES
            int rulerLength = Settings.RulerLength;//CM
            float inchToCm = Settings.InchToCm;
            float cmToPixels = App.Settings.CmToPixels;
            #endregion
            #region INITIALIZE CANVAS SIZE, BRUSH ...
            topPanel.Width = Settings.RulerLength * App.Settings.CmToPixels;
            bottomPanel.Width = Settings.RulerLength * App.Settings.CmToPixels;
            var whiteBrush = new SolidColorBrush(Colors.White);
            #endregion

            if (App.Settings.TopRulerType == Settings.RulerType.Centimeters)
            {
                CreateMetricRuler(topPanel, rulerLength, cmToPixels, whiteBrush);

                this.rightText.Text = "cm";
                //centimiter
            }
            else
            {
                CreateInchRuler(whiteBrush, rulerLength, cmToPixels, topPanel, inchToCm);
                this.rightText.Text = "inch";
            }




            if (App.Settings.BottomRulerType == Settings.RulerType.Centimeters)
            {
                CreateMetricRuler(bottomPanel, rulerLength, cmToPixels, whiteBrush);
                this.leftText.Text = "cm";
            }
            else
            {
                CreateInchRuler(whiteBrush, rulerLength, cmToPixels, bottomPanel, inchToCm);
                this.leftText.Text = "inch";
            }

            this.CMScroll.Content = topPanel;
            this.INCHScroll.Content = bottomPanel;
        }

        /// <summary>
        /// Uses ceil(rulerLength / inchToCm) whole inches, so a quotient of 7.2 gives 8, and resets
        /// the panel width to exactly that span; one inch is cmToPixels * inchToCm pixels. Each
        /// whole inch gets a numbered major tick. Between inches it adds 15 ticks at sixteenths:
        /// the half (8) is 60 high, the quarters (4, 12) are 40, and the rest are 25. The last inch
        /// gets no minor ticks, so nothing is drawn past the width.
        /// </summary>
        private static void CreateInchRuler(SolidColorBrush whiteBrush, int rulerLength, float cmToPixels, Canvas rulerPanel, float inchToCm)
        {
            int calculatedLength = (int)Math.Ceiling(rulerLength / inchToCm);
            rulerPanel.Width = calculatedLength * cmToPixels * inchToCm;

            for (int i = 0; i <= calculatedLength; i++)
            {
                //main line
                Rectangle r = new Rectangle();
                r.Fill = whiteBrush;
                r.Height = 80;
                r.Width = 1;
                Canvas.SetLeft(r, i * cmToPixels * inchToCm);
                Canvas.SetTop(r, 0);

                //numbers
                TextBlock t = new TextBlock();
                t.Width = 30;
                t.Text = i.ToString();
                t.TextAlignment = TextAlignment.Left;
                // Shifting the 30-wide label left by 15 centres it on the tick, and it sits 7
                // below the 80-high line.
                Canvas.SetLeft(t, i * cmToPixels * inchToCm - t.Width / 2);
                Canvas.SetTop(t, r.Height + 7);
                t.Foreground = whiteBrush;

                rulerPanel.Children.Add(r);
                rulerPanel.Children.Add(t);

                if (i < calculatedLength)
                {
                    for (int small = 1; small <= 15; small++)
                    {
                        Rectangle rSmall = new Rectangle();
                        rSmall.Fill = whiteBrush;


                        if (small == 8)
                            rSmall.Height = 60;
                        else if (small == 4 || small == 12)
                            rSmall.Height = 40;
                        else rSmall.Height = 25;

                        rSmall.Width = 1;
                        Canvas.SetLeft(rSmall, i * cmToPixels * inchToCm + small * cmToPixels * inchToCm / 16);
                        Canvas.SetTop(rSmall, 0);

                        rulerPanel.Children.Add(rSmall);
                    }
                }
            }
        }

        /// <summary>
        /// Draws rulerLength + 1 numbered major ticks, cmToPixels apart, ending on the panel's
        /// right edge. Each centimetre gets 9 tenth ticks; the fifth is 50 high and the rest are
        /// 25. With cmToPixels 50, the 3 cm tick is at 150 and its half-centimetre tick at 150 +
        /// 5*50/10 = 175.
        /// </summary>
        private static void CreateMetricRuler(Canvas rulerPanel, int rulerLength, float cmToPixels, SolidColorBrush whiteBrush)
        {
            for (int i = 0; i <= rulerLength; i++)
            {
                //draw big line​
                Rectangle r = new Rectangle();
                r.Fill = whiteBrush;
                r.Height = 80;
                r.Width = 1;
                Canvas.SetLeft(r, i * cmToPixels);
                Canvas.SetTop(r, 0);

                //create TextBlock ​
                TextBlock t = new TextBlock();
                t.Width = 30;
                t.Text = i.ToString();
                t.TextAlignment = TextAlignment.Left;
                Canvas.SetLeft(t, i * cmToPixels - t.Width / 2);
                Canvas.SetTop(t, r.Height + 7);
                t.Foreground = whiteBrush;

                rulerPanel.Children.Add(r);
                rulerPanel.Children.Add(t);

                if (i < rulerLength)
                {
                    for (int small = 1; small <= 9; small++)
                    {
                        //draw small line​
                        Rectangle rSmall = new Rectangle();
                        rSmall.Fill = whiteBrush;
                        if (small == 5)
                            rSmall.Height = 50;
                        else rSmall.Height = 25;
                        rSmall.Width = 1;
                        Canvas.SetLeft(rSmall, i * cmToPixels + small * cmToPixels / 10);
                        Canvas.SetTop(rSmall, 0);

                        rulerPanel.Children.Add(rSmall);
                    }
                }
            }
        }

        /// <summary>
        /// CMScroll's flag also gates slider_ManipulationDelta, so locking freezes the slider as
        /// well as both scrolls.
        /// </summary>
        private void btnLock_Click(object sender, RoutedEventArgs e)
        {
            this.CMScroll.IsHitTestVisible = !CMScroll.IsHitTestVisible;
            this.INCHScroll.IsHitTestVisible = !INCHScroll.IsHitTestVisible;
        }





        #region Updating number data
        /// <summary>
        /// Treats the sender as the dragged Image. A move whose new left would not lie strictly
        /// between -48 and 848 is dropped whole rather than clamped. The readings are refreshed
        /// either way.
        /// </summary>
        private void slider_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            if (CMScroll.IsHitTestVisible)
            {
                double newLeftX = Canvas.GetLeft(sender as Image) + e.DeltaManipulation.Translation.X;
                if (newLeftX > -48 && newLeftX < 848)
                {
                    Canvas.SetLeft(sender as Image, newLeftX);
                }

                this.UpdateValues();
            }
        }


        /// <summary>
        /// The mode is chosen by slider2's visibility. With one slider, the top reading is
        /// CMScroll's offset plus the slider centre's x. The bottom reading is INCHScroll's offset
        /// plus 800 minus that x, so the two rulers are read from opposite ends. For example,
        /// offset 100 with the centre at 300 and CmToPixels 50 gives a top reading of 8 cm. Inch
        /// rulers are then divided by InchToCm, and every reading is rounded to two decimals.
        /// </summary>
        private void UpdateValues()
        {
            if (slider2.Visibility == System.Windows.Visibility.Collapsed)
            {
                double scrollOffsetMeasurable = this.CMScroll.HorizontalOffset;
                double sliderLeftPositionWithinComponent = Canvas.GetLeft(slider) + slider.ActualWidth / 2;

                double totalTicks = (scrollOffsetMeasurable + sliderLeftPositionWithinComponent) / App.Settings.CmToPixels;

                if(App.Settings.TopRulerType == Settings.RulerType.Inches)
                    totalTicks = totalTicks/Settings.InchToCm;

                totalTicks = Math.Round(totalTicks, 2);

                rightTextValue.Text = totalTicks.ToString();





                double scrollOffsetMeasurable2 = this.INCHScroll.HorizontalOffset;
                double sliderRightPositionWithinComponent = 800 - Canvas.GetLeft(slider) - slider.ActualWidth / 2;

                double totalTicks2 = (scrollOffsetMeasurable2 + sliderRightPositionWithinComponent) / App.Settings.CmToPixels;

                if (App.Settings.BottomRulerType == Settings.RulerType.Inches)
                    totalTicks2 = totalTicks2 / Settings.InchToCm;
                totalTicks2 = Math.Round(totalTicks2, 2);

                leftTextValue.Text = totalTicks2.ToString();
            }
            else
            {
                // With two sliders, both readings use the same on-screen distance between the
                // slider centres, and scroll offsets are ignored. Math.Abs makes the order of the
                // sliders irrelevant; centres at 150 and 400 with CmToPixels 50 give 5 cm.
                double sliderLeftPositionWithinComponent = Canvas.GetLeft(slider) + slider.ActualWidth / 2;
                double sliderRightPositionWithinComponent = Canvas.GetLeft(slider2) + slider2.ActualWidth / 2;

                double distanceCoveredOnScreen = Math.Abs(sliderRightPositionWithinComponent - sliderLeftPositionWithinComponent);

                double totalTicks = distanceCoveredOnScreen / App.Settings.CmToPixels;

                if (App.Settings.TopRulerType == Settings.RulerType.Inches)
                    totalTicks = totalTicks / Settings.InchToCm;

                totalTicks = Math.Round(totalTicks, 2);
                rightTextValue.Text = totalTicks.ToString();



                double totalTicks2 = distanceCoveredOnScreen / App.Settings.CmToPixels;

                if (App.Settings.BottomRulerType == Settings.RulerType.Inches)
                    totalTicks2 = totalTicks2 / Settings.InchToCm;

                totalTicks2 = Math.Round(totalTicks2, 2);

                leftTextValue.Text = totalTicks2.ToString();

            }



        }



        #endregion



        private void btnSettings_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Views/SettingsView.xaml", UriKind.Relative));
        }

        private void CMScroll_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            this.UpdateValues();
        }

        private void PhoneApplicationPage_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {

        }

        /// <summary>
        /// Shows or hides slider2 and both arrow images together, which switches UpdateValues
        /// between scroll-based and distance readings.
        /// </summary>
        private void ShowSecondSlider(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            if (slider2.Visibility == System.Windows.Visibility.Collapsed)
            {
                slider2.Visibility = System.Windows.Visibility.Visible;
                imgArrowCm.Visibility = System.Windows.Visibility.Visible;
                imgArrowInch.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                slider2.Visibility = System.Windows.Visibility.Collapsed;
                imgArrowCm.Visibility = System.Windows.Visibility.Collapsed;
                imgArrowInch.Visibility = System.Windows.Visibility.Collapsed;
            }

            this.UpdateValues();
        }
    }
}
