/*
 * Trims text to a width budget where non-ASCII characters count double, builds the website login
 * link from the signed-in account and client version, and sizes a tag button by measuring its
 * label in 12pt SimSun, never narrower than the shared minimum width.
 */
using static ALMEVIA.PC.Models.User;
using ALMEVIA.PC.Services;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace ALMEVIA.PC.Utils
{
    public class StrHelp
    {
        /// <summary>
        /// 字符串截取(字符长度限制)
        /// </summary>
        /// <param name="s"></param>
        /// <param name="l"></param>
        /// <param name="endStr"></param>
        /// <returns></returns>
        public static string BlendSubstring(string s, int l, string endStr = "")
        {
            // One character past the limit is enough to tell whether the text overflows, because
            // the loop stops once the running width passes l.
            string subS = s.Substring(0, s.Length < l + 1 ? s.Length : l + 1);
            //汉字等非ASCII字符计两个宽度
            string substr = "";
            int count = 0;
            for (int i = 0; i < subS.Length; i++)
            {
                if (subS[i] > 127)
                {
                    count += 2;
                }
                else
                {
                    count++;
                }

                // A character is kept only while room remains for endStr; e.g. "你好abc", l=4,
                // endStr "..": 你 makes 2 and is kept, 好 makes 4 and is skipped, a makes 5 and
                // breaks, giving "你..".
                if (count <= (l - endStr.Length))
                {
                    substr += subS.Substring(i, 1);
                }
                else if (count > l)
                {
                    break;
                }
            }

            //未超出长度全部取出
            if (count <= l)
            {
                // When the whole cut fits within l, the text is returned unchanged and without the
                // suffix.
                substr = subS;
                endStr = "";
            }
            substr += endStr;
            return substr;
        }

        /// <summary>
        /// 通过当前登录账户组合官网登录地址
        /// </summary>
        /// <returns></returns>
        public static string WebJumpUrlByAccount(string returnUrl = "")
        {
            string account = "";
            // The account stays empty when there is no user database or user id, so a link is
            // still built.
            if (GlobalInfo.UserDB != null && GlobalInfo.UserId > 0)
            {
                UserInfo thisInfo = UserService.UserInfoGet();
                if (thisInfo != null)
                    account = thisInfo.Account;
            }
            return string.Format("https://web.notes.example/home/login?account={0}&returnUrl={1}&v=pc_{2}", System.Uri.EscapeDataString(account ?? ""), System.Uri.EscapeDataString(returnUrl ?? ""), GlobalInfo.ClientVersion);
        }

        /// <summary>
        /// 改标签文字导致的宽度变化
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static double ClassBtnWidthByName(string name)
        {
            // NaN is the value WPF uses for an automatic size.
            if (ExtConvert.IsEmpty(name))
                return double.NaN;
            //字体大小转化
            FormattedText text = new FormattedText(name, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("SimSun"), 12, Brushes.Black);
            //加上边距
            var w = text.WidthIncludingTrailingWhitespace + 6;
            if (w < GlobalInfo.NoteClassWidth)
                return GlobalInfo.NoteClassWidth;
            return w;
        }
    }
}
