/*
 * Shows one completed log entry and turns user actions on it into clipboard writes or Messenger
 * messages. LogCompletedInfo holds the entry. The copy commands put its Content, or the text
 * selected in a TextBox, on the clipboard. GoItemCommand broadcasts its CId and DeleteCommand
 * broadcasts its TId, so whoever registered for those tokens does the navigation or the delete.
 * Each command is built on its first get and reused after that, and it reads LogCompletedInfo only
 * when it runs, so the entry must be set before any command executes.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using static ALMEVIA.PC.Models.Note;
using ALMEVIA.PC.Utils;
using System.Windows;
using System.Windows.Controls;

namespace ALMEVIA.PC.ViewModel.Main
{
    public class NoteCompletedItemViewMode : ViewModelBase
    {
        private LogCompletedInfo _logCompletedInfo;

        public LogCompletedInfo LogCompletedInfo
        {
            get { return _logCompletedInfo; }
            set
            {
                _logCompletedInfo = value;
                RaisePropertyChanged(() => LogCompletedInfo);
            }
        }

        /// <summary>
        /// Display text supplied by whoever creates the item; this class only stores it and raises
        /// change notification.
        /// </summary>
        private string _completedTime;

        public string CompletedTime
        {
            get { return _completedTime; }
            set
            {
                _completedTime = value;
                RaisePropertyChanged(() => CompletedTime);
            }
        }


        private RelayCommand _copyCommand;

        public RelayCommand CopyCommand
        {
            get
            {
                // Lazy creation: the first get builds the command and every later get returns that
                // same instance.
                if (_copyCommand == null)
                {
                    _copyCommand = new RelayCommand(() =>
                    {
                        Clipboard.SetText(LogCompletedInfo.Content);
                    });
                }
                return _copyCommand;
            }
            // Assigning a command replaces the lazily built one, and later gets return the
            // assigned instance.
            set { _copyCommand = value; }
        }

        private RelayCommand<TextBox> _copyByTextBoxCommand;
        public RelayCommand<TextBox> CopyByTextBoxCommand
        {
            get
            {
                if (_copyByTextBoxCommand == null)
                {
                    _copyByTextBoxCommand = new RelayCommand<TextBox>((textBox) =>
                    {
                        // If the box has no selection, the whole entry is copied; if the user
                        // highlighted "abc", only "abc" is copied.
                        if (textBox.SelectedText.IsEmpty())
                        {
                            Clipboard.SetText(LogCompletedInfo.Content);
                        }
                        else
                        {
                            Clipboard.SetText(textBox.SelectedText);
                        }
                    });
                }
                return _copyByTextBoxCommand;
            }
            set { _copyByTextBoxCommand = value; }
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
                        // This token is also used by the search panel's rows, so one receiver
                        // handles "go to note" from both lists.
                        Messenger.Default.Send<string>(LogCompletedInfo.CId, VMMessageToken.Main_NotePanelGoItem);
                    });
                }
                return _goItemCommand;
            }
            set { _goItemCommand = value; }
        }

        private RelayCommand _deleteCommand;
        public RelayCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new RelayCommand(() =>
                    {
                        // The token is a literal string rather than a VMMessageToken member, so
                        // the receiver must register with exactly this string.
                        Messenger.Default.Send<string>(LogCompletedInfo.TId, "NoteCompleted_DeleteData");
                    });
                }
                return _deleteCommand;
            }
            set { _deleteCommand = value; }
        }

    }
}
