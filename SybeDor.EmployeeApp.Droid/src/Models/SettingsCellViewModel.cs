/*
 * Describes one row of a settings list. It derives from Java.Lang.Object so instances can be
 * passed to Android APIs that take Java objects.
 */
using System;
using Java.Lang;

namespace SybeDor.EmployeeApp.Droid.Models
{
    /// <summary>
    /// View Model of Settings Item
    /// @Value: <see cref="string"/> Basic value of item
    /// @Title: <see cref="string"/> Title of the item - equals null if not set (IfTitleNull visibility.Gone)
    /// @OnclickAction: <see cref="EventHandler"/>
    /// @HasArrow: <see cref="bool"/> if the item is clickable this parameter equals true - visualize the arrow
    /// @IsDefaultButton: <see cref="bool"/> if the item is button equals true - visulize the background color of Selected Option Button
    /// </summary>
    public class SettingsCellViewModel : Java.Lang.Object
    {
        public string Value { get; set; }
        public string Title { get; }

        public bool HasArrow { get; set; }
        public bool IsDefaultButton { get; }
        /// <summary>
        /// Null when not given, so callers must check it before invoking.
        /// </summary>
        public EventHandler OnClickAction { get; }

        public bool IsChecked { get; set; }

        public bool HasSwitch { get; set; }

        public SettingsCellViewModel(string value, string settingTitle = null, bool hasArrow = false, bool isDefaultButton = false, EventHandler onClickAction = null, bool isChecked = false)
        {
            Title = settingTitle;
            Value = value;
            HasArrow = hasArrow;
            IsDefaultButton = isDefaultButton;
            OnClickAction = onClickAction;
            IsChecked = isChecked;
            // A cell shows a switch exactly when it is built without an arrow, e.g. new
            // SettingsCellViewModel("On") gives HasSwitch true. Changing HasArrow later does not
            // update HasSwitch.
            HasSwitch = !hasArrow;
        }
    }
}
