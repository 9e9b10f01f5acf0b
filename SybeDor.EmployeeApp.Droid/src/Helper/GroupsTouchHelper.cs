/*
 * Adds a leftward swipe-to-delete to RecyclerView rows. While a row slides, a background in the
 * danger colour and a close icon are drawn in the space it uncovers. A finished swipe passes the
 * row's position to the removeGroup callback. Dragging to reorder is turned off. The icon, its
 * size, the background drawable and an erasing Paint are built once in the constructor and reused
 * on every draw.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;

namespace SybeDor.EmployeeApp.Droid.Helper
{
    public class GroupsTouchHelper : ItemTouchHelper.Callback
    {
        private readonly Action<int> _removeGroup;
        private readonly Drawable _deleteIcon;
        private readonly int _intrinsicWidth;
        private readonly int _intrinsicHeight;
        private readonly ColorDrawable _background;
        private readonly Color _backgroundColor;
        private readonly Paint _clearPaint;
        
        public GroupsTouchHelper(Context context, Action<int> removeGroup)
        {
            _removeGroup = removeGroup;
            _deleteIcon = ContextCompat.GetDrawable(context, Resource.Drawable.icon_closed);
            _intrinsicWidth = _deleteIcon.IntrinsicWidth;
            _intrinsicHeight = _deleteIcon.IntrinsicHeight;
            _background = new ColorDrawable();
            _backgroundColor = new Color(ContextCompat.GetColor(context, Resource.Color.danger));
            _clearPaint = new Paint();
            // Clear mode makes DrawRect erase pixels instead of painting them.
            _clearPaint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.Clear));
        }
        
        public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            // No drag directions and only a left swipe are allowed.
            return MakeMovementFlags(0, ItemTouchHelper.Left);
        }
        
        public override void OnChildDraw(Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder,
            float dX, float dY, int actionState, bool isCurrentlyActive)
        {
            var itemView = viewHolder.ItemView;
            var itemHeight = itemView.Bottom - itemView.Top;
        
            // When the row sits at zero offset with no touch, the area is erased and nothing is
            // painted.
            if (dX == 0f && isCurrentlyActive == false)
            {
                ClearCanvas(c, itemView.Right + dX, itemView.Top, itemView.Right, itemView.Bottom);
                base.OnChildDrawOver(c, recyclerView, viewHolder, dX, dY, actionState, isCurrentlyActive);
                return;
            }
        
            _background.Color = _backgroundColor;
            // dX is negative for a left swipe, so the background runs from Right + dX to Right and
            // grows as the row moves; a dX of -200 paints the last 200 pixels.
            _background.SetBounds(itemView.Right + (int)dX, itemView.Top, itemView.Right, itemView.Bottom);
            _background.Draw(c); 
        
            var deleteIconTop = itemView.Top + (itemHeight - _intrinsicHeight) / 2;
            // The icon is centred vertically and its gap to the right edge equals the top gap; a
            // 120-pixel row and a 48-pixel icon give a gap of 36, so the icon spans Right-84 to
            // Right-36.
            var deleteIconMargin = (itemHeight - _intrinsicHeight) / 2;
            var deleteIconLeft = itemView.Right - deleteIconMargin - _intrinsicWidth;
            var deleteIconRight = itemView.Right - deleteIconMargin;
            var deleteIconBottom = deleteIconTop + _intrinsicHeight;
        
            _deleteIcon.SetBounds(deleteIconLeft, deleteIconTop, deleteIconRight, deleteIconBottom);
            _deleteIcon.Draw(c);
        
            // The base handling still runs so the row itself moves by dX.
            base.OnChildDraw(c, recyclerView, viewHolder, dX, dY, actionState, isCurrentlyActive);
        }
        
        private void ClearCanvas(Canvas c, float left, float top, float right, float bottom)
        {
            c.DrawRect(left, top, right, bottom, _clearPaint);
        }
        
        public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
        {
            return false;
        }
        
        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
        {
            // Only reports the position; removing the item is left to the callback, and with a
            // null callback the swipe does nothing more here.
            _removeGroup?.Invoke(viewHolder.LayoutPosition);
        }
    }
}
