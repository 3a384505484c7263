/*
 * Button that copies each new ShowWidth value into Width, so animating ShowWidth resizes the
 * button.
 */
using System.Windows;
using System.Windows.Controls;

namespace ALMEVIA.PC.AlmeviaControls
{
    /// <summary>
    /// 分类按钮：ShowWidth为显示宽度，伸收缩动画作用在它上面
    /// </summary>
    public class ClassButton : Button
    {
        /// <summary>
        /// The callback runs only when the value changes, so Width keeps its own NaN (auto) default
        /// until ShowWidth is first set or animated.
        /// </summary>
        public static readonly DependencyProperty ShowWidthProperty = DependencyProperty.Register("ShowWidth", typeof(double), typeof(ClassButton),
            new PropertyMetadata(double.NaN, (d, e) => ((ClassButton)d).Width = (double)e.NewValue));

        public double ShowWidth
        {
            get { return (double)GetValue(ShowWidthProperty); }
            set { SetValue(ShowWidthProperty, value); }
        }
    }
}
