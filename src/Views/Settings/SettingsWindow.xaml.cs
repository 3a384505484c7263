/*
 * Code-behind for a settings window that handles its own dragging, minimizing and closing, toggles
 * the nickname box between read-only and editable, and publishes the reminder volume through the
 * MVVM Light messenger. Menu radio buttons in StackPanel_Menu and the section Borders in
 * Grid_Content are paired by index. Clicking a button scrolls to its section, and scrolling checks
 * the button of the section in view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;

namespace ALMEVIA.PC.Views.Settings
{
    public partial class SettingsWindow : Window
    {
        public SettingsWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Passing true for handledEventsToo lets this handler run even after the slider has
            // already marked the mouse-up as handled.
            Slider_RemindSoundVolume.AddHandler(System.Windows.UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(Slider_RemindSoundVolume_MouseLeftButtonUp), true);
        }
        private void Slider_RemindSoundVolume_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Sends the volume only when the mouse is released, as a string under the
            // "Settings_RemindSoundVolumeChange" token.
            Messenger.Default.Send<string>(Slider_RemindSoundVolume.Value.ToString(), "Settings_RemindSoundVolumeChange");
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Button_Click_MinW(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        private void Button_Click_CloseW(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click_CanEditNick(object sender, RoutedEventArgs e)
        {
            TextBox_Nick.IsReadOnly = false;
        }

        private void Button_Click_CancelEditNick(object sender, RoutedEventArgs e)
        {
            TextBox_Nick.IsReadOnly = true;
        }

        private void Button_Click_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            // Relies on the menu button's index matching its section's index in Grid_Content.
            int index = this.StackPanel_Menu.Children.IndexOf(rb);
            rb.IsChecked = true;
            UIElement ue = Grid_Content.Children[index];
            double top = this.ScrollViewer_Content.VerticalOffset;
            var point = new System.Windows.Point(0, top);
            // Mapping (0, offset) from the section to the viewer adds the current offset back, so
            // Y is the section's top within the whole content.
            var point1 = ue.TransformToVisual(this.ScrollViewer_Content).Transform(point);
            this.ScrollViewer_Content.ScrollToVerticalOffset(point1.Y);
        }

        private void ScrollViewer_Content_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            double top = this.ScrollViewer_Content.VerticalOffset;
            var point = new System.Windows.Point(0, top);
            // Walks from the last section down, so the first section whose top is at or above the
            // offset wins; with tops 0, 400 and 900 at offset 500, index 1 is checked.
            for (int i = Grid_Content.Children.Count - 1; i >= 0; i--)
            {
                Border element = (Border)Grid_Content.Children[i];
                var point1 = element.TransformToVisual(this.ScrollViewer_Content).Transform(point);
                if (top >= point1.Y)
                {
                    RadioButton rb = (RadioButton)this.StackPanel_Menu.Children[i];
                    rb.IsChecked = true;
                    return;
                }
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            GlobalInfo.SettingsWindow = null;
        }
    }
}
