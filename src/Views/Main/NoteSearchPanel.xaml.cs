/*
 * Code-behind for the search results page. It only loads the page's markup and keeps no state of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight.Messaging;

namespace ALMEVIA.PC.Views.Main
{
    /// <summary>
    /// NoteSearchPanel.xaml 的交互逻辑
    /// </summary>
    public partial class NoteSearchPanel : Page
    {
        public NoteSearchPanel()
        {
            InitializeComponent();
        }
    }
}
