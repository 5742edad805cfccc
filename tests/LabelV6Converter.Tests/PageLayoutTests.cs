/*
 * Checks how a converted label's page layout is recorded in the shared PageLayouts.xml. A new
 * layout is added with a warning, an identical layout is not added again, and a differing layout
 * is added under a suffixed type. A second test points the registry at an older install whose
 * layouts.mdb supplies the layout. The constructor clears both the file and that registry key, so
 * each test starts with nothing stored.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;
using Wasp.Utility;
using Xunit;

namespace LabelV6Converter.Tests
{
    [Collection("Converter state")]
    public class PageLayoutTests
    {
        const string V6Key = @"SOFTWARE\Wow6432Node\Wasp Technologies\Labeler";

        static readonly string CommonLayouts = WaspHelpers.GetCommonAppDataPath() + "PageLayouts.xml";

        /// <summary>
        /// This runs before every test, and the false argument lets the key deletion succeed when
        /// the key does not exist.
        /// </summary>
        public PageLayoutTests()
        {
            File.Delete(CommonLayouts);
            Registry.LocalMachine.DeleteSubKeyTree(V6Key, false);
        }

        static XElement[] StoredLayouts(string type)
        {
            return XElement.Load(CommonLayouts).Elements("PageLayout")
                           .Where(l => (string)l.Element("Family") == "Avery" && (string)l.Element("Type") == type).ToArray();
        }

        [Fact]
        public void RegistersNewIdenticalAndVariantLayouts()
        {
            // The number of stored entries per layout depends on the current culture: one when its
            // LCID is 1033, two otherwise.
            int copies = CultureInfo.CurrentCulture.LCID == 1033 ? 1 : 2;

            XElement labx = TestLabels.Convert(TestLabels.Make("layout"));
            Assert.Equal("5160", (string)labx.Element("Layout").Element("Type"));
            Assert.Equal(copies, StoredLayouts("5160").Length);
            Assert.True(TestLabels.Warned("Page Layout"));

            TestLabels.Convert(TestLabels.Make("layout"));
            Assert.Equal(copies, StoredLayouts("5160").Length);

            // A width of 3 differs from the stored 5160, so the layout is stored again as 5160(1)
            // and the original is left in place.
            labx = TestLabels.Convert(TestLabels.Make("layout", "UPDATE PageLayout SET LabelWidth = 3"));
            Assert.Equal("5160(1)", (string)labx.Element("Layout").Element("Type"));
            Assert.Equal(copies, StoredLayouts("5160(1)").Length);
            Assert.Equal("3", (string)StoredLayouts("5160(1)")[0].Element("LabelWidth"));

            // Storing a 5161 layout with 0.3 horizontal spacing must not change the unchanged
            // label's own spacing, which stays 0.125.
            TestLabels.Convert(TestLabels.Make("spaced", "UPDATE PageLayout SET Type = '5161', SpaceHorz = 0.3"));
            labx = TestLabels.Convert(TestLabels.Make("layout"));
            Assert.Equal("0.125", (string)labx.Descendants("layout_Horizontal").Single());
        }

        [Fact]
        public void TakesTheLayoutFromTheOlderInstallsLayoutsMdb()
        {
            string install = Path.Combine(TestLabels.Folder, "v6install");
            Directory.CreateDirectory(install);
            string layouts = Path.Combine(install, "layouts.mdb");
            File.Delete(layouts);
            TestLabels.Execute(layouts,
                "CREATE TABLE PageLayout (LCID INT, Family TEXT, Type TEXT, Description TEXT, Across SMALLINT, Down SMALLINT, MarginTop REAL, MarginLeft REAL, SpaceHorz REAL, SpaceVert REAL, LabelWidth REAL, LabelHeight REAL, RoundedBorder BIT);" +
                "INSERT INTO PageLayout VALUES (1033, 'Avery', '5160', 'Address labels', 3, 10, 0.5, 0.19, 0.12, 0, 2.63, 1, 0)");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(V6Key))
            {
                key.SetValue("Path", install);
            }
            try
            {
                TestLabels.Convert(TestLabels.Make("mdblayout"));
                XElement stored = StoredLayouts("5160")[0];
                Assert.Equal("Address labels", (string)stored.Element("Description"));
                Assert.Equal("2.63", (string)stored.Element("LabelWidth"));
                Assert.Equal("0", (string)stored.Element("RoundedBorder"));
                Assert.False(TestLabels.Warned("Page Layout"));
            }
            finally
            {
                // This runs even when an assertion fails, so later tests never find the install
                // path.
                Registry.LocalMachine.DeleteSubKeyTree(V6Key, false);
            }
        }
    }
}
