/*
 * Offers colors in a ribbon combo. Initialization fills ACI colors 1 to 7, binds the combo's items
 * to that list and adds a menu item whose command opens an ACI-only color dialog. Accepting a
 * color in the dialog assigns CurrentColor, which inserts the color after the fixed seven, trims
 * the list to thirteen and then selects it.
 */
using System;
using System.Windows.Data;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;
using Autodesk.Civil.UIWindows.Resources;
using Autodesk.Windows;

namespace Autodesk.Civil.UIWindows.Ribbon
{
    public class RibbonColorCombo : Autodesk.Windows.RibbonCombo
    {
        /// <summary>
        /// Null until OnInitialized builds it, so CurrentColor must not be assigned before
        /// initialization.
        /// </summary>
        private ObservableCollection<RibbonColorItem> m_Colors = null;
        private const Int32 kOriginalColorCount = 7;
        private const Int32 kMaxColorCount = 13;

        internal Color CurrentColor
        {
            // Yields null when nothing is selected or the selection is not a RibbonColorItem.
            get { return (Current as RibbonColorItem)?.Color; }
            set
            {
                RibbonColorItem colorItem = new RibbonColorItem(value);
                AddColorItem(colorItem);
                Current = colorItem;
            }
        }

        protected override void OnInitialized(Object sender, EventArgs e)
        {
            base.OnInitialized(sender, e);

            InitializeItems();

            // Add our custom menu item to select custom colors
            RibbonMenuItem colorSelectItem = new RibbonMenuItem();
            colorSelectItem.Text = Resources.Resources.COLOR_COMBO_SELECT_COLOR;
            colorSelectItem.CommandHandler = new ColorSelectorCommand(this);
            this.MenuItems.Add(colorSelectItem);

            Binding binding = new Binding();
            binding.Source = m_Colors;
            this.ItemsBinding = binding;
        }

        private void InitializeItems()
        {
            m_Colors = new ObservableCollection<RibbonColorItem>();

            for(short i = 1; i <= kOriginalColorCount; i++)
                m_Colors.Add(new RibbonColorItem(Color.FromColorIndex(ColorMethod.ByAci, i)));
        }

        private void AddColorItem(RibbonColorItem item)
        {
            // Contains relies on RibbonColorItem equality; a new color goes at index 7, so the
            // newest custom color sits first after the fixed ones.
            if(!m_Colors.Contains(item))
                m_Colors.Insert(kOriginalColorCount, item);

            // Each call adds at most one item, so one removal suffices: a 14th entry at index 13,
            // the oldest custom color, is dropped.
            if(m_Colors.Count > kMaxColorCount)
                m_Colors.RemoveAt(kMaxColorCount);
        }
    }


    class ColorSelectorCommand : System.Windows.Input.ICommand
    {
        private RibbonColorCombo m_Combo;
        private ColorDialog m_ColorSelector;

        public event EventHandler CanExecuteChanged;

        public ColorSelectorCommand(RibbonColorCombo combo)
        {
            m_Combo = combo;
            m_ColorSelector = new ColorDialog();
            m_ColorSelector.SetDialogTabs(ColorDialog.ColorTabs.ACITab);
            m_ColorSelector.IncludeByBlockByLayer = false;
        }

        public bool CanExecute(Object parameter)
        {
            return m_Combo != null;
        }

        public void Execute(Object parameter)
        {
            // Seeds the dialog with the current selection; if the dialog is cancelled the combo is
            // left unchanged.
            m_ColorSelector.Color = m_Combo.CurrentColor;
            if(m_ColorSelector.ShowModal().GetValueOrDefault())
            {
                m_Combo.CurrentColor = m_ColorSelector.Color;
            }

            // This causes this command to be re-evaluate
            // The original command's menu should be enabled
            if(CanExecuteChanged != null)
                CanExecuteChanged(this, new EventArgs());
        }
    }
}
