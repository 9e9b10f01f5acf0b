/*
 * Holds one bottom navigation entry: title, id, two icon values, a tap action and an optional
 * asynchronous badge count source. It also carries the selection and badge state that
 * BottomNavigationService and the views update.
 */
using System;
using System.Threading.Tasks;

namespace SybeDor.Common.Android.Common
{
    public class BottomMenuItem
    {
        public string Title { get; set; }
        public int ItemId { get; set; }
        public int Icon { get; set; }
        public int IconSelected { get; set; }
        public Action? Action { get; set; }
        public Func<Task<int>>? BadgeAction { get; set; }
        public bool IsSelected { get; set; }

        /// <summary>
        /// Set separately from BadgeAction; the constructor leaves this at 0 and IsSelected at
        /// false.
        /// </summary>
        public int BadgeNumber { get; set; }

        public BottomMenuItem(string title, int itemId, int icon, int iconSelected, Action? action, Func<Task<int>>? badgeAction = null)
        {
            Title = title;
            ItemId = itemId;
            Icon = icon;
            IconSelected = iconSelected;
            Action = action;
            BadgeAction = badgeAction;
        }
    }
}
