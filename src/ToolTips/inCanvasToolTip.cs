/*
 * Describes an in-canvas tooltip built on the ribbon tooltip base: a progressive flag plus two
 * observable collections, one for regular and one for expanded content. Each setter stores the
 * value and calls the inherited NotifyPropertyChanged with the property name only when the value
 * differs. A separate empty collection type fixes the element type to AeccProximityData.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using Autodesk.Windows;

namespace Autodesk.Civil.UIWindows.ToolTips
{
      public class AeccInCanvasToolTip : RibbonToolTipBase
      {
            //---------------------------------------------
            [global::System.ComponentModel.DefaultValueAttribute(false)]
            public bool IsProgressive
            {
                  set
                  {
                        // Notifies only on an actual change, so setting the same flag again is
                        // silent.
                        if (mbIsProgressive != value)
                        {
                              mbIsProgressive = value;
                              NotifyPropertyChanged("IsProgressive");
                        }
                  }
                  get
                  {
                        return mbIsProgressive;
                  }
            }
            //---------------------------------------------
            [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
            public ObservableCollection<Object> Items
            {
                  set
                  {
                        // Reference comparison: only assigning a different collection notifies;
                        // adding or removing items is reported by the collection's own change
                        // events instead.
                        if (mItems != value)
                        {
                              mItems = value;
                              NotifyPropertyChanged("Items");
                        }
                  }
                  get
                  {
                        return mItems;
                  }
            }
            //---------------------------------------------
            [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
            public ObservableCollection<Object> ExpandedItems
            {
                  set
                  {
                        if (mExpandedItems != value)
                        {
                              mExpandedItems = value;
                              NotifyPropertyChanged("ExpandedItems");
                        }
                  }
                  get
                  {
                        return mExpandedItems;
                  }
            }
            //---------------------------------------------

            //---------------------------------------------
            bool mbIsProgressive;
            /// <summary>
            /// Both collections start empty rather than null, so items can be added without
            /// assigning a collection first.
            /// </summary>
            ObservableCollection<Object> mItems = new ObservableCollection<Object>();
            ObservableCollection<Object> mExpandedItems = new ObservableCollection<Object>();
      } // class AeccInCanvasToolTip

      /// <summary>
      /// Adds no members; it only names an observable collection of AeccProximityData.
      /// </summary>
      public class AeccProximityDataCollection : ObservableCollection<AeccProximityData>
      {
      }

}
