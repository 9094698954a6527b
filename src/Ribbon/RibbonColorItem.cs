using Autodesk.AutoCAD.Colors;
using Autodesk.Windows;

namespace Autodesk.Civil.UIWindows.Ribbon
{
    /// <summary>
    /// One colour of the RibbonColorCombo. Two items are equal when their colours are, so the combo
    /// lists each colour once.
    /// </summary>
    public class RibbonColorItem : RibbonItem
    {
        public RibbonColorItem(Color color)
        {
            Color = color;
        }

        public Color Color { get; }

        public override bool Equals(object obj)
        {
            return obj is RibbonColorItem other && Equals(Color, other.Color);
        }

        public override int GetHashCode()
        {
            return Color?.GetHashCode() ?? 0;
        }
    }
}
