/*
 * Fills a settings list from SettingsCellViewModel items. Each item becomes either a plain title
 * and value row with an optional arrow, or a button row that can carry a switch. Android recycles
 * rows, so GetView checks that a reused view has the layout it needs. A dictionary remembers the
 * CheckedChange handler attached to each switch so it can be removed before that switch is bound
 * to another item.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using SybeDor.EmployeeApp.Droid.Models;

namespace SybeDor.EmployeeApp.Droid.Adapter
{
    public class SettingsAdapter : ArrayAdapter<SettingsCellViewModel>
    {
        private readonly IList<SettingsCellViewModel> _userSettings;
        /// <summary>
        /// Maps each switch to its current handler; without it, a recycled switch would keep old
        /// handlers, and toggling it would also update items it showed earlier.
        /// </summary>
        private readonly Dictionary<Switch, System.EventHandler<CompoundButton.CheckedChangeEventArgs>> _switchHandlers = new Dictionary<Switch, System.EventHandler<CompoundButton.CheckedChangeEventArgs>>();

        /// <summary>
        /// The resource id is 0 because GetView inflates its own layouts.
        /// </summary>
        public SettingsAdapter(Context context, IList<SettingsCellViewModel> list) : base(context, 0, list)
        {
            _userSettings = list;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var itemViewModel = GetItem(position);

            if (!itemViewModel.IsDefaultButton)
            {
                // A recycled view is reused only if it has a title view, meaning it came from the
                // plain layout; otherwise settings_cell is inflated through the Activity's
                // inflater.
                convertView = convertView?.FindViewById<TextView>(Resource.Id.title) != null ? convertView : (Context as Activity).LayoutInflater.Inflate(Resource.Layout.settings_cell, parent, false);
                convertView.FindViewById<TextView>(Resource.Id.title).Text = itemViewModel.Title;
                convertView.FindViewById<TextView>(Resource.Id.value).Text = itemViewModel.Value;
                convertView.FindViewById<ImageView>(Resource.Id.rightarrow).Visibility = itemViewModel.HasArrow ? ViewStates.Visible : ViewStates.Invisible;
            }
            else
            {
                // The same check applies to the button layout, keyed on its button_title view.
                convertView = convertView?.FindViewById<TextView>(Resource.Id.button_title) != null ? convertView : (Context as Activity).LayoutInflater.Inflate(Resource.Layout.settings_button_cell, parent, false);
                convertView.FindViewById<TextView>(Resource.Id.button_title).Text = itemViewModel.Value;
                convertView.FindViewById<ImageView>(Resource.Id.rightarrowbutton).Visibility = itemViewModel.HasArrow ? ViewStates.Visible : ViewStates.Invisible;
                var switchButton = convertView.FindViewById<Switch>(Resource.Id.notification_switch);
                // Detaching the old handler first stops a toggle from reaching the item this
                // switch was previously bound to.
                if (_switchHandlers.TryGetValue(switchButton, out var previousHandler))
                {
                    switchButton.CheckedChange -= previousHandler;
                }
                if (itemViewModel.HasSwitch)
                {
                    switchButton.Visibility = ViewStates.Visible;
                    // Checked is set before the new handler is attached, so restoring the saved
                    // state does not trigger OnClickAction.
                    switchButton.Checked = itemViewModel.IsChecked;
                    switchButton.CheckedChange += _switchHandlers[switchButton] = (object sender, CompoundButton.CheckedChangeEventArgs args) =>
                    {
                        // The view model is updated before its action runs, so the action sees the
                        // new state.
                        itemViewModel.IsChecked = args.IsChecked;
                        itemViewModel.OnClickAction(sender, args);
                    };
                }
                else
                {
                    switchButton.Visibility = ViewStates.Invisible;
                }
            }

            return convertView;
        }

        public override int Count => _userSettings.Count;
    }
}
