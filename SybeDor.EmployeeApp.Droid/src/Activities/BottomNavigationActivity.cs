/*
 * The main tabs for the selected school. The tabs are built through BottomNavigationService from
 * BottomMenuItem entries whose ids are MenuItems' ids; each tab puts its fragment into the
 * container with the school (SchoolViewModel as JSON) as the selectedSchool argument. The first tab
 * opens at start. Menu is the navigation's menu, which the settings tab relabels. The absence and
 * timetable tabs show as the school's menu settings allow; the absence tab lists the employee's
 * groups and opens the chosen one's pupils. A tab with a BadgeAction shows its count as a badge,
 * counted again on every resume: the messages tab shows the school's unread messages,
 * notifications and group messages, as the school list adds them up.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Google.Android.Material.BottomNavigation;
using SybeDor.Common.Android.Common;
using SybeDor.Common.Android.Services;
using Newtonsoft.Json;
using SybeDor.Core.Data.AppData;
using SybeDor.EmployeeApp.Core.Enums;
using SybeDor.EmployeeApp.Core.Interfaces;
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

        public ISchoolService SchoolService { get; set; }

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_bottom_navigation);
            _navigation = FindViewById<BottomNavigationView>(Resource.Id.navigation);
            _navigation.NavigationItemSelected += NavigationOnItemSelected;

            _fragmentArguments = new Bundle();
            _fragmentArguments.PutString(IntentName.SelectedSchool, Intent.GetStringExtra(IntentName.SelectedSchool));

            var menuSettings = await ExecuteWithExceptionHandlingAsync(() => MobileUserService.GetEmployeeMenuSettings());
            var menuItems = new List<BottomMenuItem>
            {
                new BottomMenuItem(AppResources.Common_Messages, MenuItems.MessageTabId, Resource.Drawable.ic_tab_messages, Resource.Drawable.ic_tab_messages,
                    () => SetFragment<MessagesFragment>(Resource.Id.container, _fragmentArguments), GetUnreadMessagesCount)
            };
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

            await UpdateBadges();
        }

        protected override async void OnResume()
        {
            base.OnResume();

            // The first resume comes while OnCreate still waits for the menu settings; OnCreate
            // shows the badges once the tabs are there.
            if (Menu.Size() > 0)
                await UpdateBadges();
        }

        async Task UpdateBadges()
        {
            foreach (var item in BottomNavigationService.Instance.MainNavigationItems.Where(x => x.BadgeAction != null))
            {
                item.BadgeNumber = await item.BadgeAction();
                var badge = _navigation.GetOrCreateBadge(item.ItemId);
                badge.Number = item.BadgeNumber;
                badge.Visible = item.BadgeNumber > 0;
                badge.HorizontalOffset = AndroidGlobals.BadgeHorizontalOffset;
                badge.VerticalOffset = AndroidGlobals.BadgeVerticalOffset;
            }
        }

        async Task<int> GetUnreadMessagesCount()
        {
            var schools = await ExecuteWithExceptionHandlingAsync(() => SchoolService.GetSchools());
            var school = schools?.FirstOrDefault(x => x.Id.ToString() == StorageService.GetStorageValue(Globals.SelectedSchoolId));
            return school == null ? 0 : school.UnreadMessagesCount + school.UnreadNotificationsCount + school.UnreadGroupMessagesCount;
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
