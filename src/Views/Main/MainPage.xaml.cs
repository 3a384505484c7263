/*
 * Code-behind that only loads MainPage's XAML-defined content.
 */
namespace ALMEVIA.PC.Views.Main
{
    /// <summary>
    ///MainPage.xaml 的交互逻辑
    /// </summary>
    public partial class MainPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
