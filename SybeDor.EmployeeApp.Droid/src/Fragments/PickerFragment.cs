/*
 * Shows a horizontal list of picker items in a RecyclerView built in code, with no layout file.
 * The items and the picker type arrive as JSON strings in the fragment arguments and go to a
 * SelectGroupAdapter together with a listener list. That list is handed over in OnCreateView while
 * still empty; OnActivityCreated, which runs later in the fragment lifecycle, then fills it with
 * the host activity and the parent fragment when they implement IPickerListener.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Newtonsoft.Json;
using System.Collections.Generic;
using SybeDor.Common.Android.Common;
using SybeDor.EmployeeApp.Droid.Adapter;
using SybeDor.EmployeeApp.Droid.Enums;
using SybeDor.EmployeeApp.Droid.Interfaces;
using SybeDor.EmployeeApp.Droid.Models;

namespace SybeDor.EmployeeApp.Droid.Fragments
{
    public class PickerFragment : BravitixMobileBaseFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = new RecyclerView(Activity);

            SetupViews(view);

            return view;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // The two checks are independent, so the list ends up with zero, one or two entries.
            if (Activity is IPickerListener activityListener)
                _listeners.Add(activityListener);

            if (ParentFragment is IPickerListener parentListener)
                _listeners.Add(parentListener);
        }

        readonly List<IPickerListener> _listeners = new List<IPickerListener>();

        private void SetupViews(RecyclerView recyclerView)
        {
            var layoutManager = new LinearLayoutManager(Activity) { Orientation = LinearLayoutManager.Horizontal };
            recyclerView.SetLayoutManager(layoutManager);

            // Both arguments must be set when the fragment is created, because they are read here
            // without a fallback.
            var pickerItems = JsonConvert.DeserializeObject<List<PickerItemViewModel>>(Arguments.GetString(IntentName.SelectGroupItems));

            var pickerType = JsonConvert.DeserializeObject<enumPickerType>(Arguments.GetString(IntentName.PickerType));

            var listAdapter = new SelectGroupAdapter(Id, pickerItems, _listeners, pickerType);

            recyclerView.SetAdapter(listAdapter);
        }
    }
}
