/*
 * Two user controls turn note data into coloured inline text. The log control rebuilds its
 * TextBlock each time TeamLogInfo is set, picking a layout from actionType: plain new text, text
 * with a line through it, a diff split into plain, blue and struck-through runs, or a list of log
 * items. The search control splits TextStr around the words in HKey when it loads and paints each
 * matching piece red. Both controls draw styled runs with brushes parsed from hex colour strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using static ALMEVIA.PC.APIServices.ApiModel.Team;
using static ALMEVIA.PC.APIServices.ApiModel.Note;

namespace ALMEVIA.PC.AlmeviaControls
{
    /// <summary>
    /// TeamLogDifferenceTextBlock.xaml 的交互逻辑
    /// </summary>
    public partial class TeamLogDifferenceTextBlock : UserControl
    {
        public TeamLogDifferenceTextBlock()
        {
            InitializeComponent();
        }

        public NoteLogInfo TeamLogInfo
        {
            get { return (NoteLogInfo)GetValue(TeamLogInfoProperty); }
            set { SetValue(TeamLogInfoProperty, value); }
        }
        /// <summary>
        /// The default value is a fresh NoteLogInfo, and WPF raises no change callback for a
        /// default value, so the block stays empty until a value is set.
        /// </summary>
        public static readonly DependencyProperty TeamLogInfoProperty =
          DependencyProperty.Register("TeamLogInfo", typeof(NoteLogInfo), typeof(TeamLogDifferenceTextBlock), new PropertyMetadata(new NoteLogInfo(), TeamLogInfoPropertyChanged));
        
        /// <summary>
        /// Every assignment of TeamLogInfo re-renders the block, so each branch must fully replace
        /// what the previous log left behind.
        /// </summary>
        public static void TeamLogInfoPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TeamLogDifferenceTextBlock controller = (TeamLogDifferenceTextBlock)d;
            var tBlock = controller.TextBlock_Diff;
            // Resets the decorations and colour first, because the same control can go from a
            // struck-through log to a plain one; otherwise the old strike line would stay.
            tBlock.TextDecorations = null;
            tBlock.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#333333"));

            var logInfo = e.NewValue as NoteLogInfo;
            // With a null value the previous text stays, but it loses its decorations.
            if (logInfo == null) return;

            if (logInfo.actionType == 1)
            {
                tBlock.Text = logInfo.logObj.newContent;
            }
            else if (logInfo.actionType == 3)
            {
                var strikeThrough = new TextDecoration();
                strikeThrough.PenOffsetUnit = TextDecorationUnit.Pixel;
                strikeThrough.PenThicknessUnit = TextDecorationUnit.Pixel;

                //Pen
                strikeThrough.PenOffset = -5;

                Pen pen = new Pen();
                SolidColorBrush brush = new SolidColorBrush();
                brush.Color = (Color)ColorConverter.ConvertFromString("#D56758");
                pen.Brush = brush;
                pen.Thickness = 2.0;

                strikeThrough.Pen = pen;

                TextDecorationCollection decorations = new TextDecorationCollection();
                decorations.Add(strikeThrough);

                tBlock.TextDecorations = decorations;
                tBlock.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#333333"));

                tBlock.Text = logInfo.logObj.newContent;
            }
            else if (logInfo.actionType == 2)
            {
                // Inlines are cleared because the branch below adds runs instead of setting Text.
                tBlock.Inlines.Clear();

                var listTuple = new List<Tuple<string, int>>();
                int last = 0;
                // Without diff items the new content is shown as plain text.
                if (logInfo.logObj.diffItems == null) { tBlock.Text = logInfo.logObj.newContent; return; }
                // Cuts newContent into alternating pieces: the gap before each item (type 0), then
                // the item itself with its diffType. Items must be in ascending order, must not
                // overlap and must lie inside the string, or Substring throws. For example, "hello
                // world" with one item (start 6, length 5, type 1) gives "hello " plain, "world"
                // blue and an empty tail.
                foreach (var di in logInfo.logObj.diffItems)
                {
                    listTuple.Add(new Tuple<string, int>(logInfo.logObj.newContent.Substring(last, di.diffStartIndex - last), 0));
                    listTuple.Add(new Tuple<string, int>(logInfo.logObj.newContent.Substring(di.diffStartIndex, di.diffLength), di.diffType));
                    last = di.diffStartIndex + di.diffLength;
                }
                listTuple.Add(new Tuple<string, int>(logInfo.logObj.newContent.Substring(last), 0));

                foreach (var t in listTuple)
                {
                    // Empty pieces come from items that start at 0, touch each other or end the
                    // string; they are skipped so no empty runs are added.
                    if (string.IsNullOrEmpty(t.Item1)) continue;
                    // Type 1 is drawn blue, type 2 is struck through, and a piece of any other
                    // type is not shown.
                    if (t.Item2 == 0)
                    {
                        tBlock.Inlines.Add(t.Item1);
                    }
                    else if (t.Item2 == 1)
                    {
                        Run run = new Run(t.Item1);
                        run.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1775C0"));
                        tBlock.Inlines.Add(run);
                    }
                    else if (t.Item2 == 2)
                    {
                        var strikeThrough = new TextDecoration();
                        strikeThrough.PenOffsetUnit = TextDecorationUnit.Pixel;
                        strikeThrough.PenThicknessUnit = TextDecorationUnit.Pixel;

                        //Pen
                        strikeThrough.PenOffset = -5;

                        Pen pen = new Pen();
                        SolidColorBrush brush = new SolidColorBrush();
                        brush.Color = (Color)ColorConverter.ConvertFromString("#D56758");
                        pen.Brush = brush;
                        pen.Thickness = 2.0;

                        strikeThrough.Pen = pen;

                        TextDecorationCollection decorations = new TextDecorationCollection();
                        decorations.Add(strikeThrough);

                        var run = new Run(t.Item1);
                        run.TextDecorations = decorations;
                        run.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#333333"));
                        tBlock.Inlines.Add(run);
                    }
                }
            }
            else if (logInfo.actionType == 4)
            {
                tBlock.Text = logInfo.logObj.newContent;
            }
            else if (logInfo.actionType == 5
                || logInfo.actionType == 6)
            {
                // actionType 5 and 6 show logItems, one per line.
                tBlock.Text = string.Join("\r\n", logInfo.logItems);
            }
            else
            {
                tBlock.Text = logInfo.logObj.newContent;
            }
        }
    }

    public partial class TeamSearchHighlightTextBlock : UserControl
    {
        public TeamSearchHighlightTextBlock()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            TextBlock_Highlight.Text = TextStr;
            // With no key, the plain text set above is all that is shown.
            if (ExtConvert.IsEmpty(HKey)) return;
            // Each space-separated word becomes an escaped alternative "((?:word)+)", so for "ab cd"
            // the pattern is "((?:ab)+)|((?:cd)+)", matched without regard to case; a run of
            // repeats is captured whole.
            string[] arrayKey = HKey.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder builderRegexString = new StringBuilder();
            foreach (string item in arrayKey)
            {
                builderRegexString.AppendFormat(@"((?:{0})+)|", Regex.Escape(item));
            }
            Regex reg = new Regex(builderRegexString.ToString().TrimEnd(new char[] { '|' }), RegexOptions.IgnoreCase);
            // Because every alternative is a capturing group, Regex.Split keeps the matched text
            // in its output. For "xxABy" with the pattern above, the result is "xx", "AB", "y".
            string[] splitResultArray = reg.Split(TextStr);
            TextBlock_Highlight.Inlines.Clear();
            //改变匹配的字符串为红色
            foreach (string item in splitResultArray)
            {
                // Each piece is tested against the same pattern again to tell matches from the
                // text between them. A matching piece gets a red run and any other piece is added
                // as plain text.
                if (reg.Match(item).Success)
                {
                    Run run = new Run(item);
                    run.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ff0000"));
                    TextBlock_Highlight.Inlines.Add(run);
                }
                else
                {
                    TextBlock_Highlight.Inlines.Add(item);
                }
            }
        }

        public string HKey
        {
            get { return (string)GetValue(HKeyProperty); }
            set { SetValue(HKeyProperty, value); }
        }
        public static readonly DependencyProperty HKeyProperty =
          DependencyProperty.Register("HKey", typeof(string), typeof(TeamSearchHighlightTextBlock), new PropertyMetadata(null, HKeyPropertyChanged));

        public static void HKeyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public string TextStr
        {
            get { return (string)GetValue(TextStrProperty); }
            set { SetValue(TextStrProperty, value); }
        }
        public static readonly DependencyProperty TextStrProperty =
          DependencyProperty.Register("TextStr", typeof(string), typeof(TeamSearchHighlightTextBlock), new PropertyMetadata(null, TextStrPropertyChanged));

        public static void TextStrPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }
    }
}
