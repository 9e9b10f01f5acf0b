/*
 * Shows pupils in a RecyclerView, each row with the pupil's name and up to two absence icons.
 * Assigning a new list to Pupils redraws the whole list. OnCreateViewHolder inflates a row, and
 * the holder collects whichever indicator ImageViews the layout contains. OnBindViewHolder hides
 * every indicator and then shows one per documentation type, with its drawable and tint picked by
 * absence type and documentation. A tap on a row sends its position back through OnClickRow, which
 * looks up the pupil and passes it to OnClickRowHandler.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using SybeDor.EmployeeApp.Core.Enums;
using SybeDor.EmployeeApp.Core.Model;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;


namespace SybeDor.EmployeeApp.Droid.Adapter
{
    public class AbsencePupilsListAdapter : RecyclerView.Adapter
    {
        List<AbsencePupilViewModel> _pupils;
        public List<AbsencePupilViewModel> Pupils
        {
            get => _pupils;
            set
            {
                // This compares references, so assigning the same list instance after changing its
                // contents in place does not trigger a redraw.
                if (_pupils == value)
                    return;

                _pupils = value;
                NotifyDataSetChanged();
           }
        }
        public Action<AbsencePupilViewModel> OnClickRowHandler { get; set; }

        public AbsencePupilsListAdapter()
        {
            _pupils = new List<AbsencePupilViewModel>();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!(holder is AbsencePupilViewHolder viewHolder))
                return;

            var pupil = Pupils[position];
            viewHolder.PupilName.Text = pupil.FullName;
            // Holders are recycled, so an indicator shown for an earlier pupil would stay visible
            // unless every indicator is hidden before the new ones are set.
            viewHolder.AbsenceIndicators?.ForEach(x => x.Visibility = ViewStates.Gone);

            // Documentation type i is drawn on indicator i, so the first type uses the main icon
            // and the second uses the second icon.
            for (var i = 0; i < pupil.AbsenceDocumentationTypes.Count; i++)
                SetAbsenceIndicator(viewHolder.AbsenceIndicators?[i], pupil.AbsenceDocumentationTypes[i], pupil.AbsenceType);
        }


        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_pupil, parent, false);

            // The holder is given OnClickRow, so it only reports a position and never needs access
            // to the list.
            return new AbsencePupilViewHolder(itemView, OnClickRow);
        }

        public override int ItemCount => Pupils.Count;

        void OnClickRow(int position)
        {
            // The pupil is looked up from the current list when the tap happens; with no handler
            // set, the tap does nothing.
            OnClickRowHandler?.Invoke(Pupils[position]);
        }

        void SetAbsenceIndicator(ImageView absenceIndicator, enumAbsenceDocumentation documentation, enumAbsenceType absenceType)
        {
            if (absenceIndicator == null)
                return;
            // PartMissingOriginally gets the early-leave drawable and every other absence type
            // gets the general absence drawable.
            var resource = absenceType == enumAbsenceType.PartMissingOriginally ? Resource.Drawable.pupil_earlyLeave_background : Resource.Drawable.pupil_absence_background;
            absenceIndicator.SetImageResource(resource);
            absenceIndicator.Visibility = ViewStates.Visible;

            // Locally documented absences use the absence_locally colour and all other
            // documentation values use absence_vis.
            var color = documentation == enumAbsenceDocumentation.LocallyDocumented
                ? Resource.Color.absence_locally
                : Resource.Color.absence_vis;

            var colorId = ContextCompat.GetColor(absenceIndicator.Context, color);

            // Multiply tints the drawable's own pixels with the resolved colour, keeping its shape
            // and transparency.
            absenceIndicator.SetColorFilter(new Color(colorId), PorterDuff.Mode.Multiply);
        }
    }

    public class AbsencePupilViewHolder : RecyclerView.ViewHolder
    {
        public TextView PupilName { get; }
        public List<ImageView> AbsenceIndicators { get; } = new List<ImageView>();

        /// <summary>
        /// Constructor for wrapping an existing Java peer; it looks up no views, so PupilName stays
        /// null and AbsenceIndicators stays empty.
        /// </summary>
        public AbsencePupilViewHolder(nint javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public AbsencePupilViewHolder(View itemView, Action<int> onClickRow) : base(itemView)
        {
            PupilName = itemView.FindViewById<TextView>(Resource.Id.tvPupilName);
            
            // Order matters: the main indicator gets index 0 and the second gets index 1. A view
            // missing from the layout is skipped, so the indices after it shift down.
            AddAbsenceIndicator(itemView.FindViewById<ImageView>(Resource.Id.ivAbsenceIndicatorMain));
            AddAbsenceIndicator(itemView.FindViewById<ImageView>(Resource.Id.ivAbsenceIndicatorSecond));

            var rowForeground = itemView.FindViewById<RelativeLayout>(Resource.Id.viewForeground);
            if (rowForeground != null)
                rowForeground.Click += (sender, args) => { onClickRow?.Invoke(LayoutPosition); };
        }

        void AddAbsenceIndicator(ImageView indicator)
        {
            if (indicator != null)
                AbsenceIndicators.Add(indicator);
        }
    }
}
