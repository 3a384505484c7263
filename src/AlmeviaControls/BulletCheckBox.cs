/*
 * CheckBox subclass that only redirects its default style key to its own type, so WPF applies a
 * BulletCheckBox theme style.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ALMEVIA.PC.AlmeviaControls
{
    public class BulletCheckBox : CheckBox
    {
        static BulletCheckBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BulletCheckBox), new FrameworkPropertyMetadata(typeof(BulletCheckBox)));
        }
    }
}
