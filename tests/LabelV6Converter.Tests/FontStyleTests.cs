/*
 * Converts one label whose four text objects differ only in font family and italic flag, then
 * checks each GraphicFontStyle: an italic serif family gives Italic, while an italic sans family
 * or a family that is not installed gives Oblique, and a non-italic object stays Normal.
 */
using System.Xml.Linq;
using Xunit;

namespace LabelV6Converter.Tests
{
    [Collection("Converter state")]
    public class FontStyleTests
    {
        [Fact]
        public void ItalicBecomesTheInstalledFamilysSlantedFace()
        {
            XElement labx = TestLabels.Convert(TestLabels.Make("fonts",
                "INSERT INTO AtomBucket (nType, nIndex, sName, sSValue, sFontName, bFontItalic) VALUES " +
                "(5, 40, 'Serif1', 'a', 'DejaVu Serif', 1), (5, 41, 'Sans1', 'b', 'DejaVu Sans', 1), " +
                "(5, 42, 'Missing1', 'c', 'No Such Family', 1), (5, 43, 'Upright1', 'd', 'DejaVu Serif', 0)"));

            Assert.Equal("Italic", Style(labx, "Serif1"));
            Assert.Equal("Oblique", Style(labx, "Sans1"));
            Assert.Equal("Oblique", Style(labx, "Missing1"));
            Assert.Equal("Normal", Style(labx, "Upright1"));
        }

        static string Style(XElement labx, string objectName)
        {
            // This fails if the object is absent or repeated, since Item uses Single.
            return (string)TestLabels.Item(labx, objectName).Element("StaticText").Element("GraphicFontStyle");
        }
    }
}
