/*
 * Code-behind for a timeline item control whose LogTimeAxisInfo dependency property supplies the
 * data its own XAML binds to.
 */
using static ALMEVIA.PC.Models.Note;
using ALMEVIA.PC.Utils;
using ALMEVIA.PC.Views;
using System.Windows;
using System.Windows.Controls;

namespace ALMEVIA.PC.Views.Component
{
    /// <summary>
    /// NoteTimeAxisItem.xaml 的交互逻辑
    /// </summary>
    public partial class NoteTimeAxisItem : UserControl
    {
        /// <summary>
        /// The default LogTimeAxisInfo is created once with the metadata and shared by every
        /// instance that has no value set.
        /// </summary>
        public static readonly DependencyProperty LogTimeAxisInfoProperty
            = DependencyProperty.Register("LogTimeAxisInfo", typeof(LogTimeAxisInfo), typeof(NoteTimeAxisItem), new PropertyMetadata(new LogTimeAxisInfo()));
        public NoteTimeAxisItem()
        {
            InitializeComponent();

            // Pointing DataContext at the control lets its XAML bind straight to LogTimeAxisInfo,
            // replacing any DataContext inherited from the parent.
            this.DataContext = this;
        }

        public LogTimeAxisInfo LogTimeAxisInfo
        {
            get { return (LogTimeAxisInfo)GetValue(LogTimeAxisInfoProperty); }
            set { SetValue(LogTimeAxisInfoProperty, value); }
        }
    }
}
