/*
 * When shown with ShowDialog, Next sets DialogResult to true and the close button sets it to
 * false. Either assignment closes the window and becomes ShowDialog's return value.
 */
using System.Windows;
using System.Windows.Controls;

namespace ALMEVIA.PC.Views.Guide
{
    /// <summary>
    /// Guide1.xaml 的交互逻辑
    /// </summary>
    public partial class Guide1 : Window
    {
        public Guide1()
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
