/*
 * Exposes Text and FontSize as dependency properties on a user control and copies each change onto
 * the child text element tb1 declared in its XAML. The change callbacks push values only when tb1
 * exists, which holds once InitializeComponent has run in the constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace ZendaLio.Phone.Selvovio.Controls
{
    public partial class DropShadowTextBlock : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text",
            typeof(string), typeof(DropShadowTextBlock), new PropertyMetadata(TextPropertyChanged));

        /// <summary>
        /// Registered as string, so FontSize is set as text and converted to double in the
        /// callback; accessed through this type, it hides the inherited numeric Control.FontSize.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register("FontSize",
            typeof(string), typeof(DropShadowTextBlock), new PropertyMetadata(FontSizePropertyChanged));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public string FontSize
        {
            get { return (string)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        private static void TextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DropShadowTextBlock shadowtb = sender as DropShadowTextBlock;
            // Callbacks fire only when the value actually changes, so tb1 receives each distinct
            // value once.
            if (null != shadowtb.tb1)
            {
                // A null new value clears tb1.
                shadowtb.tb1.Text = Convert.ToString(e.NewValue);
            }
        }

        private static void FontSizePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DropShadowTextBlock shadowtb = sender as DropShadowTextBlock;
            if (null != shadowtb.tb1)
            {
                shadowtb.tb1.FontSize = Convert.ToDouble(e.NewValue);
            }
        }

        public DropShadowTextBlock()
        {
            InitializeComponent();
        }
    }
}
