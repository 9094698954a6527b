using System.Windows;
using Autodesk.Private.InfoCenter;
using Autodesk.Windows;
using Autodesk.Internal.InfoCenter;

namespace Autodesk.Civil.UIWindows
{
    public class InfoBalloonService
    {
        public static void ShowBalloon(string msgID, string appName,
            string title, string mainMsg, string action, BalloonFunctionClickedEventHandler eventHandler)
        {
            // When the InfoCenter palette manager is unavailable, nothing is shown and nothing
            // throws.
            PaletteMgr mgr = Autodesk.Windows.ComponentManager.InfoCenterPaletteManager;
            if (mgr != null)
            {
                mgr.ShowBalloon(msgID, appName, title, mainMsg, action, eventHandler);
            }
        }

        /// <summary>
        /// Shows a custom WPF-based balloon notification.
        /// </summary>
        /// <param name="messageId">The unique message ID.</param>
        /// <param name="appName">The application name.</param>
        /// <param name="title">The title of the balloon.</param>
        /// <param name="balloonContent">The root element of the WPF balloon content.</param>
        public static void ShowBalloon(string messageId, string appName, string title, UIElement balloonContent)
        {
            PaletteMgr mgr = Autodesk.Windows.ComponentManager.InfoCenterPaletteManager;
            // Same as the overload above: a missing palette manager means no balloon.
            mgr?.ShowBalloon(messageId, appName, title, balloonContent);
        }

        public static void CloseBalloon(string messageId)
        {
            PaletteMgr mgr = Autodesk.Windows.ComponentManager.InfoCenterPaletteManager;
            if (mgr != null)
            {
                mgr.CloseBalloon(messageId);
            }
        }
    }
}
