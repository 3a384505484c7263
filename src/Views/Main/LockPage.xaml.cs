/*
 * Gives the lock page its own view model and sends every password the user types to it.
 */
using GalaSoft.MvvmLight.Messaging;
using ALMEVIA.PC.ViewModel.Main;

namespace ALMEVIA.PC.Views.Main
{
    /// <summary>
    ///LockPage.xaml 的交互逻辑
    /// </summary>
    public partial class LockPage
    {
        public LockPage()
        {
            InitializeComponent();
            var vm = new LockPageViewModel();
            this.DataContext = vm;
            // PasswordBox.Password cannot be data-bound, so each change is copied by hand.
            passWoerd.PasswordChanged += (s, e) => vm.PassWord = passWoerd.Password;
            this.Unloaded += (s, e) =>
            {
                Messenger.Default.Unregister(vm);
            };
        }
    }
}
