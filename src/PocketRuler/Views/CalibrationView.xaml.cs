/*
 * Lets the user say how long the on-screen measuredLine is, in centimetres or inches, and stores
 * the resulting pixels-per-centimetre scale in App.Settings.CmToPixels. It can instead apply the
 * device's default scale. Both paths go back to the previous page, which rebuilds its rulers on
 * load.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Controls.Primitives;

namespace PocketRuler.Views
{
    public partial class CalibrationView : PhoneApplicationPage
    {
        public CalibrationView()
        {
            InitializeComponent();
            this.Loaded += this.CalibrationView_Loaded;
        }

        /// <summary>
        /// The whole number runs 1 to 10 and starts at 5, and the centimetre tenths start at 4, so
        /// 5.4 cm is preselected. Changing the unit swaps which fraction picker is visible; any
        /// unit other than "cm" shows the sixteenths picker.
        /// </summary>
        private void CalibrationView_Loaded(object sender, RoutedEventArgs e)
        {
            this.wholeSelector.DataSource = new ViewModels.IntLoopingDataSource()
            {
                MinValue = 1,
                MaxValue = 10,
                SelectedItem = 5
            };

            this.cmFractionSelector.DataSource = new ViewModels.IntLoopingDataSource()
            {
                MinValue = 0,
                MaxValue = 9,
                SelectedItem = 4
            };

            this.inchFractionSelector.DataSource = new ViewModels.FractionLoopingDataSource(0, 15, 1, 16);
            this.unitSelector.DataSource = new ViewModels.UnitLoopingDataSource();
            this.unitSelector.DataSource.SelectionChanged += (o, s) =>
            {
                if (((string)s.AddedItems[0]).Equals("cm"))
                {
                    inchFractionSelector.Visibility = System.Windows.Visibility.Collapsed;
                    cmFractionSelector.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    inchFractionSelector.Visibility = System.Windows.Visibility.Visible;
                    cmFractionSelector.Visibility = System.Windows.Visibility.Collapsed;

                }
            };
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (((string)unitSelector.DataSource.SelectedItem).Equals("cm"))
            {
                var firstNumber = Convert.ToInt32(wholeSelector.DataSource.SelectedItem);
                var decimalNumber = Convert.ToInt32(cmFractionSelector.DataSource.SelectedItem);
                double totalCentimeters = firstNumber + decimalNumber / 10f;
                App.Settings.CmToPixels = (float)(measuredLine.ActualHeight / totalCentimeters);
            }
            else
            {
                float firstNumber = Convert.ToInt32(wholeSelector.DataSource.SelectedItem);
                var fraction = ((string)inchFractionSelector.DataSource.SelectedItem).Split('/')[0];
                var decimalNumber = Convert.ToInt32(fraction) * (1 / 16f);
                double totalInches = firstNumber + decimalNumber;
                var totalCentimeters = totalInches * Settings.InchToCm;
                App.Settings.CmToPixels = (float)(measuredLine.ActualHeight / totalCentimeters);
            }

            this.NavigationService.GoBack();
        }

        private void btnCANCEL_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.GoBack();
        }

        /// <summary>
        /// Uses the same DevicesLibrary lookup as first-run setup. Only a known device applies the
        /// default and leaves the page; an unknown one shows a message and stays. If the device
        /// reports no name, nothing happens.
        /// </summary>
        private void ResetToDefault_Click(object sender, RoutedEventArgs e)
        {

            string deviceName = string.Empty;

            object value;

            if (Microsoft.Phone.Info.DeviceExtendedProperties.TryGetValue("DeviceName", out value))
            {
                deviceName = value.ToString().ToUpper();
                if (DevicesLibrary.DeviceNameScreenDictionary.ContainsKey(deviceName))
                {
                    float deviceConstantValue = DevicesLibrary.DeviceNameScreenDictionary[deviceName];
                    App.Settings.CmToPixels = deviceConstantValue / Settings.InchToCm;
                    this.NavigationService.GoBack();
                    return;
                }
                else MessageBox.Show("There is no default value for your device in our database");
            }
        }
    }
}
