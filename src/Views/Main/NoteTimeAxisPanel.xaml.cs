/*
 * Code-behind for the timeline page. It only builds the page from its markup and adds no behaviour
 * of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight.Messaging;

namespace ALMEVIA.PC.Views.Main
{
    /// <summary>
    /// NoteTimeAxisPanel.xaml 的交互逻辑
    /// </summary>
    public partial class NoteTimeAxisPanel : Page
    {
        public NoteTimeAxisPanel()
        {
            InitializeComponent();
        }
    }
}
