/*
 * Drives the note search panel. Each change to SearchKey starts a background search, and the
 * matching notes are shown as NoteItemViewModel rows. LoadNoteItems clears the list for an empty
 * key; otherwise it calls NoteService.ContentInfoSearch and passes each result to ConvertToVM,
 * which sets the reminder flags, dot colour and reminder text. A result is published only if the
 * key it was searched for still equals SearchKey. The NoteItems setter keeps NoteItemsCount in
 * step with the collection it is given, and the font size follows the system settings through a
 * Messenger registration made in the constructor.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;
using static ALMEVIA.PC.Models.Note;

namespace ALMEVIA.PC.ViewModel.Main
{
    public class NoteSearchPanelViewModel : ViewModelBase
    {
        private int _noteFontSize;


        /// <summary>
        /// The font size is read once now and read again from UserService on each settings message;
        /// the int carried by the message is ignored.
        /// </summary>
        public NoteSearchPanelViewModel()
        {
            NoteFontSize = UserService.SysSetInfoGet().ContentFontSize;
            Messenger.Default.Register<int>(this, VMMessageToken.Settings_NoteFontSizeChange, (i) =>
            {
                NoteFontSize = UserService.SysSetInfoGet().ContentFontSize;
            });
        }

        public int NoteFontSize
        {
            get
            {
                return _noteFontSize;
            }
            set
            {
                _noteFontSize = value;
                RaisePropertyChanged(() => NoteFontSize);
            }
        }



        private ObservableCollection<NoteItemViewModel> _noteItems;

        public ObservableCollection<NoteItemViewModel> NoteItems
        {
            get { return _noteItems; }
            set
            {
                _noteItems = value;
                // The count is taken only at assignment; adding to or removing from the same
                // collection later does not update NoteItemsCount, which is why results are always
                // published by assigning a new collection.
                if (_noteItems == null)
                {
                    NoteItemsCount = 0;
                }
                else
                {
                    NoteItemsCount = _noteItems.Count;
                }

                RaisePropertyChanged(() => NoteItems);
            }
        }

        private int _noteItemsCount;

        public int NoteItemsCount
        {
            get { return _noteItemsCount; }
            set
            {
                _noteItemsCount = value;
                RaisePropertyChanged(() => NoteItemsCount);
            }
        }

        private string _searchKey;

        public string SearchKey
        {
            get { return _searchKey; }
            set
            {
                // Order matters: the key is stored and copied to GlobalInfo before LoadNoteItems
                // runs, so the search and the stale-result check both see the new key; every
                // keystroke starts a new search.
                _searchKey = value;
                GlobalInfo.NoteSearchKey = _searchKey;
                RaisePropertyChanged(() => SearchKey);
                LoadNoteItems();
            }
        }

        private RelayCommand _searchHistoryCommand;
        public RelayCommand SearchHistoryCommand
        {
            get
            {
                if (_searchHistoryCommand == null)
                {
                    _searchHistoryCommand = new RelayCommand(() =>
                    {
                        // The key is appended directly to the prefix, so "milk" is sent as
                        // "NoteSearchPanel_Historymilk" and the receiver must strip the prefix; a
                        // null key adds nothing.
                        Messenger.Default.Send<string>("NoteSearchPanel_History" + SearchKey, VMMessageToken.Main_MainPagePanelChange);
                    });
                }
                return _searchHistoryCommand;
            }
            set { _searchHistoryCommand = value; }
        }

        private void LoadNoteItems()
        {
            // An empty key clears the list at once on the calling thread and starts no search.
            if (SearchKey.IsEmpty())
            {
                NoteItems = new ObservableCollection<NoteItemViewModel>();
                return;
            }

            // The key is copied into a local so that the task searches the text typed at this
            // moment, even if SearchKey changes before the task runs.
            string key = SearchKey;
            Action action = () =>
            {
                var list = new ObservableCollection<NoteItemViewModel>();

                var noteItems = NoteService.ContentInfoSearch(key);

                foreach (var item in noteItems)
                {
                    list.Add(ConvertToVM(item));
                }
                // Example: the user types "a" and then "ab"; if the "a" search finishes last, "a"
                // no longer equals SearchKey "ab" and its list is discarded.
                if (key == SearchKey)
                    NoteItems = list;
            };

            // Several searches can be running at once; only one whose key is still the search
            // text sets NoteItems.
            new Task(action).Start();
        }

        /// <summary>
        /// A note without a RemindSetting keeps the row defaults: every flag false, the default dot
        /// colour and a null RemindStr.
        /// </summary>
        private NoteItemViewModel ConvertToVM(ContentInfo contentInfo)
        {
            var noteItem = new NoteItemViewModel();
            noteItem.ContentInfo = contentInfo;
            noteItem.SearchKey = SearchKey;

            if (contentInfo.RemindSetting != null)
            {
                //  显示时间提醒
                if (contentInfo.RemindSetting.RemindRealDateTime != null)
                {
                    // A note is marked important only when it also has a real reminder time and
                    // RemindRType is 1.
                    if (contentInfo.RemindSetting.RemindRType == 1)
                    {
                        noteItem.IsImportant = true;
                    }

                    noteItem.IsTimeRemind = true;

                    // A reminder time that has already passed turns the dot red.
                    if (contentInfo.RemindSetting.RemindRealDateTime < DateTime.Now)
                    {
                        noteItem.DotColour = GlobalInfo.NoteFontDotRedColor;
                    }
                }

                if (contentInfo.RemindSetting.RemindDelayTime != null)
                {
                    // A delay still in the future resets the dot to the default colour, so a
                    // snoozed reminder overrides the red dot. Example: reminder at 9:00, delayed
                    // to 10:00, now 9:30 gives IsDelayTime true and the default colour.
                    // DelayTimeStr is filled even when the delay has passed.
                    if (contentInfo.RemindSetting.RemindDelayTime > DateTime.Now)
                    {
                        noteItem.IsDelayTime = true;
                        noteItem.DotColour = GlobalInfo.NoteFontDotDefaultColor;
                    }
                    noteItem.DelayTimeStr = contentInfo.RemindSetting.RemindDelayTime.ToString();
                }


                // Any Wi-Fi id in the setting sets the Wi-Fi reminder flag.
                if (!contentInfo.RemindSetting.ConnectWifiIds.IsEmpty())
                {
                    noteItem.IsWifiRemind = true;
                }

                string remindStr = RemindDate.GetRemindStr(contentInfo.RemindSetting);
                noteItem.RemindStr = remindStr;
            }

            return noteItem;
        }

        /// <summary>
        /// One search-result row. ConvertToVM fills its flags once, and its commands read
        /// ContentInfo only when they execute.
        /// </summary>
        public class NoteItemViewModel : ViewModelBase
        {
            private ContentInfo _contentInfo;

            public ContentInfo ContentInfo
            {
                get { return _contentInfo; }
                set
                {
                    _contentInfo = value;
                    RaisePropertyChanged(() => ContentInfo);
                }
            }

            private bool _isTimeRemind;

            public bool IsTimeRemind
            {
                get { return _isTimeRemind; }
                set
                {
                    _isTimeRemind = value;
                    RaisePropertyChanged(() => IsTimeRemind);
                }
            }

            private bool _isWifiRemind;

            public bool IsWifiRemind
            {
                get { return _isWifiRemind; }
                set
                {
                    _isWifiRemind = value;
                    RaisePropertyChanged(() => IsWifiRemind);
                }
            }

            private string _remindStr;

            public string RemindStr
            {
                get { return _remindStr; }
                set
                {
                    _remindStr = value;
                    RaisePropertyChanged(() => RemindStr);
                }
            }


            private bool _isImportant;

            public bool IsImportant
            {
                get { return _isImportant; }
                set
                {
                    _isImportant = value;
                    RaisePropertyChanged(() => IsImportant);
                }
            }


            private bool _isDelayTime;

            public bool IsDelayTime
            {
                get { return _isDelayTime; }
                set
                {
                    _isDelayTime = value;
                    RaisePropertyChanged(() => IsDelayTime);
                }
            }

            private string _delayTimeStr;

            public string DelayTimeStr
            {
                get { return _delayTimeStr; }
                set
                {
                    _delayTimeStr = value;
                    RaisePropertyChanged(() => DelayTimeStr);
                }
            }

            /// <summary>
            /// Starts at the default colour, so only ConvertToVM's overdue check changes it to red.
            /// </summary>
            private string _dotColour = GlobalInfo.NoteFontDotDefaultColor;

            public string DotColour
            {
                get { return _dotColour; }
                set
                {
                    _dotColour = value;
                    RaisePropertyChanged(() => DotColour);
                }
            }

            /// <summary>
            /// Holds the panel's key at the moment this row was built, for the row's bindings.
            /// </summary>
            private string _searchKey;

            public string SearchKey
            {
                get { return _searchKey; }
                set
                {
                    _searchKey = value;
                    RaisePropertyChanged(() => SearchKey);
                }
            }

            private RelayCommand _copyCommand;

            public RelayCommand CopyCommand
            {
                get
                {
                    if (_copyCommand == null)
                    {
                        _copyCommand = new RelayCommand(() =>
                        {
                            Clipboard.SetText(ContentInfo.Content);
                        });
                    }
                    return _copyCommand;
                }
                set { _copyCommand = value; }
            }


            private RelayCommand _goItemCommand;
            public RelayCommand GoItemCommand
            {
                get
                {
                    if (_goItemCommand == null)
                    {
                        _goItemCommand = new RelayCommand(() =>
                        {
                            Messenger.Default.Send<string>(ContentInfo.CId, VMMessageToken.Main_NotePanelGoItem);
                        });
                    }
                    return _goItemCommand;
                }
                set { _goItemCommand = value; }
            }

        }




    }
}
