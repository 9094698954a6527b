/*
 * Defines three bindable classes for in-canvas warnings: a tooltip with a Warnings collection, a
 * warning with a title and a WarningItems collection, and an item pairing a property with a value.
 * Each class raises its own PropertyChanged from its setters, only when the new value differs from
 * the stored one. The collections start empty so content can be added directly, and they hold
 * plain objects, so nothing enforces which class goes in which.
 */
using System;
using System.ComponentModel;
using Autodesk.Windows;
using Autodesk.Internal.Windows;

using System.Collections.ObjectModel;

namespace Autodesk.Civil.UIWindows.ToolTips
{
    public class AeccInCanvasWarningToolTip : INotifyPropertyChanged
    {
        //---------------------------------------------
        private ObservableCollection<Object> mWarnings = new ObservableCollection<Object>();
        //---------------------------------------------
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ObservableCollection<Object> Warnings
        {
            set
            {
                // Compares references, so only a different collection instance notifies; item
                // changes come through the collection itself.
                if(mWarnings != value)
                {
                    mWarnings = value;
                    NotifyPropertyChanged("Warnings");
                }
            }
            get
            {
                return mWarnings;
            }
        }
        //---------------------------------------------
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Checks for subscribers before raising, as the event is null when none are attached.
        /// </summary>
        protected internal void NotifyPropertyChanged(String propertyName)
        {
          if (PropertyChanged != null)
          {
            PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
          }
        }
    } // class AeccInCanvasWarningToolTip


    public class AeccInCanvasWarning : INotifyPropertyChanged
    {
        //---------------------------------------------
        private string mTitle = "";
        /// <summary>
        /// Starts empty like mWarnings, so items can be added without assigning a collection.
        /// </summary>
        private ObservableCollection<Object> mWarningItems = new ObservableCollection<object>();
        //---------------------------------------------
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ObservableCollection<Object> WarningItems
        {
            set
            {
                if(mWarningItems != value)
                {
                    mWarningItems = value;
                    NotifyPropertyChanged("WarningItems");
                }
            }

            get{ return mWarningItems;}
        }
        //---------------------------------------------
        public string Title
        {
            set
            {
                // String comparison is by value, and Title starts as an empty string rather than
                // null.
                if(mTitle != value)
                {
                    mTitle = value;
                    NotifyPropertyChanged("Title");
                }
            }

            get { return mTitle; }
        }
        //---------------------------------------------
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected internal void NotifyPropertyChanged(String propertyName)
        {
          if (PropertyChanged != null)
          {
            PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
          }
        }
    } // class AeccInCanvasWarning

    public class AeccInCanvasWarningItem : INotifyPropertyChanged
    {
        //---------------------------------------------
        object mProperty = null;
        object mValue = null;
        //---------------------------------------------
        public AeccInCanvasWarningItem()
        {
        }
        /// <summary>
        /// Init writes the fields directly, so construction raises no PropertyChanged; no handler
        /// could be attached yet in any case.
        /// </summary>
        public AeccInCanvasWarningItem(object property, object value)
        {
            Init(property, value);
        }
        //---------------------------------------------
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public object Property
        {
            set
            {
                // Same reference test as Value.
                if(mProperty != value)
                {
                    mProperty = value;
                    NotifyPropertyChanged("Property");
                }
            }

            get{ return mProperty;}
        }
        //---------------------------------------------
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public object Value
        {
            set
            {
                // On object, != compares references, so boxed values count as different: assigning
                // 5 when Value already holds a boxed 5 still notifies, while reassigning the same
                // string instance does not.
                if (mValue != value)
                {
                    mValue = value;
                    NotifyPropertyChanged("Value");
                }
            }

            get { return mValue; }
        }
        //---------------------------------------------
        private void Init(object property, object value)
        {
            mProperty = property;
            mValue = value;
        }
        //---------------------------------------------
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notification goes only to handlers subscribed to this item, not to the warning or
        /// tooltip holding it.
        /// </summary>
        protected internal void NotifyPropertyChanged(String propertyName)
        {
          if (PropertyChanged != null)
          {
            PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
          }
        }

    } // class AeccInCanvasWarningItem
} // namespace Autodesk.Civil.UIWindows.ToolTips
