/*
 * Shows the skin window, which closes itself when a Skin_SkinWindowClose string message arrives.
 * When it closes, it clears the global reference and broadcasts an empty colour message and a zero
 * opacity message to the skin listeners.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Messaging;
using ALMEVIA.PC.Utils;
using ALMEVIA.PC.Models;

namespace ALMEVIA.PC.Views.Settings
{
    /// <summary>
    /// SkinWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SkinWindow
    {
        public SkinWindow()
        {
            InitializeComponent();
            Messenger.Default.Register<String>(this, "Skin_SkinWindowClose", s =>
            {
                this.Close();
            });
            // Unregister(this) drops every registration made for this window, including the close
            // handler above.
            this.Unloaded += (s, e) => { Messenger.Default.Unregister(this); };
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            this.DragMove();
        }

        private void Button_Click_CloseW(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            GlobalInfo.SkinWindow = null;
            Messenger.Default.Send<String>("", VMMessageToken.Skin_SkinColorChange);
            Messenger.Default.Send<Double>(0, VMMessageToken.Skin_SkinOpacityChange);
        }
    }
}
