/*
 * Splits menu items into a bottom bar of at most five entries and an overflow list, and tracks the
 * selected item. Initialize builds a new shared instance, replacing any earlier one; Instance is
 * null until then. With more than five items, the bar holds the first four plus the given more
 * item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SybeDor.Common.Android.Common;

namespace SybeDor.Common.Android.Services
{
    public class BottomNavigationService
    {
        private const int MaxNumberOfItemsOnMain = 5;

        public static BottomNavigationService Instance { get; private set; }

        public List<BottomMenuItem> MainNavigationItems { get; private set; }
        public List<BottomMenuItem> MoreNavigationItems { get; private set; }

        private BottomNavigationService(List<BottomMenuItem> menuItems, BottomMenuItem moreMenuItem)
        {
            SetupMainNavigationItems(menuItems, moreMenuItem);
            SetupMoreNavigationItems(menuItems);
        }

        public static BottomNavigationService Initialize(List<BottomMenuItem> menuItems, BottomMenuItem moreMenuItem)
        {
            Instance = new BottomNavigationService(menuItems, moreMenuItem);

            return Instance;
        }

        public BottomMenuItem? GetMenuItem(int id)
        {
            // The bar is searched first, so the more item's id resolves there.
            return MainNavigationItems.FirstOrDefault(x => x.ItemId == id) ?? MoreNavigationItems.FirstOrDefault(x => x.ItemId == id);
        }

        public void SelectItem(int id)
        {
            MainNavigationItems.ForEach(x => x.IsSelected = false);
            MoreNavigationItems.ForEach(x => x.IsSelected = false);
            // The id must exist in a list, or GetMenuItem returns null and this throws; clearing
            // first leaves exactly one item selected.
            GetMenuItem(id)!.IsSelected = true;
        }

        private void SetupMainNavigationItems(List<BottomMenuItem> menuItems, BottomMenuItem moreMenuItem)
        {
            MainNavigationItems = new List<BottomMenuItem>();

            if (menuItems == null || !menuItems.Any())
                return;

            if (menuItems.Count <= MaxNumberOfItemsOnMain)
            {
                MainNavigationItems.AddRange(menuItems);
                return;
            }

            // For 7 items, items 0 to 3 plus moreMenuItem fill the bar and Skip(4) puts items 4 to
            // 6 in overflow; with exactly 5, moreMenuItem is unused.
            MainNavigationItems.AddRange(menuItems.Take(MaxNumberOfItemsOnMain - 1));
            MainNavigationItems.Add(moreMenuItem);
        }

        private void SetupMoreNavigationItems(List<BottomMenuItem> menuItems)
        {
            MoreNavigationItems = new List<BottomMenuItem>();

            if (menuItems == null || menuItems.Count <= MaxNumberOfItemsOnMain)
                return;

            MoreNavigationItems.AddRange(menuItems.Skip(MaxNumberOfItemsOnMain - 1));
        }
    }
}
