/*
 * Edits the ruler units and the background in App.Settings; each picker change is written straight
 * away. It records whether the background really differs from the value held on load, so MainPage
 * can skip reloading the image. It also opens calibration.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Windows.Navigation;

namespace PocketRuler.Views
{
    public partial class SettingsView : PhoneApplicationPage
    {
        private string _background;

        public SettingsView()
        {
            InitializeComponent();
            this.Loaded += this.SettingsView_Loaded;
            SetUpValues();
        }

        /// <summary>
        /// Index 0 means centimetres and 1 means inches, the same mapping the SelectionChanged
        /// handlers use. Setting an index can fire those handlers, which write back the unit
        /// already stored.
        /// </summary>
        private void SetUpValues()
        {
            if (App.Settings.TopRulerType == Settings.RulerType.Centimeters)
                lpTopRulerPicker.SelectedIndex = 0;
            else lpTopRulerPicker.SelectedIndex = 1;


            if (App.Settings.BottomRulerType == Settings.RulerType.Centimeters)
                lpBottomRulerPicker.SelectedIndex = 0;
            else lpBottomRulerPicker.SelectedIndex = 1;
        }

        private void lpTopRulerPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lpTopRulerPicker.SelectedIndex == 0)
                App.Settings.TopRulerType = Settings.RulerType.Centimeters;
            else App.Settings.TopRulerType = Settings.RulerType.Inches;
        }

        private void lpBottomRulerPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lpBottomRulerPicker.SelectedIndex == 0)
                App.Settings.BottomRulerType = Settings.RulerType.Centimeters;
            else App.Settings.BottomRulerType = Settings.RulerType.Inches;
        }

        /// <summary>
        /// Shows the background in use; only a real change makes MainPage load its image again.
        /// </summary>
        private void SettingsView_Loaded(object sender, RoutedEventArgs e)
        {
            // Recorded before the picker index is set, so a SelectionChanged raised by that
            // assignment finds no difference. Any value other than "gold" selects index 0.
            _background = App.Settings.Background;
            if (_background == "gold")
                lpBackgroundPicker.SelectedIndex = 1;
            else lpBackgroundPicker.SelectedIndex = 0;
        }

        private void lpBackgroundPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lpBackgroundPicker.SelectedIndex == 0)
                App.Settings.Background = "silver";
            else App.Settings.Background = "gold";
            // Compares with the value recorded on load rather than the last pick, so switching
            // away and back clears the flag.
            App.Settings.BackgroundChanged = App.Settings.Background != _background;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Views/CalibrationView.xaml", UriKind.Relative));
        }
    }
}
