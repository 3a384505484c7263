/*
 * Holds one checkable option in the reminder's specific-cycle list. SpecificValue is the code
 * written into the comma-separated selection, SpecificName is the label shown, and IsSelect is the
 * check state, each raising change notification for binding.
 */
#region

using GalaSoft.MvvmLight;

#endregion

namespace ALMEVIA.PC.ViewModel.Main
{
    /// <summary>
    /// 提醒周期类型定义
    /// </summary>
    public class NoteRemindCycleSpecificViewModel : ViewModelBase
    {
        private string _specificValue; //周期格式化数值

        private string _specificName; //周期名

        private bool _isSelect; //是否选中

        /// <summary>
        /// 周期格式化数值
        /// </summary>
        public string SpecificValue
        {
            get { return _specificValue; }
            set
            {
                _specificValue = value;
                RaisePropertyChanged(() => SpecificValue);
            }
        }

        /// <summary>
        /// 周期名
        /// </summary>
        public string SpecificName
        {
            get { return _specificName; }
            set
            {
                _specificName = value;
                RaisePropertyChanged(() => SpecificName);
            }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelect
        {
            get { return _isSelect; }
            set
            {
                // NoteRemindBoxViewModel reads this on confirm, joining the values of checked
                // items into RemindCycleSpecific.
                _isSelect = value;
                RaisePropertyChanged(() => IsSelect);
            }
        }
    }
}
