/*
 * Tests of the contextual tab titles built from the selected objects. Each case adds objects,
 * selects them and re-shows the tab through TitleOf before reading its title. Selections use the
 * numbers objects get in order of addition within the session, so each later case depends on the
 * earlier adds.
 */
using Xunit;
using static Tests.HostSession;

namespace Tests
{
    public class TitleTests
    {
        /// <summary>
        /// Hiding and showing the tab after the lines have run makes the title read back the one
        /// set when the tab was shown for that selection.
        /// </summary>
        private static string TitleOf(string tabId, params string[] lines)
        {
            Do(lines);
            Do("tab hide " + tabId, "tab show " + tabId);
            return Tab(tabId).Title;
        }

        [Fact]
        public void ASelectedPointNamesTheContextualTab() => Run(() =>
        {
            Start();
            // A point with both number and name gives "number | name"; point 13 has no name, so
            // its title has no separator.
            Assert.Equal("COGO Point: 12 | A1", TitleOf("ID_ContextCogoPointSelectSingle", "add CogoPoint PointNumber=12 PointName=A1", "select 1"));
            Do("tab activate ID_ContextCogoPointSelectSingle", "add CogoPoint PointNumber=13", "select 2");
            Assert.Equal("COGO Point: 13", Tab("ID_ContextCogoPointSelectSingle").Title);
            // The name is set on database object 2 directly; the title is only checked after
            // opening another drawing and switching back to Drawing1.dwg.
            Obj<Autodesk.Civil.DatabaseServices.CogoPoint>(2).PointName = "B";
            Do("open other.dwg", "activate Drawing1.dwg");
            Assert.Equal("COGO Point: 13 | B", Tab("ID_ContextCogoPointSelectSingle").Title);
        });

        [Fact]
        public void TitlesFollowTheKindOfSelectedObject() => Run(() =>
        {
            Start();
            // Numbering runs on across cases: 1 and 2 are alignments, 3 to 5 label groups, 6 a
            // profile view with band group 7, 8 and 11 networks, up to the survey point 21.
            Assert.Equal("Offset Alignment: Edge", TitleOf("ID_ContextAlignmentSingleOffset", "add Alignment AlignmentType=Offset Name=Edge", "select 1"));
            Assert.Equal("Connected Alignment: C1", TitleOf("ID_ContextAlignmentSingleCurbReturn", "add Alignment AlignmentType=Curb IsConnectedAlignment=true Name=C1", "select 2"));
            // Groups 3 and 4 share one label type, so the title adds the display name; 3 with the
            // profile grade group 5 mixes types and leaves just "Labels".
            Assert.Equal("Labels - Station", TitleOf("ID_ContextLabelsAllSelections", "add LabelGroup LabelType=AlignmentStationLabel DisplayName=Station", "add LabelGroup LabelType=AlignmentStationLabel", "select 3 4"));
            Assert.Equal("Labels", TitleOf("ID_ContextLabelsAllSelections", "add LabelGroup LabelType=ProfileGradeLabel", "select 3 5"));
            // Selecting band label group 7 titles the tab after its profile view, object 6.
            Assert.Equal("Profile View: PV1", TitleOf("ID_ContextProfileViewSelectSingle", "add ProfileView Name=PV1", "add ProfileBandLabelGroup FeatureId=6", "select 7"));
            Assert.Equal("Pipe Networks: Storm", TitleOf("ID_ContextPipeNetworkSelect", "add Network Name=Storm", "add Pipe NetworkId=8", "add Structure NetworkId=8", "select 9 10"));
            // Pipes 9 and 12 belong to networks 8 and 11, so no single network name is added.
            Assert.Equal("Pipe Networks", TitleOf("ID_ContextPipeNetworkSelect", "add Network Name=Sanitary", "add Pipe NetworkId=11", "select 9 12"));
            Assert.Equal("Sample Line Group: SLG", TitleOf("ID_ContextSampleLineInSameSLGSelectMulti", "add SampleLineGroup Name=SLG", "add SampleLine GroupId=13", "select 14"));
            Assert.Equal("Intersection: IX1", TitleOf("ID_ContextIntersectionSelectSingle_TAG_CORRIDOR", "add Intersection Name=IX1", "add Alignment IntersectionId=15", "select 16"));
            Assert.Equal("Assembly: Road", TitleOf("ID_ContextAssemblySelectWithSubassemblies", "add Assembly Name=Road", "add Subassembly AssemblyId=17", "select 18"));
            // A section view whose name cannot be read gives the bare "Section View" title.
            Assert.Equal("Section View", TitleOf("ID_ContextSectionViewSelectSingle", "add SectionView NameError=unreadable", "add SectionBandLabelGroup FeatureId=19", "select 20"));
            Assert.Equal("Survey Point: 7", TitleOf("ID_ContextCogoPointSelectSingle", "add CogoPoint PointNumber=7 IsSurveyPoint=true", "select 21"));
        });
    }
}
