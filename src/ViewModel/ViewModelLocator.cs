/*
 * Wires the view models into MvvmLight's SimpleIoc container and exposes each as a property for
 * XAML bindings. The constructor first makes SimpleIoc the provider behind ServiceLocator.Current,
 * then registers each view model type. The properties resolve through that locator, so they only
 * work once the constructor has run. Without a key, SimpleIoc builds a type on its first
 * resolution and returns that same instance afterwards, so every binding to a property shares one
 * view model.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;
using ALMEVIA.PC.ViewModel.Login;
using ALMEVIA.PC.ViewModel.Main;
using ALMEVIA.PC.ViewModel.Settings;
using ALMEVIA.PC.ViewModel.Team;

namespace ALMEVIA.PC.ViewModel
{
    public class ViewModelLocator
    {
        public ViewModelLocator()
        {
            // Must come before any registration or property access, since every property resolves
            // through ServiceLocator.Current.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<MainPageViewModel>();
            SimpleIoc.Default.Register<LoginViewModel>();
            SimpleIoc.Default.Register<SettingsViewModel>();
            SimpleIoc.Default.Register<SkinViewModel>();
            SimpleIoc.Default.Register<ClassControlViewModel>();
            SimpleIoc.Default.Register<NotePanelViewModel>();
            SimpleIoc.Default.Register<NoteTimeLogPageViewModel>();
            SimpleIoc.Default.Register<NoteTimeAxisPanelViewMode>();
            SimpleIoc.Default.Register<NoteCompletedPanelViewModel>();
            SimpleIoc.Default.Register<NoteTimePanelViewModel>();
            SimpleIoc.Default.Register<NoteSearchPanelViewModel>();

            SimpleIoc.Default.Register<MyTeamsViewModel>();
            SimpleIoc.Default.Register<TeamNotePageViewModel>();
            // Registering does not construct the view model; its constructor, and so its messenger
            // subscription, runs on the first read of the TeamSingleLogViewModel property.
            SimpleIoc.Default.Register<TeamSingleLogViewModel>();
        }

        /// <summary>
        /// Each read resolves again, but SimpleIoc returns its cached instance, so repeated reads
        /// see the same state.
        /// </summary>
        public MainViewModel MainViewModel => ServiceLocator.Current.GetInstance<MainViewModel>();

        public MainPageViewModel MainPageViewModel => ServiceLocator.Current.GetInstance<MainPageViewModel>();

        public LoginViewModel LoginViewModel => ServiceLocator.Current.GetInstance<LoginViewModel>();

        public SettingsViewModel SettingsViewModel => ServiceLocator.Current.GetInstance<SettingsViewModel>();
        public SkinViewModel SkinViewModel => ServiceLocator.Current.GetInstance<SkinViewModel>();

        public ClassControlViewModel ClassControlViewModel => ServiceLocator.Current.GetInstance<ClassControlViewModel>();

        public NotePanelViewModel NotePanelViewModel => ServiceLocator.Current.GetInstance<NotePanelViewModel>();
        public NoteTimeLogPageViewModel NoteTimeLogPageViewModel => ServiceLocator.Current.GetInstance<NoteTimeLogPageViewModel>();
        public NoteTimeAxisPanelViewMode NoteTimeAxisPanelViewMode => ServiceLocator.Current.GetInstance<NoteTimeAxisPanelViewMode>();
        public NoteCompletedPanelViewModel NoteCompletedPanelViewModel => ServiceLocator.Current.GetInstance<NoteCompletedPanelViewModel>(); 

        public NoteTimePanelViewModel NoteTimePanelViewModel => ServiceLocator.Current.GetInstance<NoteTimePanelViewModel>();
        public NoteSearchPanelViewModel NoteSearchPanelViewModel => ServiceLocator.Current.GetInstance<NoteSearchPanelViewModel>();


        public MyTeamsViewModel MyTeamsViewModel => ServiceLocator.Current.GetInstance<MyTeamsViewModel>();
        public TeamSingleLogViewModel TeamSingleLogViewModel => ServiceLocator.Current.GetInstance<TeamSingleLogViewModel>();

        public static void Cleanup()
        {
        }
    }
}
