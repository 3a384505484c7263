using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ALMEVIA.PC.AlmeviaControls
{
    /// <summary>
    /// 像素滚动列表控件
    /// </summary>
    public class VirtualizingStackPixelPanel : VirtualizingStackPanel
    {
        /// <summary>
        /// Scrolling is drawn by shifting the whole panel with this transform, not by moving item
        /// by item.
        /// </summary>
        public VirtualizingStackPixelPanel()
        {
            this.RenderTransform = trans;
        }

        /// <summary>
        /// Holds the pixel offset that this panel tracks itself, separate from the base panel's
        /// item-based offset.
        /// </summary>
        private Point offset = new Point();

        private TranslateTransform trans = new TranslateTransform();

        /// <summary>
        /// 滚动偏移
        /// </summary>
        public static readonly DependencyProperty ScrollOffsetProperty =
            DependencyProperty.RegisterAttached("ScrollOffset", typeof(int), typeof(VirtualizingStackPixelPanel), new PropertyMetadata(10));

        /// <summary>
        /// The number of pixels moved per line or wheel step. It defaults to 10.
        /// </summary>
        public int ScrollOffset
        {
            get { return Convert.ToInt32(this.GetValue(ScrollOffsetProperty)); }
            set { this.SetValue(ScrollOffsetProperty, value); }
        }

        public override void LineDown()
        {
            this.SetVerticalOffset(this.VerticalOffset + ScrollOffset);
        }
        public override void LineUp()
        {
            this.SetVerticalOffset(this.VerticalOffset - ScrollOffset);
        }
        public override void MouseWheelDown()
        {
            this.SetVerticalOffset(this.VerticalOffset + ScrollOffset);
        }
        public override void MouseWheelUp()
        {
            this.SetVerticalOffset(this.VerticalOffset - ScrollOffset);
        }

        public double VerticalOffset
        {
            get { return this.offset.Y; }
        }

        /// <summary>
        /// A negative target resets the offset to 0, and a target past the extent stays at the
        /// extent. The transform moves content up by the offset,
        /// so an offset of 30 means trans.Y is -30. InvalidateMeasure lets the virtualizing base
        /// realize the items that scroll into view, and the scroll owner is refreshed so the
        /// scrollbars follow.
        /// </summary>
        public void SetVerticalOffset(double offset)
        {
            if (offset < 0)
            {
                offset = 0;
            }
            else if (offset >= ExtentHeight)
            {
                offset = ExtentHeight;
                base.SetVerticalOffset(offset);
            }
            this.offset.Y = offset;
            trans.Y = -offset;
            this.InvalidateMeasure();
            this.ScrollOwner.InvalidateScrollInfo();
        }
    }
}
