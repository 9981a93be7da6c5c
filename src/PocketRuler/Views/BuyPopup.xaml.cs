/*
 * Shows a countdown over the page for trial users and reveals the Continue button when it reaches
 * zero; MainPage wires that button to close the popup. The buy button opens the app's store page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using ZendaLio.Framework.Services.License;
using Microsoft.Phone.Tasks;
using System.Windows.Threading;

namespace PocketRuler.Views
{
    public partial class BuyPopup : UserControl
    {
        int _countDown = 19;

        public BuyPopup()
        {
            InitializeComponent();
        }
        public void StartTimer()
        {
            this.txtTime.Text = _countDown.ToString();
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
        }

        /// <summary>
        /// Runs once a second: 19 is shown at start and counts down, and at 0 the countdown panel
        /// is hidden, Continue appears and the timer stops.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            _countDown--;
            this.txtTime.Text = _countDown.ToString();

            if (_countDown <= 0)
            {
                this.timePanel.Visibility = System.Windows.Visibility.Collapsed;
                this.btnContinue.Visibility = System.Windows.Visibility.Visible;
                (sender as DispatcherTimer).Stop();
            }

        }

        private void btnBuy_Click(object sender, RoutedEventArgs e)
        {
            MarketplaceDetailTask task = new MarketplaceDetailTask();
            task.Show();
        }

    }
}
