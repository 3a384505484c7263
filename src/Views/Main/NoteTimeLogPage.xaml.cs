/*
 * Code-behind for the time log page. It only loads its markup and holds no state or handlers.
 */
using ALMEVIA.PC.Utils;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ALMEVIA.PC.Views.Main
{
    /// <summary>
    /// NoteTimeLogPage.xaml 的交互逻辑
    /// </summary>
    public partial class NoteTimeLogPage : Page
    {
        public NoteTimeLogPage()
        {
            InitializeComponent();
        }
    }
}
