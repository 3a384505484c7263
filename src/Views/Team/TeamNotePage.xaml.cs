/*
 * Minutes chat page for one team, with a TeamNotePageViewModel supplying the list. A
 * "TeamNote_GoToItem" message selects an entry in the list box and scrolls it into view. On
 * unload, both the page's and the view model's Messenger registrations are dropped.
 */
using static ALMEVIA.PC.APIServices.ApiModel.Team;
using ALMEVIA.PC.ViewModel.Team;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ALMEVIA.PC.Views.Team
{
    /// <summary>
    /// 纪要聊天，交流页面
    /// </summary>
    public partial class TeamNotePage : Page
    {
        private int _teamId;
        public TeamNotePage(int teamId)
        {
            InitializeComponent();
            _teamId = teamId;
            
            TeamNotePageViewModel viewModel = new TeamNotePageViewModel(teamId);
            this.DataContext = viewModel;

            //接受转到消息
            Messenger.Default.Register<TeamNotePageViewModel.TeamNoteItemViewModel>(this, "TeamNote_GoToItem", TeamNote_GoToItem);
            this.Unloaded += (s, e) =>
            {
                Messenger.Default.Unregister(this);
                Messenger.Default.Unregister(viewModel);
            };
        }
        /// <summary>
        /// The token carries no team id, so every loaded TeamNotePage receives each message.
        /// Selecting before scrolling leaves the chosen entry highlighted when it comes into view.
        /// </summary>
        private void TeamNote_GoToItem(TeamNotePageViewModel.TeamNoteItemViewModel item)
        {
            ListBox_TeamNotePag.SelectedItem = item;
            ListBox_TeamNotePag.ScrollIntoView(item);
        }

        /// <summary>
        /// 递归循环获取子对象
        /// </summary>
        public List<T> GetChildObjects<T>(DependencyObject obj, Type typename) where T : FrameworkElement
        {
            DependencyObject child = null;
            List<T> childList = new List<T>();
            // Walks the visual tree depth first and returns every descendant whose runtime type
            // equals typename exactly. T only narrows the cast, elements below a match are still
            // searched, and a leaf gives an empty list.
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                if (child is T)
                {
                    T childItem = (T)child;
                    if (childItem.GetType() == typename)
                    {
                        childList.Add((T)child);
                    }
                }
                childList.AddRange(GetChildObjects<T>(child, typename));
            }
            return childList;
        }
    }
}
