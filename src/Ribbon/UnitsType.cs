/*
 * Defines three unit kinds, numbered 0 to 2 in declaration order.
 */
namespace Autodesk.Civil.UIWindows.Ribbon
{
    public enum UnitsType
    {
        Distance,
        Speed,
        Station
    }
}
