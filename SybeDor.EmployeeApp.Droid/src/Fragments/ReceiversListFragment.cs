/*
 * A bottom sheet that lists the receivers of a group message and closes when Done is tapped. The
 * receivers arrive as a JSON list in the arguments and are sorted before they fill a vertical
 * RecyclerView. The heading, Done and read-date labels are then set from translated resources.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.BottomSheet;
using Newtonsoft.Json;
using SybeDor.Common.Android.Common;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Droid.Adapter;

namespace SybeDor.EmployeeApp.Droid.Fragments
{
    public class ReceiversListFragment : BottomSheetDialogFragment
    {
        private TextView _tvReceivers;
        private TextView _tvDone;
        private TextView _tvReadDate;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            var view = inflater.Inflate(Resource.Layout.fragment_receivers_list, container, false);
            _tvReceivers = view?.FindViewById<TextView>(Resource.Id.txv_receivers);
            _tvDone = view?.FindViewById<TextView>(Resource.Id.btnDone);
            _tvReadDate = view?.FindViewById<TextView>(Resource.Id.tvReadDate);
            // The Done text view is the sheet's only close control in this code.
            _tvDone.Click += (object sender, System.EventArgs args) => Dismiss();

            var receiversList = view?.FindViewById<RecyclerView>(Resource.Id.receiversList);
            receiversList?.SetLayoutManager(new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false));

            // The null-conditional covers the whole sort chain, so a null deserialization result
            // gives the adapter an empty list instead. For example, receivers who read at 10:00
            // and 09:00 appear in that order, and two with the same read date appear in name
            // order.
            var listData = JsonConvert.DeserializeObject<List<GroupMessageReceiverDto>>(Arguments.GetString(IntentName.ReceiversList))?.OrderByDescending(a => a.MessageReadDate)
                .ThenBy(x => x.ReceiverFullName).ToList()
                ?? new List<GroupMessageReceiverDto>();

            receiversList?.SetAdapter(new ReceiversListAdapter(listData, Activity));

            // This must run after the fields above are assigned, because SetupViews writes into
            // them directly.
            SetupViews();

            return view;
        }

        private void SetupViews()
        {
            _tvReceivers.Text = Translations.AppResources.Message_Receivers;
            _tvDone.Text = Translations.AppResources.Common_Done;
            _tvReadDate.Text = Translations.AppResources.Message_Seen;
        }
    }
}
