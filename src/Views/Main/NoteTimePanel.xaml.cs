/*
 * Passes wheel scrolling from each note list nested in the page's template up to the surrounding
 * scroll viewer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight.Messaging;

namespace ALMEVIA.PC.Views.Main
{
    /// <summary>
    /// NoteTimePanel.xaml 的交互逻辑
    /// </summary>
    public partial class NoteTimePanel : Page
    {
        public NoteTimePanel()
        {
            InitializeComponent();
        }

        private void ListBox_NoteItems_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The inner ListBox would swallow the wheel, so the event is marked handled and a
            // fresh MouseWheelEvent is raised on the ListBox's parent, where it bubbles up to the
            // outer ScrollViewer.
            if (!e.Handled)
            {
                e.Handled = true;

                var rv = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                rv.RoutedEvent = UIElement.MouseWheelEvent;
                rv.Source = sender;
                UIElement ui = ((Control)sender).Parent as UIElement;
                ui.RaiseEvent(rv);
            }
        }
    }
}
