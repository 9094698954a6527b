/*
 * Times the stages of opening a drawing and reports them as a usage waypoint. A caller runs
 * RecordStart, which clears every record and restarts one stopwatch, then marks the stages in
 * order: an optional dialog, file-will-open, begin open, end open, end and finished. Each Record
 * method stores the stopwatch's elapsed ticks per file name in shared static fields.
 * RecordFinished computes the stage durations in Track, logs them, sends them with any counts from
 * RecordCount, and then clears everything again. The file-will-open stage can also come from the
 * FileWillOpen event that Init subscribes to.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.Civil.Internal;
using Autodesk.Civil.Logging;
using AeccDesktopConnector;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ApplicationServicesApplication = Autodesk.AutoCAD.ApplicationServices.Application; // to disambiguate between Civil3D

namespace Autodesk.Civil.UIWindows
{
    public static class DrawingOpenADP
    {
        #region File Opened Event
        /// <summary>
        /// Kept in a static field so the object whose event Init subscribes to stays referenced for
        /// the life of the class.
        /// </summary>
        private static FileOperations _fileOperations = new FileOperations();

        /// <summary>
        /// Initialization of file open event.
        /// </summary>
        public static void Init()
        {
            _fileOperations.FileWillOpen +=
                new FileWillOpenEventHandler(FileOperations_FileWillOpen);
        }

        private static void FileOperations_FileWillOpen(FileOperationsEventArgs e)
        {
            // A null event or path becomes an empty name, so the dictionary key used later is
            // never null and the add cannot throw.
            string fileName = e?.FilePath ?? "";
            bool readOnly = e?.ReadOnly ?? false;

            _logger.Log(FileLogger.LogType.Debug,
                $"FileOperations_FileWillOpen: {fileName} {readOnly}");
            RecordFileWillOpen(fileName, readOnly);

        }
        #endregion

        #region Timer

        private static FileLogger _logger = new FileLogger(FileLogger.GetLogFile(string.Empty));
        private static Stopwatch _timer = new Stopwatch();
        /// <summary>
        /// These are TimeSpan ticks of 100 ns, read from the stopwatch's elapsed time, so the
        /// seconds are right whatever the Stopwatch frequency.
        /// </summary>
        private static long _start = 0;
        /// <summary>
        /// Elapsed ticks at the point where the file dialog handed over to the open. It is only
        /// used while _isSelectFileDialogOpened is true.
        /// </summary>
        private static long _dialogToOpen = 0;
        /// <summary>
        /// Cleared by Reset, so only an open whose dialog was recorded is reported as coming from
        /// the dialog.
        /// </summary>
        private static bool _isSelectFileDialogOpened = false;
        /// <summary>
        /// Holds, per file, the first file-will-open tick and the latest read-only flag.
        /// </summary>
        private static Dictionary<string, Tuple<long, bool>> _fileWillOpen = new Dictionary<string, Tuple<long, bool>>();
        private static Dictionary<string, long> _beginOpen = new Dictionary<string, long>();
        private static Dictionary<string, long> _endOpen = new Dictionary<string, long>();
        private static Dictionary<string, long> _end = new Dictionary<string, long>();
        /// <summary>
        /// A single tick for the whole run rather than one per file, since RecordFinished reports
        /// one file and then resets.
        /// </summary>
        private static long _finished = 0;
        private static Dictionary<string, Dictionary<string, int>> _counts = new Dictionary<string, Dictionary<string, int>>();

        /// <summary>
        /// Stopwatch.Reset also stops the timer. Track therefore refuses to report until the next
        /// RecordStart, and any Record call made in the meantime stores 0 ticks.
        /// </summary>
        private static void Reset()
        {
            _timer.Reset();
            _start = 0;
            _dialogToOpen = 0;
            _isSelectFileDialogOpened = false;
            _fileWillOpen.Clear();
            _beginOpen.Clear();
            _endOpen.Clear();
            _end.Clear();
            _finished = 0;
            _counts.Clear();
        }

        private static void Track(string filename)
        {
            // Every stage must have been seen for this file within the current run. Otherwise only
            // a debug line is logged and nothing is sent.
            if (!_timer.IsRunning || !_fileWillOpen.ContainsKey(filename)
                || !_beginOpen.ContainsKey(filename) || !_endOpen.ContainsKey(filename)
                || !_end.ContainsKey(filename))
            {
                _logger.Log(FileLogger.LogType.Debug,
                    "[DrawingOpenADP] some data missing: " + filename);
                return;
            }

            try
            {
                (long fileWillOpenTick, bool readonly_) = _fileWillOpen[filename];
                long beginOpenTick = _beginOpen[filename];
                long endOpenTick = _endOpen[filename];
                long endTick = _end[filename];
                string dcVersion = new DesktopConnectorApiWrapper().GetVersion();
                bool isDriveControlled = DesktopConnectorDrive.IsFileInDrives(filename);
                // _start is always 0 because the stopwatch restarts at RecordStart, so these are
                // plain offsets. Example without a dialog: fileWillOpen 5,000,000, beginOpen
                // 12,000,000, endOpen 42,000,000, end 45,000,000 and finished 50,000,000 give 0.5,
                // 0.7, 3.0, 0.3 and 0.5 seconds, which sum to the 5.0 total.
                double totalCost = new TimeSpan(_finished - _start).TotalSeconds;
                // With a dialog, the split between the starting and sync stages moves from the
                // file-will-open tick to the dialog tick. The sync stage then also covers choosing
                // the file, which the IsSyncFileDurationIncludeSelectFileOperation attribute
                // reports.
                double startingCost = new TimeSpan(_isSelectFileDialogOpened ? _dialogToOpen - _start : fileWillOpenTick - _start).TotalSeconds;
                double syncFileCost = new TimeSpan(_isSelectFileDialogOpened ? beginOpenTick - _dialogToOpen : beginOpenTick - fileWillOpenTick).TotalSeconds;
                double dwgOpenCost = new TimeSpan(endOpenTick - beginOpenTick).TotalSeconds;
                double endingCost = new TimeSpan(endTick - endOpenTick).TotalSeconds;
                double finishingCost = new TimeSpan(_finished - endTick).TotalSeconds;
                _logger.Log(FileLogger.LogType.Debug,
                    $"[DrawingOpenADP] [DC:{dcVersion}] [{filename}] {(isDriveControlled ? "Cloud" : "Local")} {(_isSelectFileDialogOpened ? "FromDialog" : "notFromDialog")} {(readonly_ ? "ReadOnly" : "Normal")} : ({totalCost}) {startingCost} {syncFileCost} {dwgOpenCost} {endingCost} {finishingCost}");

                // reached() is called last, after every attribute is in place.
                AdpWaypoint waypoint = new AdpWaypoint("CIV3D.OpenDrawingDuration");
                waypoint.addAttribute("DesktopConnectorVersion", dcVersion);
                waypoint.addAttribute("IsDriveControlled", isDriveControlled);
                waypoint.addAttribute("TotalDuration", totalCost);
                waypoint.addAttribute("StartingDuration", startingCost);
                waypoint.addAttribute("IsSyncFileDurationIncludeSelectFileOperation", _isSelectFileDialogOpened);
                waypoint.addAttribute("SyncFileDuration", syncFileCost);
                waypoint.addAttribute("IsReadOnly", readonly_);
                waypoint.addAttribute("DwgOpenDuration", dwgOpenCost);
                waypoint.addAttribute("EndingDuration", endingCost);
                waypoint.addAttribute("FinishingDuration", finishingCost);
                // A file with no recorded counts still sends its waypoint, without count attributes.
                if (_counts.TryGetValue(filename, out Dictionary<string, int> counts))
                {
                    // Each recorded type name becomes an attribute name carrying its latest count.
                    foreach (KeyValuePair<string, int> item in counts)
                    {
                        waypoint.addAttribute(item.Key, item.Value);
                    }
                }
                waypoint.reached();
            }
            // Ignore any errors since ADP data logging will eventually be removed
            catch (Exception) {}
        }
        #endregion

        public static void RecordStart()
        {
            _logger.Log(FileLogger.LogType.Debug,
                "[DrawingOpenADP]RecordStart");
            // Clears the previous run, including counts, so RecordCount must come after
            // RecordStart for its counts to be reported.
            Reset();
            _timer.Restart();
        }

        public static void RecordDialogToOpen()
        {
            _logger.Log(FileLogger.LogType.Debug,
                "[DrawingOpenADP]RecordDialogToOpen");
            // A second call overwrites the tick, and the flag stays set until the next Reset.
            _dialogToOpen = _timer.Elapsed.Ticks;
            _isSelectFileDialogOpened = true;
        }

        public static void RecordFileWillOpen(string filename, bool readOnly)
        {
            _logger.Log(FileLogger.LogType.Debug,
                $"[DrawingOpenADP]RecordFileWillOpen: {filename}, readOnly?{readOnly}");
            // A repeated call for the same file keeps the first tick but takes the newest
            // read-only flag, so the starting stage is measured from the first notice.
            if (!_fileWillOpen.ContainsKey(filename))
            {
                _fileWillOpen[filename] = new Tuple<long, bool>(_timer.Elapsed.Ticks, readOnly);
            }
            else
            {
                (long fileWillOpenTick, bool _) = _fileWillOpen[filename];
                _fileWillOpen[filename] = new Tuple<long, bool>(fileWillOpenTick, readOnly);
            }
        }

        public static void RecordBeginOpen(string filename)
        {
            _logger.Log(FileLogger.LogType.Debug,
                "[DrawingOpenADP]RecordBeginOpen: " + filename);
            // Only the first begin tick is kept, whereas end-open and end keep the latest call.
            if (!_beginOpen.ContainsKey(filename))
            {
                _beginOpen[filename] = _timer.Elapsed.Ticks;
            }
        }

        public static void RecordEndOpen(string filename)
        {
            _logger.Log(FileLogger.LogType.Debug,
                "[DrawingOpenADP]RecordEndOpen: " + filename);
            _endOpen[filename] = _timer.Elapsed.Ticks;
        }

        public static void RecordEnd(string filename)
        {
            _logger.Log(FileLogger.LogType.Debug,
                "[DrawingOpenADP]RecordEnd: " + filename);
            _end[filename] = _timer.Elapsed.Ticks;
        }

        public static void RecordFinished(string filename)
        {
            _logger.Log(FileLogger.LogType.Debug,
                "[DrawingOpenADP]RecordFinished: " + filename);
            // Track must run before Reset, because Reset discards the ticks that Track reads.
            _finished = _timer.Elapsed.Ticks;
            Track(filename);
            Reset();
        }

        public static void RecordCount(string filename, string typeName, int count)
        {
            // Counts are not logged and do not need the timer. A later count for the same type
            // replaces the earlier one.
            if (!_counts.ContainsKey(filename))
            {
                _counts[filename] = new Dictionary<string, int>();
            }
            _counts[filename][typeName] = count;
        }
    }
}
