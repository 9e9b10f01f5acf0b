/*
 * Calls the load-more callback when the user tries twice to scroll past the end of a list. The
 * first idle stop at the bottom only arms a flag, and the second one invokes the callback. Any
 * scroll with dy of zero or less, which includes upward scrolls, clears both flags.
 */
using System;
using System.Threading.Tasks;
using AndroidX.RecyclerView.Widget;

namespace SybeDor.EmployeeApp.Droid.Helper
{
    public class ConversationViewScrollListener : RecyclerView.OnScrollListener
    {
        private readonly RecyclerView.LayoutManager _recyclerViewLayoutManager;
        private readonly Func<Task> _onScrollChange;
        private bool _hasReachedBottom;
        private bool _hasReachedBottomAgain;

        public ConversationViewScrollListener(RecyclerView.LayoutManager recyclerViewLayoutManager, Func<Task> onScrollChange)
        {
            _recyclerViewLayoutManager = recyclerViewLayoutManager;
            _onScrollChange = onScrollChange;
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            if (dy <= 0)
            {
                _hasReachedBottom = _hasReachedBottomAgain = false;
            }
            else
            {
                var lastVisibleItemPosition = ((LinearLayoutManager)_recyclerViewLayoutManager).FindLastVisibleItemPosition();
                var childCount = _recyclerViewLayoutManager.ChildCount;
                var itemCount = _recyclerViewLayoutManager.ItemCount;

                // With a LinearLayoutManager this is true when the last item of the list is visible.
                _hasReachedBottom = childCount <= itemCount &&
                                    lastVisibleItemPosition >= itemCount - 1;
            }
        }

        public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            // Bottom here means the list has stopped and cannot scroll further down
            // (CanScrollVertically(1) is false) after a downward scroll.
            if (newState != RecyclerView.ScrollStateIdle ||
                recyclerView.CanScrollVertically(1) ||
                !_hasReachedBottom)
            {
                return;
            }

            if (_hasReachedBottomAgain)
            {
                _hasReachedBottom = _hasReachedBottomAgain = false;
                // The returned task is not awaited, so this method returns at once.
                _onScrollChange?.Invoke();
            }
            else
            {
                _hasReachedBottomAgain = true;
            }
        }
    }
}
