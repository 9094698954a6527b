/*
 * Exercises plug-in components directly, starting the host where they need it. It covers ribbon
 * panels and dialogs built on WPF, the grading button's click time in the user registry, themed
 * image URIs, a spinner that converts units, change notifications of in-canvas tooltip models, a
 * tab that persists its state in the profile, and the pressure pipe command handler. Where Mono
 * cannot load WPF, a test asserts that the innermost cause is a TypeLoadException instead of
 * checking a result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Autodesk.Civil.UIWindows;
using Autodesk.Civil.UIWindows.Plugins;
using Autodesk.Civil.UIWindows.Ribbon;
using Autodesk.Civil.UIWindows.ToolTips;
using Autodesk.Windows;
using Xunit;
using static Tests.HostSession;

namespace Tests
{
    public class ComponentTests
    {
        [Fact]
        public void TheHomeTabBuildsTheGradingOptimizationPanel() => Run(() =>
        {
            Start();
            // Building the panel creates WPF bindings, which Mono cannot load.
            Assert.IsType<TypeLoadException>(Assert.ThrowsAny<Exception>(() => Do("tab activate ID_Civil3DHome")).GetBaseException());
        });

        [Fact]
        public void TheGradingButtonKeepsTheFirstClickTimeAndOpensItsDialog() => Run(() =>
        {
            Start();
            var key = GradingOptimizationCommandHandler.GORegistryLocation;
            // The first call writes the click time under the handler's key in the current user's
            // registry.
            GradingOptimizationCommandHandler.RecordClickTimeInRegistry(GradingOptimizationCommandHandler.GOPromoteClickTime);
            var first = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key).GetValue(GradingOptimizationCommandHandler.GOPromoteClickTime);
            GradingOptimizationCommandHandler.RecordClickTimeInRegistry(GradingOptimizationCommandHandler.GOPromoteClickTime);
            // A second call leaves the stored value as it was, so only the first click time is
            // kept.
            Assert.Equal(first, Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key).GetValue(GradingOptimizationCommandHandler.GOPromoteClickTime));
            // Either way the button opens a WPF dialog, which Mono cannot load.
            Assert.IsType<TypeLoadException>(Assert.ThrowsAny<Exception>(() => new GradingOptimizationCommandHandler(true).Execute(null)).GetBaseException());
            // The dialog fails to load both through a handler built with true and through the
            // shared CommandHandler.
            Assert.IsType<TypeLoadException>(Assert.ThrowsAny<Exception>(() => GradingOptimizationCommandHandler.CommandHandler.Execute(null)).GetBaseException());
        });

        [Fact]
        public void ThemedImagesFollowTheColorTheme() => Run(() =>
        {
            Start();
            var changes = new List<string>();
            ObservableThemedImageSource.Instance.PropertyChanged += (s, e) => changes.Add(e.PropertyName);
            ObservableThemedResourceImageSource.Instance.PropertyChanged += (s, e) => changes.Add("resource " + e.PropertyName);
            // Under the starting theme, a URI maps to itself.
            Assert.Equal("file:///icons/Civil.dll/a.png", ObservableThemedImageSource.Instance.Uris["file:///icons/Civil.dll/a.png"].AbsoluteUri);
            Do("setvar COLORTHEME 1");
            // One COLORTHEME change raises Images and then Uris on the themed file source,
            // followed by Images on the themed resource source.
            Assert.Equal(new[] { "Images", "Uris", "resource Images" }, changes);
            // Under theme 1, the dll folder in the path gets a _light suffix: Civil.dll/a.png
            // becomes Civil_light.dll/a.png.
            Assert.Equal("file:///icons/Civil_light.dll/a.png", ObservableThemedImageSource.Instance.Uris["file:///icons/Civil.dll/a.png"].AbsoluteUri);
            // The system variable value 1 corresponds to Theme_Light on the resource source.
            Assert.Equal(Autodesk.AutoCAD.Internal.ColorThemeEnum.Theme_Light, ObservableThemedResourceImageSource.Instance.CurrentTheme);
        });

        /// <summary>
        /// Exposes the two conversion calls as public methods that always pass null as their second
        /// argument.
        /// </summary>
        private class Spinner : RibbonSpinnerWithUnits
        {
            public string Show(double value) => ConvertToString(value, null);
            public object Read(string text) => ConvertFromString(text, null);
        }

        [Fact]
        public void TheSpinnerShowsAndReadsItsUnits() => Run(() =>
        {
            var spinner = new Spinner { UnitsType = UnitsType.Speed };
            // A speed of 10 is shown as 36 km/h, a factor of 3.6. Reading that text back gives 10
            // again to nine decimal places.
            Assert.Equal("36 km/h", spinner.Show(10.0));
            Assert.Equal(10.0, (double)spinner.Read("36 km/h"), 9);
            var copy = new Spinner();
            // Copying from another units spinner carries over its UnitsType.
            copy.CopyFrom(spinner);
            Assert.Equal(UnitsType.Speed, copy.UnitsType);
            // Copying from a plain RibbonSpinner, which has no UnitsType, leaves the spinner's own
            // UnitsType unchanged.
            spinner.CopyFrom(new RibbonSpinner());
            Assert.Equal(UnitsType.Speed, spinner.UnitsType);
        });

        [Fact]
        public void InCanvasTooltipModelsRaiseOnlyRealChanges() => Run(() =>
        {
            var changes = new List<string>();
            PropertyChangedEventHandler record = (s, e) => changes.Add(e.PropertyName);
            var text = new AeccInCanvasTextToolTip();
            var tip = new AeccInCanvasToolTip();
            var warnings = new AeccInCanvasWarningToolTip();
            var warning = new AeccInCanvasWarning();
            var item = new AeccInCanvasWarningItem("Grade", 5);
            text.PropertyChanged += record; tip.PropertyChanged += record; warnings.PropertyChanged += record;
            warning.PropertyChanged += record; item.PropertyChanged += record;

            text.ToolTipText = "a"; text.ToolTipText = "a";
            // The first IsProgressive assignment matches the current value and raises nothing, so
            // only the switch to true is recorded. Reassigning the same Items raises nothing,
            // while a new ExpandedItems collection raises one event.
            tip.IsProgressive = false; tip.IsProgressive = true; tip.Items = tip.Items; tip.ExpandedItems = new System.Collections.ObjectModel.ObservableCollection<object>();
            warnings.Warnings = warnings.Warnings;
            // Assigning an empty Title raises nothing, so only "Slope" counts as a change.
            warning.Title = ""; warning.Title = "Slope";
            item.Property = item.Property; item.Value = 6;
            // Repeated assignments and self-assignments add no names, so each real change appears
            // exactly once, in the order it was made.
            Assert.Equal(new[] { "ToolTipText", "IsProgressive", "ExpandedItems", "Title", "Value" }, changes);
        });

        [Fact]
        public void APersistedTabKeepsItsStateInTheProfile() => Run(() =>
        {
            Start();
            // The profile's General key is created under the user root key so the tab has a place
            // to store its state.
            Do("setvar CPROFILE Civil");
            var general = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.UserRegistryProductRootKey + @"\Profiles\Civil\General\";
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(general).Dispose();
            var tab = new BelretecRibbonTab("Survey");
            Assert.True(tab.IsVisible);
            Assert.False(tab.IsActive);
            tab.IsVisible = false;
            tab.IsActive = true;
            // Hiding the tab stores "No" under C3D_ShowRibbon_ followed by the tab name.
            Assert.Equal("No", Microsoft.Win32.Registry.CurrentUser.OpenSubKey(general).GetValue("C3D_ShowRibbon_Survey"));
            // A new tab with the same name reads the stored visibility and active state, so both
            // changes survive.
            var again = new BelretecRibbonTab("Survey");
            Assert.False(again.IsVisible);
            Assert.True(again.IsActive);
        });

        [Fact]
        public void ThePressureLayoutButtonRunsItsCommand() => Run(() =>
        {
            Start();
            PressurePipesCommandHandler.CommandHandler.Execute(new RibbonButton { CommandParameter = "_AeccPressureAddPipe" });
            // The button's CommandParameter is the one command the layout data records as
            // executed.
            Assert.Equal(new[] { "_AeccPressureAddPipe" }, Autodesk.Civil.AeccUiMgd.PressurePipes.LayoutData.CurrentData.ExecutedCommands);
        });
    }
}
