using System.Windows.Controls.Primitives;

namespace ALMEVIA.PC.AlmeviaControls
{
    /// <summary>
    /// 主窗口上的提醒弹出层
    /// </summary>
    public class PopupEx : Popup
    {
    }
}
