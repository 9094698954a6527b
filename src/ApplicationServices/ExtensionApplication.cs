using Autodesk.AutoCAD.Runtime;
using System.Diagnostics;
using System.Linq;

namespace Autodesk.Civil.UIWindows.ApplicationServices
{
    /// <summary>
    /// This class is instantiated by AutoCAD once and kept alive for the 
    /// duration of the session.
    /// </summary>
    public class ExtensionApplication : IExtensionApplication
    {
        public void Initialize()
        {
            // Runs before the services start so that any failing Debug.Assert or Trace.Assert
            // during their setup is not shown as a modal dialog.
            DisableAssert();

            RibbonServices.Init();
            DrawingOpenADP.Init();
            DrawingOpenShowAuthBalloon.Init();
        }

        public void Terminate()
        {
            
        }
        
        private void DisableAssert()
        {
            // Disable ui asserts of the default trace listeners.
            foreach (var listener in System.Diagnostics.Trace.Listeners.OfType<DefaultTraceListener>())
            {
                // Only DefaultTraceListener instances are changed, so other listeners still
                // receive assertion messages.
                listener.AssertUiEnabled = false;
            }
        }
    }
}
