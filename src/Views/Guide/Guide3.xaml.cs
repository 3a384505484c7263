/*
 * Has only a close button, so when shown with ShowDialog this dialog always closes with
 * DialogResult false.
 */
using System.Windows;
using System.Windows.Controls;

namespace ALMEVIA.PC.Views.Guide
{
    /// <summary>
    /// Guide3.xaml 的交互逻辑
    /// </summary>
    public partial class Guide3 : Window
    {
        public Guide3()
        {
            InitializeComponent();
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
