/*
 * Provides WPF value converters for ribbon bindings. One returns false when a ribbon tab's id ends
 * with any semicolon-separated id. One passes doubles and strings through DriveDataUtils. One maps
 * the STATUSBAR system variable to a boolean and inverts it on the way back. One wraps AutoCAD
 * colors in ribbon color items.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.Aec.UI.Ribbon;
using Autodesk.Civil.AeccUiMgd;
using Autodesk.Civil.UIWindows.Ribbon;
using Autodesk.Windows;
using RibbonTab = Autodesk.Windows.RibbonTab;

namespace Autodesk.Civil.UIWindows;

public class TabNotInTabListBoolean : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // A null value returns true. Otherwise the result turns false on the first listed id that
        // the tab id ends with, using ordinal comparison. Example: with parameter
        // "ID_Civil3DHome;ID_Civil3DView", a tab id of "X_ID_Civil3DView" gives false.
        bool returnValue = true;
        if (value != null)
        {
            RibbonTab? ribTab = value as RibbonTab ?? throw new ArgumentException("The value must be a RibbonTab!");
            string? strParams = parameter as string ?? throw new ArgumentException("The parameter must be a String!");
            string[] idArray = strParams.Split(';');
            foreach (string id in idArray)
            {
                if (ribTab.Id.EndsWith(id, StringComparison.Ordinal))
                {
                    returnValue = false;
                    break;
                }
            }
        }
        return returnValue;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}

public class PaletteToggleButtonConverter : CommandDrivenValueToBooleanConverter
{
    public PaletteToggleButtonConverter()
    {
    }
}

[ValueConversion(typeof(double), typeof(string))]
public class DriveUnitsConverter : IValueConverter
{
    public DriveUnitsConverter()
    {
    }

    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // A non-string parameter reaches DriveDataUtils as null. A null or non-double value makes
        // the unboxing cast throw.
        return DriveDataUtils.Convert(parameter as string, (double)value!);
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return DriveDataUtils.ConvertBack(parameter as string, value as string);
    }
}

public class DrawingStatusBarConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Values 2 and 3 give true; 0 and 1 give false.
        return System.Convert.ToInt16(value) >= 2;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // This ignores the incoming value and reads STATUSBAR, which must be a boxed short. It
        // then maps 0 to 3, 1 to 2, 2 to 1 and 3 to 0. Any other value comes back unchanged.
        short statusBar = (short)Application.UIBindings.SystemVariables["STATUSBAR"].Value!;
        switch (statusBar)
        {
            case 0:
                statusBar = 3;
                break;
            case 1:
                statusBar = 2;
                break;
            case 2:
                statusBar = 1;
                break;
            case 3:
                statusBar = 0;
                break;
        }
        return statusBar;
    }
}

[ValueConversion(typeof(Color), typeof(RibbonColorItem))]
public class ColorRibbonColorItemConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Null or non-Color input yields null instead of an item, and ConvertBack handles
        // non-items the same way.
        Color? color = value as Color;
        if (color == null)
        {
            return null!;
        }

        return new RibbonColorItem(color);
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        RibbonColorItem? ribbonColorItem = value as RibbonColorItem;
        if (ribbonColorItem == null)
        {
            return null!;
        }

        return ribbonColorItem.Color;
    }
}
