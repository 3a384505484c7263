/*
 * An attached bool property that, when it becomes true on a TextBox, scrolls that box back to its
 * start; other elements and false values are ignored.
 */
using System.Windows;
using System.Windows.Controls;

namespace ALMEVIA.PC
{
    public static class TextBoxScrollToHomeHelper
    {
        public static void SetIsScrollToHome(DependencyObject source, object value)
        {
            source.SetValue(IsScrollToHomeProperty, value);
        }
        public static bool GetIsScrollToHome(DependencyObject source)
        {
            return (bool)source.GetValue(IsScrollToHomeProperty);
        }
        public static readonly DependencyProperty IsScrollToHomeProperty = DependencyProperty.RegisterAttached("IsScrollToHome", typeof(bool), typeof(TextBoxScrollToHomeHelper), new PropertyMetadata(false, OnScrollToHomeChange));

        private static void OnScrollToHomeChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBox textbox = d as TextBox;
            // The callback runs only when the value changes, so the flag must go back to false
            // before it can scroll the same box again.
            if (textbox != null && ExtConvert.ToBool(e.NewValue))
            {
                textbox.ScrollToHome();
            }
        }
    }
}
