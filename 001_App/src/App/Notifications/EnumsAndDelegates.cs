/*
 * Declares an on/off enum, a three-level severity enum, and two handler signatures: one takes a
 * sender and message, the other a sender and two paths.
 */
namespace App.Notifications
{
    #region enums

    public enum ToggleState
    {
        Disabled = 0,
        Enabled = 1
    }

    public enum Severity
    {
        /// <summary>
        /// Values rise from 0 to 2, so numeric comparison orders Info below Warning below Error.
        /// </summary>
        Info = 0,
        Warning = 1,
        Error = 2
    }

    #endregion

    #region helper structs and classes

    public delegate void NotificationHandler(object sender, string message);

    public delegate void DetailedNotificationHandler(object sender, string sourcePath, string copyPath);

    #endregion
}
