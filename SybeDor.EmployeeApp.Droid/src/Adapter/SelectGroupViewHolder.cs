/*
 * Holds one segment of the picker and applies its look. The root view is the FrameLayout itself,
 * and a click on it reports the holder's current layout position to the callback. The background
 * shape is chosen by position. The selected or deselected state then recolors that shape and the
 * title text.
 */
using System;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Resource = SybeDor.EmployeeApp.Droid.Resource;
using Color = Android.Graphics.Color;

namespace SybeDor.EmployeeApp.Droid.Adapter
{
    public class SelectGroupViewHolder : RecyclerView.ViewHolder
    {
        public TextView ItemTitle { get; }
        public FrameLayout Item { get; }

        public SelectGroupViewHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SelectGroupViewHolder(View itemView, Action<int> onClickButton) : base(itemView)
        {
            ItemTitle = itemView.FindViewById<TextView>(Resource.Id.Title);
            Item = (FrameLayout)itemView;

            Item.Click += (sender, args) =>
            {
                onClickButton?.Invoke(LayoutPosition);
            };
        }

        public void SetBackgroundAppearance(int position, int itemsCount)
        {
            var backgroundId = Resource.Drawable.picker_group_middle;

            // Position 0 takes precedence even when it is also the last position, so a single-item
            // picker gets only the left-corner shape.
            if (position == 0)
            {
                backgroundId = Resource.Drawable.picker_group_corner_left;
            }
            else if (position == itemsCount - 1)
            {
                backgroundId = Resource.Drawable.picker_group_corner_right;
            }

            Item.SetBackgroundResource(backgroundId);
        }

        public void SetSelectedAppearance()
        {
            // This must run after SetBackgroundAppearance, because it recolors whatever drawable
            // is currently set as the background.
            SetBackgroundColor(Item.Background, Resource.Color.primary_brand_color);
            ItemTitle.SetTextColor(new Color(ContextCompat.GetColor(ItemTitle.Context, Resource.Color.white)));
        }

        public void SetDeselectedAppearance()
        {
            SetBackgroundColor(Item.Background, Resource.Color.white);
            ItemTitle.SetTextColor(new Color(ContextCompat.GetColor(ItemTitle.Context, Resource.Color.primary_brand_color_font)));
        }

        public void SetBackgroundColor(Drawable drawable, int colorResource)
        {
            // Mutate gives this view its own drawable state, so the recoloring does not spread to
            // other views built from the same resource. Drawables that are not gradient drawables
            // keep their color.
            if (drawable.Mutate() is GradientDrawable mutatedDrawable)
            {
                mutatedDrawable.SetColor(ContextCompat.GetColor(Item.Context, colorResource));
            }
        }
    }
}
