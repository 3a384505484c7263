/*
 * Code-behind for the completed-notes page. It only builds the page's visual tree from its markup,
 * and this class holds no state or event handlers of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ALMEVIA.PC.Models;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;
using Microsoft.Win32;
using GalaSoft.MvvmLight.Messaging;

namespace ALMEVIA.PC.Views.Main
{
    /// <summary>
    /// NoteCompletedPanel.xaml 的交互逻辑
    /// </summary>
    public partial class NoteCompletedPanel : Page
    {
        public NoteCompletedPanel()
        {
            InitializeComponent();
        }
    }
}
