namespace Autodesk.Civil.UIWindows.ApplicationServices
{
    /// <summary>
    /// The add-in's application object. UIBindings is the source the ribbon bindings read, as in
    /// "CommonProperties.RehabCorridorName".
    /// </summary>
    public static class Application
    {
        public static UIBindings UIBindings { get; } = new UIBindings();
    }

    public class UIBindings
    {
        public Data.CommonProperties CommonProperties { get; } = new Data.CommonProperties();
    }
}
