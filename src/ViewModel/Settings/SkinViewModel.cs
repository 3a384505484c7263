/*
 * Backs a skin settings panel offering a fixed palette of fourteen colors and an opacity held as a
 * whole-number percent. The constructor loads the saved color from the system settings and the
 * fractional opacity from the local config. It marks the matching palette entry as selected, or
 * the first entry if there is no match. The per-swatch command and the opacity command only
 * broadcast preview values through the MVVM Light messenger. Nothing is stored until SaveCommand
 * writes the opacity locally, submits the chosen color on a background task, and returns to the UI
 * thread to close the window or show the error.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using ALMEVIA.PC.Models;
using static ALMEVIA.PC.Models.User;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ALMEVIA.PC.ViewModel.Settings
{
    public class SkinViewModel : ViewModelBase
    {
        /// <summary>
        /// Filled in InitData; only its NewSkinColor is read here, to decide which swatch starts
        /// selected.
        /// </summary>
        private SysSetInfo _sysSetInfo;

        public SysSetInfo SysSetInfo
        {
            get { return _sysSetInfo; }
            set { _sysSetInfo = value; RaisePropertyChanged(() => SysSetInfo); }
        }

        /// <summary>
        /// Percent value for the UI; each outgoing use divides by 100d, so 85 is stored and
        /// previewed as 0.85.
        /// </summary>
        private int _skinOpacity;

        public int SkinOpacity
        {
            get { return _skinOpacity; }
            set { _skinOpacity = value; RaisePropertyChanged(() => SkinOpacity); }
        }

        private ObservableCollection<SkinItemViewModel> _skinItems;

        public ObservableCollection<SkinItemViewModel> SkinItems
        {
            get { return _skinItems; }
            set { _skinItems = value; RaisePropertyChanged(() => SkinItems); }
        }

        /// <summary>
        /// Starts true; SaveCommand clears it for the duration of a save and sets it again in the
        /// UI-thread callback, whether the save succeeded or not.
        /// </summary>
        private bool _saveBtnIsEnabled = true;

        public bool SaveBtnIsEnabled
        {
            get { return _saveBtnIsEnabled; }
            set { _saveBtnIsEnabled = value; RaisePropertyChanged(() => SaveBtnIsEnabled); }
        }

        public SkinViewModel()
        {
            // Loading is synchronous, so both UserService reads happen on whichever thread
            // constructs the view model.
            InitData();
        }



        private RelayCommand _saveCommand;
        /// <summary>
        /// 保存皮肤
        /// </summary>
        public RelayCommand SaveCommand
        {
            get
            {
                return _saveCommand
                    ?? (_saveCommand = new RelayCommand(() =>
                    {
                        SaveBtnIsEnabled = false;

                        //透明度
                        UserLocalConfigInfo userLocalInfo = UserService.UserLocalConfigInfoGet();
                        // The 100d divisor makes this a floating division: integer 85 / 100 would
                        // give 0, while 85 / 100d gives 0.85.
                        userLocalInfo.SkinOpacity = SkinOpacity / 100d;
                        // Opacity is saved before the color request starts, so it stays saved even
                        // if the color change below fails.
                        UserService.UserLocalConfigInfoSave(userLocalInfo);

                        //皮肤颜色
                        SkinItemViewModel skinItemViewModel = SkinItems.Where(c => c.IsSelect == true).FirstOrDefault();
                        // With no swatch marked, the first palette entry is saved instead.
                        if (skinItemViewModel == null)
                        {
                            skinItemViewModel = SkinItems.FirstOrDefault();
                        }

                        string newSkinColor = skinItemViewModel.SkinColor;

                        // The color change runs off the UI thread, and its result is handled
                        // through CheckBeginInvokeOnUI, so the messages and SaveBtnIsEnabled are
                        // touched on the dispatcher.
                        new System.Threading.Tasks.Task(() =>
                        {
                            ServiceResult result = UserService.SysSetInfoNewSkinColorModify(newSkinColor, true);
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                if (result.IsSuccess)
                                {
                                    // Closing is requested by message rather than directly; the
                                    // recipient registered for this token does the closing.
                                    Messenger.Default.Send("", "Skin_SkinWindowClose");
                                }
                                else
                                {
                                    // On failure the window stays open and shows the service's
                                    // message.
                                    MessageBoxInfo.ShowDialog(result.Msg, "提示");
                                }

                                SaveBtnIsEnabled = true;
                            });
                        }).Start();
                    }, false));
            }

            set
            {
                _saveCommand = value;
            }
        }


        private RelayCommand _skinOpacityChangeCommand;
        /// <summary>
        /// 修改皮肤透明度
        /// </summary>
        public RelayCommand SkinOpacityChangeCommand
        {
            get
            {
                return _skinOpacityChangeCommand
                    ?? (_skinOpacityChangeCommand = new RelayCommand(() =>
                    {
                        // Preview only, for example a slider value of 60 sends 0.6; nothing is
                        // persisted until SaveCommand runs.
                        double newOpacity = SkinOpacity / 100d;
                        Messenger.Default.Send(newOpacity, VMMessageToken.Skin_SkinOpacityChange);
                    }, false));
            }

            set
            {
                _skinOpacityChangeCommand = value;
            }
        }

        private void InitData()
        {
            SkinItems = new ObservableCollection<SkinItemViewModel>();
            SkinItems.Add(new SkinItemViewModel() { SkinColor = "#010101" });
            SkinItems.Add(new SkinItemViewModel() { SkinColor = "#909090" });
            SkinItems.Add(new SkinItemViewModel() { SkinColor = "#ec6401" });
            SkinItems.Add(new SkinItemViewModel() { SkinColor = "#d8a508" });
            SkinItems.Add(new SkinItemViewModel() { SkinColor = "#ff9966" });
            SkinItems.Add(new SkinItemViewModel() { SkinColor = "#90c420" });
            SkinItems.Add(new SkinItemViewModel() { SkinColor = "#22ae36" });
            SkinItems.Add(new SkinItemViewModel() { SkinColor = "#f154a6" });
            SkinItems.Add(new SkinItemViewModel() { SkinColor = "#1fbddf" });
            SkinItems.Add(new SkinItemViewModel() { SkinColor = "#8da5e8" });
            SkinItems.Add(new SkinItemViewModel() { SkinColor = "#18549f" });
            SkinItems.Add(new SkinItemViewModel() { SkinColor = "#e11a25" });
            SkinItems.Add(new SkinItemViewModel() { SkinColor = "#7f013f" });
            SkinItems.Add(new SkinItemViewModel() { SkinColor = "#8758a0" });

            //皮肤颜色
            SysSetInfo = UserService.SysSetInfoGet();

            string newSkinColor = SysSetInfo.NewSkinColor;

            // An empty saved color falls back to the first palette entry.
            if (ExtConvert.IsEmpty(newSkinColor))
            {
                newSkinColor = SkinItems.FirstOrDefault().SkinColor;
            }

            // Both sides are lowercased, so a stored "#EC6401" still matches the palette's
            // "#ec6401"; a color not in the palette selects the first entry.
            if (SkinItems.Where(c => c.SkinColor.ToLower() == newSkinColor.ToLower()).FirstOrDefault() != null)
            {
                SkinItems.Where(c => c.SkinColor.ToLower() == newSkinColor.ToLower()).FirstOrDefault().IsSelect = true;
            }
            else
            {
                SkinItems.FirstOrDefault().IsSelect = true;
            }

            //透明度
            var userLocalInfo = UserService.UserLocalConfigInfoGet();

            // Fraction back to percent, e.g. 0.85 becomes 85, rounded so that 0.29 stays 29.
            SkinOpacity = (int)System.Math.Round(userLocalInfo.SkinOpacity * 100);

        }


    }

    /// <summary>
    /// One palette swatch; SkinViewModel sets IsSelect when loading and reads it on save to decide
    /// which SkinColor is submitted.
    /// </summary>
    public class SkinItemViewModel : ViewModelBase
    {
        private string _skinColor;

        public string SkinColor
        {
            get { return _skinColor; }
            set { _skinColor = value; RaisePropertyChanged(() => SkinColor); }
        }

        private bool _isSelect;

        public bool IsSelect
        {
            get { return _isSelect; }
            set { _isSelect = value; RaisePropertyChanged(() => IsSelect); }
        }


        private RelayCommand _skinColorChangeCommand;
        /// <summary>
        /// 切换预览皮肤色
        /// </summary>
        public RelayCommand SkinColorChangeCommand
        {
            get
            {
                return _skinColorChangeCommand
                    ?? (_skinColorChangeCommand = new RelayCommand(() =>
                    {
                        // Broadcasts this swatch's color for preview and does not change IsSelect.
                        Messenger.Default.Send(SkinColor, VMMessageToken.Skin_SkinColorChange);
                    }, false));
            }

            set
            {
                _skinColorChangeCommand = value;
            }
        }
    }
}
