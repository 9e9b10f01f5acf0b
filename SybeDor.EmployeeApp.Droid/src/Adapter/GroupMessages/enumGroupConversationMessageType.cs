/*
 * Labels a group conversation message as sent by this user or by another.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using SybeDor.Common.Android;

namespace SybeDor.EmployeeApp.Droid.Adapter.GroupMessages
{
    public enum enumGroupConversationMessageType
    {
        SentByMe,
        SentByOther
    }
}
