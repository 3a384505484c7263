/*
 * Button subclass that adds a double SkinOpacity dependency property and redirects its default
 * style key, so WPF applies a theme style keyed to SkinOpacityButton.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ALMEVIA.PC.AlmeviaControls
{
    public class SkinOpacityButton : Button
    {
        public static readonly DependencyProperty SkinOpacityProperty;

        public double SkinOpacity
        {
            get { return (double)this.GetValue(SkinOpacityProperty); }
            set { this.SetValue(SkinOpacityProperty, value); }
        }

        static SkinOpacityButton()
        {
            // Instances that never set SkinOpacity read 0.3.
            SkinOpacityProperty = DependencyProperty.Register("SkinOpacity", typeof(double), typeof(SkinOpacityButton), new PropertyMetadata(0.3));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SkinOpacityButton), new FrameworkPropertyMetadata(typeof(SkinOpacityButton)));
        }
    }
}
