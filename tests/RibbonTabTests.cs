using Xunit;
using static Tests.HostSession;

namespace Tests
{
    public class RibbonTabTests
    {
        [Fact]
        public void ReadOnlyTinSurfaceDisablesBothSurfaceSplitButtons() => Run(() =>
        {
            Start();
            Do("add TinSurface Name=EG IsReadOnlyReferenceObject=true", "select 1", "tab activate ID_ContextSurfaceTin");
            foreach (var id in new[] { "AECC_AddSurfaceBreaklines", "AECC_AddSurfaceContours", "AECC_AddLineToSurface", "AECC_SmoothSurface" })
                Assert.False(Item("ID_ContextSurfaceTin", id).IsEnabled, id);
        });
    }
}
