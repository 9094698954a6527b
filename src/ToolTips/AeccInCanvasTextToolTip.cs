/*
 * Holds one tooltip string for binding and raises PropertyChanged with the name ToolTipText when
 * it changes.
 */
using System;
using System.ComponentModel;
using Autodesk.Windows;


namespace Autodesk.Civil.UIWindows.ToolTips
{
    public class AeccInCanvasTextToolTip : INotifyPropertyChanged
    {
        private string mToolTipText;

        public string ToolTipText
        {
            get{ return mToolTipText;}

            set
            {
                // String != compares by value, so assigning identical text raises nothing.
                if(mToolTipText != value)
                {
                    mToolTipText = value;
                    NotifyPropertyChanged("ToolTipText");
                }
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected internal void NotifyPropertyChanged(String propertyName)
        {
          // With no subscribers the notification is skipped.
          if (PropertyChanged != null)
          {
            PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
          }
        }
    } // class AeccInCanvasTextToolTip
} // namespace Autodesk.Civil.UIWindows.ToolTips
