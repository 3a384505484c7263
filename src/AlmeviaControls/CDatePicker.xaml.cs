/*
 * Date-picker UserControl that keeps a CDatePickerViewModel as the DataContext of root and mirrors
 * its string SourceDate dependency property into it. Coerce callbacks on SourceDate and DateType
 * run on each set. They push the value into the view model and rebuild SourceDateStr, the display
 * text: Chinese lunisolar text when DateType is 1, otherwise yyyy-MM-dd HH:mm. Changes in the
 * other direction arrive through the view model's SourceDateChanged event or the Confirm click,
 * which write SourceDate back and so run the same coercion.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ALMEVIA.PC.AlmeviaControls.ViewModel;

namespace ALMEVIA.PC.AlmeviaControls
{
    /// <summary>
    /// CDatePicker.xaml 的交互逻辑
    /// </summary>
    public partial class CDatePicker : UserControl
    {
        public CDatePicker()
        {
            InitializeComponent();
            // This must be assigned before anyone sets SourceDate or DateType, since both coerce
            // callbacks dereference CDatePickerVM without a null check.
            CDatePickerVM = new CDatePickerViewModel();
            root.DataContext = CDatePickerVM;
            CDatePickerVM.SourceDateChanged += delegate
                {
                    // Empty text is turned into null so the coerce callback takes its null branch
                    // and clears both display strings.
                    this.SourceDate = ExtConvert.IsEmpty(CDatePickerVM.SourceDate) ? null : CDatePickerVM.SourceDate;
                };
        }

        public string SourceDate
        {
            get { return (string)GetValue(SourceDateProperty); }
            set { SetValue(SourceDateProperty, value); }
        }

        public static readonly DependencyProperty SourceDateProperty = DependencyProperty.Register("SourceDate",
             typeof(string), typeof(CDatePicker), new PropertyMetadata(string.Empty, SourceDatePropertyChangedCallback,SourceDateValueCallback));
        private static void SourceDatePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Used as a change hook: whatever is set is copied into the view model and formatted, then
        /// returned unchanged. The property keeps the raw string while SourceDateStr holds the
        /// display text.
        /// </summary>
        private static object SourceDateValueCallback(DependencyObject d, object baseValue)
        {
            if (baseValue != null)
            {
                var obj = d as CDatePicker;
                obj.CDatePickerVM.SourceDate = baseValue.ToString();
                if (!ExtConvert.IsEmpty(obj.CDatePickerVM.SourceDate))
                {
                    if (obj.CDatePickerVM.IsShowCLunar)
                    {
                        obj.SourceDateStr = Utils.CDateTime.SolarToChineseLunisolarDate(ExtConvert.ToDate(obj.CDatePickerVM.SourceDate),true);
                    }
                    else
                    {
                        obj.SourceDateStr = ExtConvert.ToDate(obj.CDatePickerVM.SourceDate).ToString("yyyy-MM-dd HH:mm");
                    }
                }
                else
                {
                    obj.SourceDateStr = string.Empty;
                }
                obj.CDatePickerVM.SourceDateStr = obj.SourceDateStr;
            }
            else
            {
                var obj = d as CDatePicker;
                // Null clears the view model to empty strings, while the property itself stays
                // null.
                obj.SourceDateStr = "";
                obj.CDatePickerVM.SourceDate = "";
                obj.CDatePickerVM.SourceDateStr = "";
            }
            return baseValue;
        }

        public string SourceDateStr
        {
            get { return (string)GetValue(SourceDateStrProperty); }
            set { SetValue(SourceDateStrProperty, value); }
        }

        public static readonly DependencyProperty SourceDateStrProperty = DependencyProperty.Register("SourceDateStr",
             typeof(string), typeof(CDatePicker), new PropertyMetadata(string.Empty));

        public int DateType
        {
            get { return (int)GetValue(DateTypeProperty); }
            set { SetValue(DateTypeProperty, value); }
        }

        public static readonly DependencyProperty DateTypeProperty = DependencyProperty.Register("DateType", typeof(int), typeof(CDatePicker), new PropertyMetadata(0,null,DateTypeValueCallback));

        /// <summary>
        /// Switching DateType reformats an existing date without touching SourceDate. With an empty
        /// date, SourceDateStr keeps its previous text and is copied as is. Any value other than 1
        /// selects the yyyy-MM-dd HH:mm format.
        /// </summary>
        private static object DateTypeValueCallback(DependencyObject d, object baseValue)
        {
            if (baseValue != null)
            {
                var obj = d as CDatePicker;
                obj.CDatePickerVM.IsShowCLunar = ExtConvert.ToInt(baseValue) == 1;
                if (!ExtConvert.IsEmpty(obj.CDatePickerVM.SourceDate))
                {
                    if (obj.CDatePickerVM.IsShowCLunar)
                    {
                        obj.SourceDateStr = Utils.CDateTime.SolarToChineseLunisolarDate(ExtConvert.ToDate(obj.CDatePickerVM.SourceDate),true);
                    }
                    else
                    {
                        obj.SourceDateStr = ExtConvert.ToDate(obj.CDatePickerVM.SourceDate).ToString("yyyy-MM-dd HH:mm");
                    }
                }
                obj.CDatePickerVM.SourceDateStr = obj.SourceDateStr;
                return ExtConvert.ToInt(baseValue);
            }
            return baseValue;
        }

         CDatePickerViewModel CDatePickerVM
        {
            get;
            set;
        }

        /// <summary>
        /// The command runs first so the view model holds the picked date before it is copied into
        /// SourceDate, whose coercion then reformats it.
        /// </summary>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            CDatePickerVM.ConfirmCommand.Execute(null);
            this.SourceDate = CDatePickerVM.SourceDate;
        }
    }
}
