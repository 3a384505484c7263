/*
 * Reorders a ListBox by dragging. A press records a start point only when it lands on an item.
 * Moving past the system drag distance starts a Move drag carrying the data item. The drop works
 * out the item's old and new indexes in the bound ObservableCollection.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ALMEVIA.PC.Views.Main
{
    /// <summary>
    /// 拖放的参数：数据源、拖动项、原位置（不在本列表时为-1）和新位置
    /// </summary>
    public class ProcessDropEventArgs<T> : EventArgs where T : class
    {
        public ObservableCollection<T> ItemsSource { get; private set; }
        public T DataItem { get; private set; }
        public int OldIndex { get; private set; }
        public int NewIndex { get; private set; }

        public ProcessDropEventArgs(ObservableCollection<T> itemsSource, T dataItem, int oldIndex, int newIndex)
        {
            ItemsSource = itemsSource;
            DataItem = dataItem;
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }
    }

    /// <summary>
    /// ListBox拖动排序：拖动一项放到另一项上，有ProcessDrop时交给它处理，否则调用ObservableCollection.Move
    /// </summary>
    public class ListBoxDragDropManager<T> where T : class
    {
        private readonly ListBox listBox;
        private Point? dragStart;

        public bool ShowDragAdorner { get; set; }
        public double DragAdornerOpacity { get; set; }

        public event EventHandler<ProcessDropEventArgs<T>> ProcessDrop;

        public ListBoxDragDropManager(ListBox listBox)
        {
            this.listBox = listBox;
            listBox.AllowDrop = true;
            // Pressing anywhere except on an item clears the start point, so scroll bars and blank
            // space never begin a drag.
            listBox.PreviewMouseLeftButtonDown += (s, e) => dragStart = ItemAt(e.OriginalSource) == null ? (Point?)null : e.GetPosition(listBox);
            listBox.PreviewMouseMove += ListBox_PreviewMouseMove;
            listBox.Drop += ListBox_Drop;
        }

        private void ListBox_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (dragStart == null || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            var offset = e.GetPosition(listBox) - dragStart.Value;
            // The drag starts as soon as either axis passes its system minimum distance.
            if (Math.Abs(offset.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(offset.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }
            var item = ItemAt(e.OriginalSource);
            // Cleared before DoDragDrop, which blocks until the drop, so each press starts at most
            // one drag.
            dragStart = null;
            if (item != null)
            {
                DragDrop.DoDragDrop(listBox, item, DragDropEffects.Move);
            }
        }

        private void ListBox_Drop(object sender, DragEventArgs e)
        {
            var items = listBox.ItemsSource as ObservableCollection<T>;
            var item = e.Data.GetData(typeof(T)) as T;
            if (items == null || item == null)
            {
                return;
            }
            var target = ItemAt(e.OriginalSource);
            // A drop on no item aims at the last index; an empty collection gives -1 and the drop
            // is ignored.
            int newIndex = target == null ? items.Count - 1 : items.IndexOf(target);
            // This is -1 when the dragged item is not in this list, and then only a ProcessDrop
            // handler can act on it.
            int oldIndex = items.IndexOf(item);
            if (newIndex < 0 || newIndex == oldIndex)
            {
                return;
            }
            if (ProcessDrop != null)
            {
                // The handler takes the whole decision, and the collection is left as it is here.
                ProcessDrop(this, new ProcessDropEventArgs<T>(items, item, oldIndex, newIndex));
            }
            else if (oldIndex > -1)
            {
                // With A, B, C, D, dragging A onto C gives old 0 and new 2, so the list becomes B,
                // C, A, D.
                items.Move(oldIndex, newIndex);
            }
        }

        private T ItemAt(object source)
        {
            var element = source as DependencyObject;
            while (element != null && !(element is ListBoxItem))
            {
                // Content elements such as a Run are not Visuals, so their logical parent is
                // followed instead.
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            // With no ListBoxItem above the source, or an item that is not a T, this gives null.
            return element == null ? null : listBox.ItemContainerGenerator.ItemFromContainer(element) as T;
        }
    }
}
