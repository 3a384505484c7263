/*
 * Creates a WebBrowser and makes it the given Border's child, replacing any child the Border
 * already had.
 */
using System.Windows.Controls;

namespace ALMEVIA.PC.Views.Component
{
    /// <summary>
    /// 在指定容器中承载浏览器控件
    /// </summary>
    public class WebBrowserOverlay
    {
        public WebBrowser WebBrowser { get; private set; }

        public WebBrowserOverlay(Border placementTarget)
        {
            WebBrowser = new WebBrowser();
            placementTarget.Child = WebBrowser;
        }
    }
}
