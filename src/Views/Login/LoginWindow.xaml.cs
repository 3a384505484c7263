/*
 * Code-behind for the login window, needed because PasswordBox.Password cannot be bound. It copies
 * the password between the box and LoginViewModel in both directions. On the login-success message
 * it opens the main window in place of this one.
 */
using ALMEVIA.PC.Utils;
using ALMEVIA.PC.ViewModel.Login;
using ALMEVIA.PC.Views.Main;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using System.Windows.Controls;

namespace ALMEVIA.PC.Views.Login
{
    /// <summary>
    /// Start-up window: signs in through LoginViewModel and opens the main window on success.
    /// </summary>
    public partial class LoginWindow : Window
    {
        public LoginWindow()
        {
            InitializeComponent();
            LoginViewModel vm = (LoginViewModel)DataContext;
            PwdBox.Password = vm.PassWord ?? "";
            // Unregistering first keeps the handler from running a second time; the main window is
            // shown before Close, so a window stays open throughout.
            Messenger.Default.Register<string>(this, VMMessageToken.Login_LoginSuccess, msg =>
            {
                Messenger.Default.Unregister(this);
                GlobalInfo.MainWindow = new MainWindow();
                GlobalInfo.MainWindow.Show();
                Close();
            });
        }

        private void PwdBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            LoginViewModel vm = (LoginViewModel)DataContext;
            // Setting PwdBox.Password from code raises this handler too, and the comparison skips
            // writing back a value the model already holds.
            if (vm.PassWord != PwdBox.Password)
                vm.PassWord = PwdBox.Password;
        }

        private void Account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a LoginInfoViewModel being selected has any effect; deselection alone does
            // nothing.
            if (e.AddedItems.Count > 0 && e.AddedItems[0] is LoginViewModel.LoginInfoViewModel item)
            {
                LoginViewModel vm = (LoginViewModel)DataContext;
                vm.LastLoginInfo = item.LoginInfo;
                vm.LoginInfoChangeCommand.Execute(null);
                // Reloads the box from whatever PassWord holds after the command, with null shown
                // as empty.
                PwdBox.Password = vm.PassWord ?? "";
            }
        }

        private void ProxyType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((LoginViewModel)DataContext).ProxyTypeChangeCommand.Execute(null);
        }
    }
}
