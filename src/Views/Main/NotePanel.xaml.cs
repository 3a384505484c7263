/*
 * Hosts the note list. It listens on the messenger for a note to scroll to and for a flag that
 * blocks wheel scrolling, and it hooks a drag manager to the list. A drop reorders the list at
 * once and saves the new order through NoteService on a background task. Back on the UI thread, it
 * ends the loading message and, if the save worked, asks the panel to reload.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight.Messaging;
using ALMEVIA.PC.ViewModel.Main;
using ALMEVIA.PC.Utils;
using static ALMEVIA.PC.ViewModel.Main.NotePanelViewModel;
using System.Threading.Tasks;
using ALMEVIA.PC.Services;
using GalaSoft.MvvmLight.Threading;
using System.Windows.Controls.Primitives;

namespace ALMEVIA.PC.Views.Main
{
    /// <summary>
    /// NotePanel.xaml 的交互逻辑
    /// </summary>
    public partial class NotePanel : Page
    {
        /// <summary> 是否允许便签内容区滚动 </summary>
        private bool CanContentScroll = true;


        public NotePanel()
        {
            InitializeComponent();

            // Both registrations use this page as recipient; the second one feeds
            // CanContentScroll, which the wheel handler reads.
            Messenger.Default.Register<NoteItemViewModel>(this, "Content_GoToItem", Content_GoToItem);
            Messenger.Default.Register<bool>(this, "NotePane_CanContentScroll", (b) =>
            {
                CanContentScroll = b;
            });

            #region 拖动

            // set up the ListBoxDragDropManager
            ListBoxDragDropManager<NoteItemViewModel> dragMgr =
                new ListBoxDragDropManager<NoteItemViewModel>(ListBox_NoteItems);
            dragMgr.ShowDragAdorner = true;
            dragMgr.DragAdornerOpacity = 1;

            // The manager's own drop behaviour is replaced so that the new order can also be
            // saved.
            dragMgr.ProcessDrop += dragManager_ProcessDrop;

            #endregion
        }

        #region 拖动 

        /// <summary>
        /// This event handler lets us customize the
        /// ListBoxDragDropManager's default drop behavior,
        /// which is to call ObservableCollection.Move.
        /// </summary>
        void dragManager_ProcessDrop(object sender, ProcessDropEventArgs<NoteItemViewModel> e)
        {
            NoteItemViewModel sourceItem = e.OldIndex > -1 ? e.ItemsSource[e.OldIndex] : e.DataItem;

            if (sourceItem == null) return;

            ///移动
            if (e.OldIndex > -1)
            {
                e.ItemsSource.Move(e.OldIndex, e.NewIndex);
            }
            else
            {
                //远程文件夹
                e.ItemsSource.Insert(e.NewIndex, sourceItem);
            }

            ///新位置的后一个对象
            string newNextId = "-1";
            // The service gets the id of the note that now follows the dropped one, or "-1" when
            // none follows. With five notes, a drop at index 4 fails 4 < 4 and sends "-1"; a drop
            // at index 2 sends the CId of the note at index 3.
            if (e.NewIndex < e.ItemsSource.Count - 1)
            {
                newNextId = e.ItemsSource[e.NewIndex + 1].ContentInfo.CId;
            }

            //loading
            Messenger.Default.Send(String.Empty, VMMessageToken.Main_LoadingBegin);

            // The service call runs off the UI thread, and all UI and messenger work is sent back
            // through DispatcherHelper.
            Task tk = new Task(() =>
            {
                var ret = NoteService.ContentInfoUpdateSort(sourceItem.ContentInfo.CId, newNextId, true);

                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    // The loading message always ends, but the reload for the note's class is sent
                    // only on success.
                    if (ret.IsSuccess)
                    {
                        //发送消息重新加载便签信息
                        Messenger.Default.Send(sourceItem.ContentInfo.ClassId, VMMessageToken.Main_NotePanelReload);
                    }

                    Messenger.Default.Send(String.Empty, VMMessageToken.Main_LoadingEnd);
                });
            });

            tk.Start();
        }

        #endregion

        /// <summary>
        /// 滚动到指定项
        /// </summary>
        /// <param name="item"></param>
        private void Content_GoToItem(NoteItemViewModel item)
        {
            ListBox_NoteItems.SelectedItem = item;
            ListBox_NoteItems.ScrollIntoView(item);
        }

        /// <summary>
        /// 递归查找子元素
        /// </summary>
        /// <typeparam name="T">子元素特性</typeparam>
        /// <param name="obj">长辈对象</param>
        /// <param name="typename">子元素类型</param>
        /// <returns>返回模板是T类型的，并且是typename识别的 子元素</returns>
        public List<T> GetChildObjects<T>(DependencyObject obj, Type typename) where T : FrameworkElement
        {
            // Walks depth-first over the whole visual subtree. An element is kept only when its
            // runtime type equals typename exactly, yet every child is searched, whether it
            // matched or not.
            DependencyObject child = null;
            List<T> childList = new List<T>();

            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);

                if (child is T && (((T)child).GetType() == typename))
                {
                    childList.Add((T)child);
                }
                childList.AddRange(GetChildObjects<T>(child, typename));
            }
            return childList;
        }

        private void ListBox_NoteItems_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // While the flag is false, the preview wheel event is marked handled, so the list does
            // not scroll.
            if (!this.CanContentScroll && !e.Handled)
            {
                e.Handled = true;

                return;
            }
        }
    }
}
