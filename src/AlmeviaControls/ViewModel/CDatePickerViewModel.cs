/*
 * Backs a date-and-time picker popup. Setting SourceDate parses the string into CurDate, splits it
 * into browsed year, month, hour and minute, and rebuilds a 42-cell month grid. The year and month
 * commands move only the browsed month and leave CurDate alone, while the hour and minute come
 * from the bound lists. Confirm builds a DateTime from the selected or fallback cell plus that
 * hour and minute, writes it back through SourceDate, and sets the display text. ConfirmCommand
 * and DeleteCommand then raise SourceDateChanged, after the new value is in place. Each rebuild
 * replaces CalendarDateItems entirely, so CurDate and the browsed year and month must be set
 * before CalendarDateInit runs.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ALMEVIA.PC.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ALMEVIA.PC.AlmeviaControls.ViewModel
{
    /// <summary>
    /// Two date states live side by side: CurDate is the date the grid marks as selected, while
    /// CurDateYear and CurDateMonth are the month being browsed, which the commands can move away
    /// from CurDate.
    /// </summary>
    public class CDatePickerViewModel : ViewModelBase
    {
        private String _sourceDate;
        private String _sourceDateStr;
        /// <summary>
        /// Only the SourceDate setter and TodayCommand write this, so browsing months never changes
        /// it.
        /// </summary>
        private DateTime _curDate;
        private int _curDateYear;
        private int _curDateMonth;
        private String _curDateMonthStr;
        private int _curDateHour;
        private int _curDateMinute;
        private bool _isShowCLunar;
        private bool _isShowCalendar;
        /// <summary>
        /// Always 42 cells once CalendarDateInit has run, from the Sunday on or before the 1st of
        /// the browsed month.
        /// </summary>
        private ObservableCollection<CalendarDateViewModel> _calendarDateItems;
        private Dictionary<int, int> _calendarHourItems;
        private Dictionary<int, int> _calendarMinuteItems;
        private RelayCommand _showCalendarCommand;
        private RelayCommand _hideCalendarCommand;
        private RelayCommand<int> _changeYearCommand;
        private RelayCommand<int> _changeMonthCommand;
        private RelayCommand _confirmCommand;
        private RelayCommand _deleteCommand;
        private RelayCommand _todayCommand;

        /// <summary>
        /// Raised only by SourceDateChangeDo, after ConfirmCommand or DeleteCommand has updated
        /// SourceDate.
        /// </summary>
        public event Action SourceDateChanged;
        public CDatePickerViewModel()
        {
            // At this point _sourceDate is still null, because a field initializer never assigned
            // it.
            if(ExtConvert.ToDateOrNull(SourceDate)!=null)
            {
                CurDate = ExtConvert.ToDate(SourceDate);
            }
            else
            {
                CurDate = DateTime.Now;
            }           
            // These must be filled before CalendarDateInit, which reads CurDateYear, CurDateMonth
            // and CurDate to set each cell's flags.
            CurDateYear = CurDate.Year;
            CurDateMonth = CurDate.Month;
            CurDateMonthStr = CDateTime.formatSolarMonth(CurDateMonth);
            CurDateHour = CurDate.Hour;
            CurDateMinute = CurDate.Minute;

            CalendarDateInit(CurDate.Year, CurDate.Month);
        }    
        public String SourceDate
        {
            get { return _sourceDate; }
            // Any assignment, including the one from Confirm, resets the browsed month to the
            // parsed date and rebuilds the grid. Whatever month the user had browsed to is
            // discarded.
            set {
                _sourceDate = value;
                if (ExtConvert.ToDateOrNull(_sourceDate) != null)
                {
                    CurDate = ExtConvert.ToDate(_sourceDate);
                }
                else
                {
                    CurDate = DateTime.Now;
                }
                CurDateYear = CurDate.Year;
                CurDateMonth = CurDate.Month;
                CurDateMonthStr = CDateTime.formatSolarMonth(CurDateMonth);
                CurDateHour = CurDate.Hour;
                CurDateMinute = CurDate.Minute;
                // Runs before RaisePropertyChanged, so handlers of the SourceDate change already
                // see the rebuilt grid.
                CalendarDateInit(CurDate.Year, CurDate.Month);
                RaisePropertyChanged(() => SourceDate);
            }
        }
        /// <summary>
        /// Display text only. Confirm sets it to the formatted date, or to the lunar string when
        /// IsShowCLunar is on. It is never parsed back.
        /// </summary>
        public String SourceDateStr
        {
            get { return _sourceDateStr; }
            set
            {
                _sourceDateStr = value;             
                RaisePropertyChanged(() => SourceDateStr);
            }
        }
        /// <summary>
        /// 当前日期
        /// </summary>
        public DateTime CurDate
        {
            get { return _curDate; }
            set {
                _curDate = value;                
                RaisePropertyChanged(() => CurDate);
            }
        }
        /// <summary>
        /// 当前日期里的年
        /// </summary>
        public int CurDateYear
        {
            get { return _curDateYear; }
            set
            {
                _curDateYear = value;
                RaisePropertyChanged(() => CurDateYear);
            }
        }
        /// <summary>
        /// 当前日期里的月
        /// </summary>
        public int CurDateMonth
        {
            get { return _curDateMonth; }
            set
            {
                _curDateMonth = value;
                RaisePropertyChanged(() => CurDateMonth);
            }
        }

        public String CurDateMonthStr
        {
            get { return _curDateMonthStr; }
            set {
                _curDateMonthStr = value;               
                RaisePropertyChanged(() => CurDateMonthStr);
            }
        }
        /// <summary>
        /// 当前日期里的时
        /// </summary>
        public int CurDateHour
        {
            get { return _curDateHour; }
            set
            {
                _curDateHour = value;
                RaisePropertyChanged(() => CurDateHour);
            }
        }
        /// <summary>
        /// 当前日期里的分
        /// </summary>
        public int CurDateMinute
        {
            get { return _curDateMinute; }
            set
            {
                _curDateMinute = value;
                RaisePropertyChanged(() => CurDateMinute);
            }
        }
        public bool IsShowCLunar {
            get { return _isShowCLunar; }
            // Rebuilding the grid is needed because each cell copies the flag, and gets its
            // CLunarStr, only when it is created.
            set {
                _isShowCLunar = value;
                CalendarDateInit(CurDateYear, CurDateMonth);
                RaisePropertyChanged(() => IsShowCLunar);
            }
        }

        public bool IsShowCalendar
        {
            get { return _isShowCalendar; }
            set
            {
                _isShowCalendar = value;
                RaisePropertyChanged(() => IsShowCalendar);
            }
        }
        public ObservableCollection<CalendarDateViewModel> CalendarDateItems
        {
            get { return _calendarDateItems; }
            set {
                _calendarDateItems = value;
                RaisePropertyChanged(() => CalendarDateItems);
            }
        }
        /// <summary>
        /// Lazily builds a dictionary on first read whose keys and values are both 0 to 23. A null
        /// assigned through the setter makes the next read rebuild it.
        /// </summary>
        public Dictionary<int, int> CalendarHourItems
        {
            get {
                if(_calendarHourItems==null)
                {
                    _calendarHourItems = new Dictionary<int, int>();
                    for (int i = 0; i < 24; i++)
                    {
                        _calendarHourItems.Add(i, i);
                    }
                }             
                return _calendarHourItems;
            }
            set {
                _calendarHourItems = value;
                RaisePropertyChanged(() => CalendarHourItems);
            }
        }
        /// <summary>
        /// Same lazy pattern as the hours, with keys and values 0 to 59.
        /// </summary>
        public Dictionary<int, int> CalendarMinuteItems
        {
            get{
                if (_calendarMinuteItems == null)
                {
                    _calendarMinuteItems = new Dictionary<int, int>();
                    for (int i = 0; i < 60; i++)
                    {
                        _calendarMinuteItems.Add(i, i);
                    }
                }               
                return _calendarMinuteItems;
            } 
            set{
                _calendarMinuteItems = value;
                RaisePropertyChanged(() => CalendarMinuteItems);
            }
        }
        public RelayCommand ShowCalendarCommand
        {
            get
            {
                if (_showCalendarCommand == null)
                {
                    _showCalendarCommand = new RelayCommand(() =>
                    {
                        IsShowCalendar = true;
                    }, false);
                }
                return _showCalendarCommand;
            }
            set
            {
                _showCalendarCommand = value;
            }
        }
        public RelayCommand HideCalendarCommand
        {
            get
            {
                if (_hideCalendarCommand == null)
                {
                    // Closing without confirming rebuilds the grid for CurDate's month, so the
                    // popup reopens on the committed date rather than the last browsed month.
                    _hideCalendarCommand = new RelayCommand(() =>
                    {
                        IsShowCalendar = false;
                        CalendarDateInit(CurDate.Year, CurDate.Month);
                    }, false);
                }
                return _hideCalendarCommand;
            }
            set
            {
                _hideCalendarCommand = value;
            }
        }
        public RelayCommand<int> ChangeYearCommand {
            get
            {
                if (_changeYearCommand == null)
                {
                    _changeYearCommand = new RelayCommand<int>((i) =>
                    {
                        // A parameter of 0 steps back one year. Any other value steps forward. The
                        // month text is left as is because the month number does not change.
                        if(i==0)
                        {
                            CurDateYear -= 1;
                        }
                        else
                        {
                            CurDateYear += 1;
                        }
                        
                        CalendarDateInit(CurDateYear, CurDateMonth);
                    }, false);
                }
                return _changeYearCommand;
            }
            set
            {
                _changeYearCommand = value;
            }
        }
        public RelayCommand<int> ChangeMonthCommand
        {
            get
            {
                if (_changeMonthCommand == null)
                {
                    _changeMonthCommand = new RelayCommand<int>((i) =>
                    {
                        // Same convention as ChangeYearCommand: 0 goes back, anything else goes
                        // forward.
                        if (i == 0)
                        {
                            CurDateMonth -= 1;
                        }
                        else
                        {
                            CurDateMonth += 1;
                        }
                        // Wraps across a year boundary. For example, January with parameter 0
                        // gives month 0, which becomes December of the previous year. December
                        // going forward gives 13, which becomes January of the next year. The
                        // setter raises its change with the interim 0 or 13 before the fix.
                        if(CurDateMonth==0)
                        {
                            CurDateYear -= 1;
                            CurDateMonth = 12;
                        }
                        if(CurDateMonth==13)
                        {
                            CurDateYear += 1;
                            CurDateMonth = 1;
                        }
                        // The text is recomputed here because the setter of CurDateMonth does not
                        // update it.
                        CurDateMonthStr = CDateTime.formatSolarMonth(CurDateMonth);
                        CalendarDateInit(CurDateYear, CurDateMonth);
                    }, false);
                }
                return _changeMonthCommand;
            }
            set
            {
                _changeMonthCommand = value;
            }
        }
        public RelayCommand ConfirmCommand
        {
            get
            {
                if (_confirmCommand == null)
                {
                    _confirmCommand = new RelayCommand(() =>
                    {
                        // Confirm runs first so that handlers of SourceDateChanged read the new
                        // SourceDate and SourceDateStr.
                        Confirm();
                        SourceDateChangeDo();
                    }, false);
                }
                return _confirmCommand;
            }
            set
            {
                _confirmCommand = value;
            }
        }
        /// <summary>
        /// The result combines the selected cell's calendar date with CurDateHour and
        /// CurDateMinute, and the seconds are forced to 0. If no cell is selected, it falls back to
        /// the browsed month's day with today's day number, or its last day in a shorter month.
        /// </summary>
        public void Confirm()
        {
            // A cell is flagged IsSelect only if its date equals CurDate, so after browsing to
            // another month there is usually no match and the fallback below applies.
            var selectedModel = CalendarDateItems.Where(c => c.IsSelect).FirstOrDefault();
            if (selectedModel==null)
            {                
                // The day numbers are compared as strings, since Day holds t.Day.ToString(). For
                // example, if today is the 31st and the browsed month is April, there is no "31"
                // among April's cells, so the last April cell, the 30th, is used.
                selectedModel = CalendarDateItems.Where(c => c.IsSameMonth && c.Day == DateTime.Now.Day.ToString()).FirstOrDefault()
                    ?? CalendarDateItems.Last(c => c.IsSameMonth);
            }
            var selectedDate = selectedModel.DateT;
            selectedDate = new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day, CurDateHour, CurDateMinute, 0);
            // Assigning SourceDate re-parses this string through its setter. That updates CurDate,
            // the hour and minute, and the grid, so the selection moves to the confirmed day.
            SourceDate = selectedDate.ToString("yyyy-MM-dd HH:mm");
            SourceDateStr = SourceDate;
            if (IsShowCLunar)
            {
                // Converts the just-parsed SourceDate back to a DateTime to get the lunar text, so
                // the display uses the minute-precision value.
                SourceDateStr = CDateTime.SolarToChineseLunisolarDate(ExtConvert.ToDate(SourceDate), true);
            }
            IsShowCalendar = false;
        }
        public RelayCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    // Clearing goes through the SourceDate setter, so the browsing state and grid
                    // are rebuilt there before the popup closes and listeners are told.
                    _deleteCommand = new RelayCommand(() =>
                    {
                        SourceDate =string.Empty;
                        SourceDateStr = string.Empty;
                        IsShowCalendar = false;
                        SourceDateChangeDo();                       
                    }, false);
                }
                return _deleteCommand;
            }
            set
            {
                _deleteCommand = value;
            }
        }
        public RelayCommand TodayCommand
        {
            get
            {
                if (_todayCommand == null)
                {
                    _todayCommand = new RelayCommand(() =>
                    {
                        // Jumps the grid to the current month and selects today's cell. The hour
                        // and minute are left unchanged, and SourceDate is not written until
                        // Confirm.
                        CurDate = DateTime.Now;
                        CurDateYear = CurDate.Year;
                        CurDateMonth = CurDate.Month;
                        CurDateMonthStr = CDateTime.formatSolarMonth(CurDateMonth);
                        CalendarDateInit(CurDateYear, CurDateMonth);
                    }, false);
                }
                return _todayCommand;
            }
            set
            {
                _todayCommand = value;
            }
        }
        /// <summary>
        /// Builds a six-week grid. For example, if the 1st falls on a Wednesday, DayOfWeek is 3, so
        /// the grid starts three days earlier on Sunday. Six rows always fit, since a start offset
        /// of at most 6 plus a month of at most 31 days gives 37 cells, within 42.
        /// </summary>
        void CalendarDateInit(int year,int month)
        {            
            var curFirstDay = new DateTime(year, month, 1);
            var firstIndex = (int)curFirstDay.DayOfWeek;//取每月第一天是星期几
            // After this shift, cell i is simply curFirstDay plus i days, so leading cells belong
            // to the previous month and trailing cells to the next.
            curFirstDay = curFirstDay.AddDays(-firstIndex);                        
            // A new collection is assigned rather than clearing the old one, so bindings get one
            // change notification for the collection property and not 42 item additions.
            CalendarDateItems = new ObservableCollection<CalendarDateViewModel>();
            for (int i = 0; i < 6 * 7; i++)
            {
                var t = curFirstDay.AddDays(i);                
                var model = new CalendarDateViewModel()
                {
                    DateT = t,
                    Day=t.Day.ToString(),                    
                    IsShowCLunar=IsShowCLunar,
                    IsToday=t.Date==DateTime.Now.Date,
                    IsSelect = t.Date == CurDate.Date,                    
                    IsSameMonth = t.Year == CurDateYear && t.Month == CurDateMonth
                };
                // The lunar string is computed only when shown, so turning IsShowCLunar on later
                // needs a rebuild, which its setter does.
                if (model.IsShowCLunar)
                {
                    model.CLunarStr = CDateTime.getMonOrDay(model.DateT);
                }              
                CalendarDateItems.Add(model);
            }
        }
        void SourceDateChangeDo()
        {
            // With no subscribers, nothing happens.
            if (SourceDateChanged != null)
            {
                SourceDateChanged();
            }
        }
    }
    /// <summary>
    /// One grid cell. Its flags are copied in when CalendarDateInit creates it and are not updated
    /// afterward. Any change to CurDate, the browsed month or the lunar flag takes effect only
    /// through a rebuild.
    /// </summary>
    public class CalendarDateViewModel : ViewModelBase
    {
        private DateTime _dateT;
        private String _day;
        private bool _isSelect;
        private bool _isToday;
        private bool _isSameMonth;
        private bool _isShowCLunar;
        private String _cLunarStr;

        public DateTime DateT {
            get { return _dateT; }
            set
            {
                _dateT = value;
                RaisePropertyChanged(() => DateT);
            }
        }
        /// <summary>
        /// Holds the day of month as text, and Confirm matches against this text.
        /// </summary>
        public String Day
        {
            get { return _day; }
            set {
                _day = value;
                RaisePropertyChanged(() => Day);
            }
        }        
        public bool IsSelect {
            get { return _isSelect; }
            set {
                _isSelect = value;
                RaisePropertyChanged(() => IsSelect);
            }
        }
        public bool IsToday {
            get { return _isToday; }
            set {
                _isToday = value;
                RaisePropertyChanged(() => IsToday);
            }
        }
        public bool IsSameMonth {
            get { return _isSameMonth; }
            set {
                _isSameMonth = value;
                RaisePropertyChanged(() => IsSameMonth);
            }
        }
        public bool IsShowCLunar {
            get { return _isShowCLunar; }
            set {
                _isShowCLunar = value;
                RaisePropertyChanged(() => IsShowCLunar);
            }
        }
        public String CLunarStr {
            get { return _cLunarStr; }
            set {
                _cLunarStr = value;
                RaisePropertyChanged(() => CLunarStr);
            }
        }
    }
}
