/*
 * When shown with ShowDialog, Next sets DialogResult to true and the close button sets it to
 * false. Either assignment closes the window and is what ShowDialog returns to the caller.
 */
using System.Windows;
using System.Windows.Controls;

namespace ALMEVIA.PC.Views.Guide
{
    /// <summary>
    /// Guide2.xaml 的交互逻辑
    /// </summary>
    public partial class Guide2 : Window
    {
        public Guide2()
        {
            InitializeComponent();
        }

        private void Button_Next_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
