/*
 * Broadcasts file lock changes through one shared, lazily created instance; internal code calls
 * RaiseLockEvent with a path and a lock state, and each subscriber receives them as
 * FileLockEventArgs.
 */
namespace Autodesk.Civil.UIWindows
{
    public class FileLockNotifier
    {
        private static FileLockNotifier _instance;
        public static FileLockNotifier Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FileLockNotifier();
                }
                return _instance;
            }
        }

        public delegate void FileLockEventHandler(object sender, FileLockEventArgs e);
        public event FileLockEventHandler FileLockChanged;

        internal void RaiseLockEvent(string filePath, bool isLocked)
        {
            if (FileLockChanged != null)
            {
                try
                {
                    // Any exception thrown by a handler is caught and discarded, so handlers later
                    // in the invocation list do not run.
                    FileLockChanged(this, new FileLockEventArgs(filePath, isLocked));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to get an object.
        /// </summary>
        private FileLockNotifier()
        {
        }
    }
}
