/*
 * Holds one LogTimeAxisInfo for binding; setting AxisInfo stores it and raises property-changed so
 * bound views refresh.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Linq.Expressions;
using static ALMEVIA.PC.Models.Note;

namespace ALMEVIA.PC.ViewModel.Component
{
    public class NoteTimeAxisItemViewModel:ViewModelBase
    {
        private LogTimeAxisInfo _axisInfo;

        public NoteTimeAxisItemViewModel()
        {
        }

        public LogTimeAxisInfo AxisInfo
        {
            get
            {
                return _axisInfo;
            }
            set
            {
                _axisInfo = value;
                // The lambda supplies the property name, so renaming AxisInfo keeps the
                // notification correct.
                RaisePropertyChanged<LogTimeAxisInfo>(() => this.AxisInfo);
            }
        }
    }
}
