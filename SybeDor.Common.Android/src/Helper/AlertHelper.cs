/*
 * Builds and shows modal alert dialogs on an activity: a one-button notice with an optional
 * callback, a generic error notice, and a two-button delete confirmation. Both public overloads of
 * CreateDefaultAlertController lead into one private builder that takes IEnumerable<char>, which
 * both string and ICharSequence satisfy. SetTitle and SetMessage then pick the matching builder
 * overload by runtime type. Every dialog is non-cancelable, so it closes only through its buttons,
 * and nothing is shown while the activity is finishing.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Java.Lang;
using SybeDor.Translations;

namespace SybeDor.Common.Android.Helper
{
    public class AlertHelper
    {
        public static void ShowErrorAlert(Activity activity)
        {
            // ShowErrorAlert is the only entry that accepts a null activity; the others read
            // IsFinishing first and so need a non-null one.
            if (activity == null)
                return;

            CreateDefaultAlert(activity, AppResources.Common_Sorry, AppResources.Error_popup_text);
        }

        public static void CreateDeleteConfirmationAlertController(Activity activity, string alertTitle, string alertMessage, string cancelBtnTitle, string deleteBtnTitle, Action callBack = null)
        {
            if (activity.IsFinishing)
                return;

            var alertBuilder = new AlertDialog.Builder(activity);
            SetTitle(alertBuilder, alertTitle);
            SetMessage(alertBuilder, alertMessage);
            alertBuilder.SetCancelable(false);

            // Cancel is the positive button with an empty handler, which only dismisses the
            // dialog; delete sits on the negative button and is the only one that runs callBack.
            alertBuilder.SetPositiveButton(cancelBtnTitle, (o, a) => { });

            alertBuilder.SetNegativeButton(deleteBtnTitle, (sender, args) =>
            {
                callBack?.Invoke();
            });

            alertBuilder.Create().Show();
        }

        public static void CreateDefaultAlertController(Activity activity, string alertTitle, string alertMessage, Action callBack = null)
        {
            CreateDefaultAlert(activity, alertTitle, alertMessage, callBack);
        }

        public static void CreateDefaultAlertController(Activity activity, string alertTitle, ICharSequence alertMessage, Action callBack = null)
        {
            CreateDefaultAlert(activity, alertTitle, alertMessage, callBack);
        }

        private static void CreateDefaultAlert(Activity activity, IEnumerable<char> alertTitle, IEnumerable<char> alertMessage, Action callBack = null)
        {
            if (activity.IsFinishing)
                return;

            var alertBuilder = new AlertDialog.Builder(activity);
            SetTitle(alertBuilder, alertTitle);
            SetMessage(alertBuilder, alertMessage);
            alertBuilder.SetCancelable(false);

            // The label is the fixed text "OK" rather than an AppResources entry; callBack runs
            // after the tap, if one was given.
            alertBuilder.SetPositiveButton("OK", (o, a) =>
            {
                callBack?.Invoke();
            });

            alertBuilder.Create().Show();
        }

        private static void SetTitle(AlertDialog.Builder alertBuilder, IEnumerable<char> title)
        {
            if (title is string titleAsString)
            {
                alertBuilder.SetTitle(titleAsString);
            }
            else
            {
                // Reached for ICharSequence input such as spanned HTML; any other
                // IEnumerable<char> becomes null through the as cast.
                alertBuilder.SetTitle(title as ICharSequence);
            }
        }

        private static void SetMessage(AlertDialog.Builder alertBuilder, IEnumerable<char> message)
        {
            if (message is string messageAsString)
            {
                alertBuilder.SetMessage(messageAsString);
            }
            else
            {
                alertBuilder.SetMessage(message as ICharSequence);
            }
        }
    }
}
