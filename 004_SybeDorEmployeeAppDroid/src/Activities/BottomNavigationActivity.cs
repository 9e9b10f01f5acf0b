/*
 * The main tabs for the selected school. The tabs are built through BottomNavigationService from
 * BottomMenuItem entries whose ids are MenuItems' ids; each tab puts its fragment into the
 * container with the school (SchoolViewModel as JSON) as the selectedSchool argument. The first tab
 * opens at start. Menu is the navigation's menu, which the settings tab relabels. The absence and
 * timetable tabs show as the school's menu settings allow; the absence tab lists the employee's
 * groups and opens the chosen one's pupils.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Google.Android.Material.BottomNavigation;
using SybeDor.Common.Android.Common;
using SybeDor.Common.Android.Services;
using Newtonsoft.Json;
using SybeDor.EmployeeApp.Core.Enums;
using SybeDor.EmployeeApp.Core.Model;
using SybeDor.EmployeeApp.Droid.Fragments;
using SybeDor.EmployeeApp.Droid.Interfaces;
using SybeDor.Translations;

namespace SybeDor.EmployeeApp.Droid.Activities
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class BottomNavigationActivity : BravitixEmployeeBaseActivity, IOnGroupSelectedListener
    {
        BottomNavigationView _navigation;
        Bundle _fragmentArguments;

        public IMenu Menu => _navigation.Menu;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_bottom_navigation);
            _navigation = FindViewById<BottomNavigationView>(Resource.Id.navigation);
            _navigation.NavigationItemSelected += NavigationOnItemSelected;

            _fragmentArguments = new Bundle();
            _fragmentArguments.PutString(IntentName.SelectedSchool, Intent.GetStringExtra(IntentName.SelectedSchool));

            var menuSettings = await ExecuteWithExceptionHandlingAsync(() => MobileUserService.GetEmployeeMenuSettings());
            var menuItems = new List<BottomMenuItem>();
            if (menuSettings?.IsAbsenceAvailable == true)
                menuItems.Add(new BottomMenuItem(AppResources.Common_Absence, MenuItems.AbsenceTabId, Resource.Drawable.ic_tab_absence, Resource.Drawable.ic_tab_absence,
                    () => SetFragment<GroupListFragment>(Resource.Id.container, _fragmentArguments)));
            if (menuSettings?.IsTimeTableAvailable == true)
                menuItems.Add(new BottomMenuItem(AppResources.Common_Timetable, MenuItems.TimeTableTabId, Resource.Drawable.ic_tab_timetable, Resource.Drawable.ic_tab_timetable,
                    () => SetFragment<TimeTableFragment>(Resource.Id.container, _fragmentArguments)));
            menuItems.Add(
                new BottomMenuItem(AppResources.Common_Settings, MenuItems.ProfilleTabId, Resource.Drawable.ic_tab_settings, Resource.Drawable.ic_tab_settings,
                    () => SetFragment<SettingsFragment>(Resource.Id.container, _fragmentArguments)));

            // More than five tabs would put the rest under a "more" tab; the app has fewer.
            var navigationService = BottomNavigationService.Initialize(menuItems, null);
            foreach (var item in navigationService.MainNavigationItems)
                Menu.Add(0, item.ItemId, navigationService.MainNavigationItems.IndexOf(item), item.Title).SetIcon(item.Icon);

            _navigation.SelectedItemId = navigationService.MainNavigationItems.First().ItemId;
        }

        public void OnGroupSelected(GroupSelectionViewModel selectedGroup, int groupsCount)
        {
            var args = new Bundle();
            args.PutString(IntentName.SelectedSchool, _fragmentArguments.GetString(IntentName.SelectedSchool));
            args.PutString(IntentName.SelectedGroup, JsonConvert.SerializeObject(selectedGroup));
            SetFragment<AbsenceGroupFragment>(Resource.Id.container, args, null, false);
        }

        void NavigationOnItemSelected(object sender, BottomNavigationView.NavigationItemSelectedEventArgs e)
        {
            var menuItem = BottomNavigationService.Instance.GetMenuItem(e.Item.ItemId);
            BottomNavigationService.Instance.SelectItem(menuItem.ItemId);
            menuItem.Action?.Invoke();
        }
    }
}
