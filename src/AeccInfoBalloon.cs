/*
 * Shows an InfoCenter balloon that the user can silence for good. Show skips the balloon once its
 * message ID has a hideable-dialog entry with a non-zero result. The balloon's action link runs
 * DoNotShowBalloon, which closes the balloon, adds that entry if it is missing and sets its result
 * to 1. The message ID given to the constructor is therefore both the balloon key and the settings
 * key.
 */
using Autodesk.Internal.Windows;
using Autodesk.Private.InfoCenter;
using Autodesk.Windows;

namespace Autodesk.Civil.UIWindows
{
    public class AeccInfoBalloon
    {
        private string mMsgID;
        private string mTitle;
        private string mApp;
        private string mCategory;
        private string action;
        private string mainMsg;

        public AeccInfoBalloon(string messageId, string appName, string title, string message, string category)
        {
            this.mMsgID = messageId;
            this.mTitle = title;
            this.mApp = appName;
            this.mCategory = category;
            this.action = Resources.Resources.BALLOON_ACTION_DO_NOT_SHOW_AGAIN;
            this.mainMsg = message;
        }

        public void Show()
        {
            // An ID with no entry, or with a stored result of 0, still shows; any other stored
            // result suppresses the balloon.
            if (!TaskDialog.HideableDialogSettingsDictionary.ContainsKey(this.mMsgID) ||
                 TaskDialog.HideableDialogSettingsDictionary.GetResult(this.mMsgID) == 0)
            {
                InfoBalloonService.ShowBalloon(this.mMsgID, this.mApp,
                    mTitle, mainMsg, action, new BalloonFunctionClickedEventHandler(DoNotShowBalloon));
            }
        }

        internal void DoNotShowBalloon(object sender, BalloonFunctionClickedEventArgs e)
        {
            // Clicks on balloons with other message IDs are ignored.
            if (e.MessageId == this.mMsgID)
            {
                InfoBalloonService.CloseBalloon(this.mMsgID);
                // The entry is added only once, so a repeated click just rewrites its result.
                if (!TaskDialog.HideableDialogSettingsDictionary.ContainsKey(this.mMsgID))
                {
                    HideableDialogSettings newMessage = new HideableDialogSettings();
                    newMessage.Id = this.mMsgID;
                    newMessage.Title = this.mTitle;
                    newMessage.Category = this.mCategory;
                    newMessage.Application = this.mApp;
                    TaskDialog.HideableDialogSettingsDictionary.Add(newMessage);
                }
                TaskDialog.HideableDialogSettingsDictionary.SetResult(this.mMsgID, 1);
            }
        }
    }
}
