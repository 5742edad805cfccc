/*
 * Checks whole conversions end to end: each test builds a label file with TestLabels.Make,
 * optionally altering its tables with the SQL statements it passes, converts it, and inspects the
 * written labx XML or the converter's static results. Because the converter keeps its last output
 * path and error list in static fields, the tests share one xUnit collection, which keeps them
 * from running in parallel.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using Converter = LabelV6Converter.LabelV6Converter;

namespace LabelV6Converter.Tests
{
    /// <summary>
    /// Any other test class touching the converter must join this collection, or parallel runs
    /// could mix their static state.
    /// </summary>
    [Collection("Converter state")]
    public class ConversionTests
    {
        [Fact]
        public void WritesTheLabxBesideTheLabelAndNumbersTheNextOne()
        {
            // The first conversion writes beside.labx next to the label; converting again must not
            // overwrite it and picks beside (1).labx instead.
            string label = TestLabels.Make("beside");
            TestLabels.Convert(label);
            Assert.True(File.Exists(Path.Combine(TestLabels.Folder, "beside.labx")));

            TestLabels.Convert(label);
            Assert.Equal(Path.Combine(TestLabels.Folder, "beside (1).labx"), Converter.sConvertedFilePath);
            Assert.True(File.Exists(Converter.sConvertedFilePath));

            // Parentheses that hold no number stay part of the name, so the counter is appended
            // after them.
            label = TestLabels.Make("draft (v2)");
            TestLabels.Convert(label);
            TestLabels.Convert(label);
            Assert.Equal(Path.Combine(TestLabels.Folder, "draft (v2) (1).labx"), Converter.sConvertedFilePath);

            // The second conversion of copy(9) is expected as copy (10).labx, so a trailing (9) is
            // incremented rather than kept; deleting copy (10).labx first keeps a file left by an
            // earlier run from pushing the number on.
            label = TestLabels.Make("copy(9)");
            File.Delete(Path.Combine(TestLabels.Folder, "copy (10).labx"));
            TestLabels.Convert(label);
            TestLabels.Convert(label);
            Assert.Equal(Path.Combine(TestLabels.Folder, "copy (10).labx"), Converter.sConvertedFilePath);
        }

        [Fact]
        public void ConvertsShapes()
        {
            // The line spans 3 by 4 units, so its angle is atan(4/3), about 53.13 degrees, written
            // as 53.
            XElement labx = TestLabels.Convert(TestLabels.Make("shapes",
                "UPDATE AtomBucket SET fLeft = 0, fTop = 0, fWidth = 3, fHeight = 4 WHERE sName = 'Line1'",
                "UPDATE AtomBucket SET nDrawMode = 7 WHERE sName = 'Ellipse1'"));

            XElement line = TestLabels.Item(labx, "Line1");
            Assert.Equal("53", (string)line.Element("Degrees"));
            Assert.Equal("482", (string)line.Element("Width"));

            XElement rectangle = TestLabels.Item(labx, "Rectangle1").Element("Rectangle");
            Assert.Equal("#FF0000", (string)rectangle.Element("GraphicForecolor"));
            Assert.Equal("Dash", (string)rectangle.Element("GraphicDrawStyle"));
            Assert.Equal("Solid", (string)rectangle.Element("GraphicFillStyle"));

            // nDrawMode 7 is not carried over: the ellipse is written with CopyPen and the reset
            // is logged as a warning.
            XElement ellipse = TestLabels.Item(labx, "Ellipse1").Element("Ellipse");
            Assert.Equal("#0000FF", (string)ellipse.Element("GraphicForecolor"));
            Assert.Equal("#FFFFFF", (string)ellipse.Element("GraphicBackground"));
            Assert.Equal("Dot", (string)ellipse.Element("GraphicDrawStyle"));
            Assert.Equal("Cross", (string)ellipse.Element("GraphicFillStyle"));
            Assert.Equal("CopyPen", (string)ellipse.Element("GraphicDrawMode"));
            Assert.True(TestLabels.Warned("Ellipse1: DrawMode reset"));
        }

        [Fact]
        public void ConvertsTextDataSourcesStringBuildersAndRotation()
        {
            XElement labx = TestLabels.Convert(TestLabels.Make("text",
                "INSERT INTO AtomBucket (nType, nIndex, sName, nSVType, nDTVal, nDT4Mat_D, fWidth, fHeight) VALUES (5, 10, 'Date1', 3, 0, 2, 1, 0.2)",
                "INSERT INTO AtomBucket (nType, nIndex, sName, sSValue, sPreString, sPostString, fWidth, fHeight) VALUES (5, 11, 'Qty1', '5', 'Qty: ', ' pcs', 1, 0.2)",
                "INSERT INTO AtomBucket (nType, nIndex, sName, sSValue, nRotation, fLeft, fTop, fWidth, fHeight) VALUES (5, 12, 'Turned1', 'Up', 1, 1, 1, 1, 0.5), (5, 17, 'Turned3', 'Down', 3, 1, 1, 1, 0.5)",
                "INSERT INTO AtomBucket (nType, nIndex, sName, sSValue, sSFormat, fWidth, fHeight) VALUES (5, 13, 'Price1', '2', '0.00', 1, 0.2)",
                "INSERT INTO AtomBucket (nType, nIndex, sName, sSValue, sPostString, nSubSMode) VALUES (5, 14, 'Part.0', 'A', '!', 0), (5, 15, 'Part.1', 'B', NULL, 1), (5, 16, 'Part2', 'C', NULL, 0)",
                "INSERT INTO AtomBucket (nType, nIndex, sName, nSVType, nSerialAlphaCharSet) VALUES (5, 18, 'Alpha3', 6, 3), (5, 19, 'Alpha4', 6, 4)"));

            // Serial1 comes from the base label; MappedType must match the exact spelling the
            // converter writes.
            XElement serial = TestLabels.Item(labx, "Serial1");
            Assert.Equal("SerialNumer", (string)serial.Element("MappedType"));
            XElement serialNumber = serial.Descendants("SerialNumber").Single();
            Assert.Equal("1000", (string)serialNumber.Element("StartAtSeed"));
            Assert.Equal("5", (string)serialNumber.Element("Step"));
            // nSerialAlphaCharSet 3 gives an upper-case seed and rollover, 4 a lower-case one.
            XElement alpha = TestLabels.Item(labx, "Alpha3").Descendants("SerialAlpha").Single();
            Assert.Equal("A Z", (string)alpha.Element("StartAtSeed") + " " + (string)alpha.Element("RolloverAfterNumber"));
            alpha = TestLabels.Item(labx, "Alpha4").Descendants("SerialAlpha").Single();
            Assert.Equal("a z", (string)alpha.Element("StartAtSeed") + " " + (string)alpha.Element("RolloverAfterNumber"));

            XElement dateTime = TestLabels.Item(labx, "Date1").Descendants("DateTime").Single();
            Assert.Equal("Date", (string)dateTime.Element("Includes"));
            Assert.Equal("Short Date", (string)dateTime.Element("DateFormat"));

            // Pre-string, value and post-string become three builder items in that order.
            XElement quantity = TestLabels.Item(labx, "Qty1");
            Assert.Equal("StringBuilder", (string)quantity.Element("MappedType"));
            var parts = quantity.Descendants("MyStringBuilderItem")
                                .Select(i => (string)i.Element("Position") + ":" + (string)i.Descendants("DisplayValue").Single())
                                .ToArray();
            Assert.Equal(new[] { "1:Qty: ", "2:5", "3: pcs" }, parts);
            // Part.0 and Part.1 are joined into one builder, and Part.0's post-string '!' comes
            // after both values.
            parts = TestLabels.Item(labx, "Part.0").Descendants("MyStringBuilderItem")
                              .Select(i => (string)i.Element("Position") + ":" + (string)i.Descendants("DisplayValue").Single())
                              .ToArray();
            Assert.Equal(new[] { "1:A", "2:B", "3:!" }, parts);

            // With 96 per unit, the 1 by 0.5 box at (1, 1) is 96 by 48 at (96, 96) with its centre
            // at (144, 120). Rotation code 1 gives -90 degrees and swaps the sides to 48 by 96,
            // and keeping the centre puts the left at 144 - 24 = 120 and the top at 120 - 48 = 72.
            XElement turned = TestLabels.Item(labx, "Turned1");
            Assert.Equal("-90", (string)turned.Element("Degrees"));
            Assert.Equal(48f, (float)turned.Element("Width"));
            Assert.Equal(96f, (float)turned.Element("Height"));
            Assert.Equal(72f, (float)turned.Element("Top"));
            Assert.Equal(120f, (float)turned.Element("Left"));
            // Code 3 gives -270 degrees and the same swapped box, since a three-quarter turn also
            // exchanges width and height.
            XElement turned3 = TestLabels.Item(labx, "Turned3");
            Assert.Equal("-270", (string)turned3.Element("Degrees"));
            Assert.Equal(72f, (float)turned3.Element("Top"));
            Assert.Equal(120f, (float)turned3.Element("Left"));

            Assert.Equal("0.00", (string)TestLabels.Item(labx, "Price1").Descendants("FormattingString").Single());
        }

        [Fact]
        public void ConvertsBarcodes()
        {
            // The three type-1011 rows attach to Maxi1 by nParent 21, its nIndex, and nProtonID
            // picks the field each one fills.
            XElement labx = TestLabels.Convert(TestLabels.Make("barcodes",
                "INSERT INTO AtomBucket (nType, nIndex, sName, sSValue, nBcSym) VALUES (6, 20, 'Odd128C', '12345', 24)",
                "INSERT INTO AtomBucket (nType, nIndex, sName, nBcSym, nBcMaxiMode, fHeight) VALUES (6, 21, 'Maxi1', 13, 2, 1)",
                "INSERT INTO AtomBucket (nType, nParent, nProtonID, sSValue) VALUES (1011, 21, 1, '001'), (1011, 21, 2, '840'), (1011, 21, 3, '12345')"));

            Assert.Equal("Code128", (string)TestLabels.Item(labx, "Barcode1").Descendants("Symbology").Single());

            // The value 12345 has an odd number of digits; the symbology stays Code128 with the
            // character set switched to Auto and a warning.
            XElement odd = TestLabels.Item(labx, "Odd128C").Element("Barcode");
            Assert.Equal("Code128", (string)odd.Element("Symbology"));
            Assert.Equal("Auto", (string)odd.Element("Code128CharSet"));
            Assert.True(TestLabels.Warned("Odd128C: Code 128 'C' switched to Code 128 'Auto'"));

            XElement maxi = TestLabels.Item(labx, "Maxi1").Element("Barcode");
            Assert.Equal("MaxiCode", (string)maxi.Element("Symbology"));
            Assert.Equal("false", (string)maxi.Element("ShowInCaption"));
            // The five-digit postal code is padded with zeros to nine digits.
            Assert.Equal("123450000", (string)maxi.Element("PostalCode"));
            Assert.Equal("840", (string)maxi.Element("CountryCode"));
            Assert.Equal("001", (string)maxi.Element("ClassOfService"));
            // fHeight 1 is not copied through; the written height and width are fixed
            // expectations.
            Assert.Equal(0.85f, (float)maxi.Element("Height"));
            Assert.Equal(0.012992126f, (float)maxi.Element("Width"));
        }

        [Fact]
        public void EncodesStoredPicturesAndGivesThePlaceholderOtherwise()
        {
            XElement labx = TestLabels.Convert(TestLabels.Make("pictures",
                "INSERT INTO AtomBucket (nType, nIndex, sName, PictureData) VALUES (7, 30, 'Stored1', X'89504E47')"));

            // The four stored bytes come back base64-encoded, which gives eight characters ending
            // in padding; Picture1, with no stored data, gets the placeholder image.
            Assert.Equal("iVBORw==", (string)TestLabels.Item(labx, "Stored1").Descendants("GraphicEncodedImage").Single());
            Assert.StartsWith("iVBORw0KGgoAAAANSUhEUgAAAJAAAAAS", (string)TestLabels.Item(labx, "Picture1").Descendants("GraphicEncodedImage").Single());
        }

        [Fact]
        public void ConvertsCsvAndOdbcDataSourcesAndJoins()
        {
            XElement csvLabx = TestLabels.Convert(TestLabels.Make("csv"));
            Assert.Equal("Active", (string)csvLabx.Descendants("Sort").Single(s => (string)s.Element("Name") == "Sort1").Element("Status"));
            XElement csv = csvLabx.Descendants("DataSource").Single();
            Assert.Equal("CSV", (string)csv.Element("SourceTypeValue"));
            // FileNamePath keeps the full path and FileName only its last segment.
            Assert.Equal("/data/items.csv", (string)csv.Element("FileNamePath"));
            Assert.Equal("items.csv", (string)csv.Element("FileName"));

            XElement odbc = TestLabels.Convert(TestLabels.Make("odbc",
                "UPDATE ExtDataSrc5 SET lDataSourceType = 13, sDataSource = 'ODBC;DSN=Inventory;APP=Labeler;UID=sa;PWD=secret;', sRecordSource = 'dbo.Items'",
                "INSERT INTO Links VALUES ('dbo.Items', 'SKU', 'dbo.Stock', 'ItemSKU')"));
            XElement source = odbc.Descendants("DataSource").Single();
            Assert.Equal("ODBC", (string)source.Element("SourceTypeValue"));
            // The ODBC prefix, the APP entry and the trailing semicolon are dropped, and DSN and
            // UID are rewritten as Dsn and uid; the DSN alone becomes FileNamePath, and a label
            // with links names its source Link results.
            Assert.Equal("Dsn=Inventory;uid=sa;PWD=secret", (string)source.Element("ConnectionString"));
            Assert.Equal("Inventory", (string)source.Element("FileNamePath"));
            Assert.Equal("Link results", (string)source.Element("FileName"));
            XElement join = odbc.Descendants("JoinItems").Elements("Tables").Single();
            // Schema prefixes such as dbo. are stripped from both table names of the join.
            Assert.Equal("Items", (string)join.Element("TableFrom"));
            Assert.Equal("Stock", (string)join.Element("TableTo"));
            Assert.Equal("ItemSKU", (string)join.Element("TableToColumnName"));

            odbc = TestLabels.Convert(TestLabels.Make("odbc",
                "UPDATE ExtDataSrc5 SET lDataSourceType = 13, sDataSource = 'ODBC;DSN=Inventory;UID=sa;PWD=secret;', sRecordSource = 'dbo.Items'"));
            // Without an APP entry or links the connection string comes out the same.
            Assert.Equal("Dsn=Inventory;uid=sa;PWD=secret", (string)odbc.Descendants("ConnectionString").Single());

            var links = Converter.LoadLabel(TestLabels.Make("links", "INSERT INTO Links VALUES ('Items', 'SKU', 'dbo.Stock', 'ItemSKU'), ('Stock', 'Bin', 'Bin', 'Bin')")).Links;
            // Called directly with the loaded Links table, the field is prefixed with Link results
            // and the table name.
            Assert.Equal("Link results.Stock.Qty", Converter.computeFieldName("Stock", links, "Qty", 1, "true", "ODBC"));
        }

        [Fact]
        public void ConvertsALabelWithoutADataSourceOrPageLayout()
        {
            // With both tables emptied, the source type and layout type come out empty, objects
            // still convert, and no Error-level entry is recorded.
            XElement labx = TestLabels.Convert(TestLabels.Make("bare", "DELETE FROM ExtDataSrc5", "DELETE FROM PageLayout"));
            Assert.Equal("", (string)labx.Descendants("SourceTypeValue").Single());
            Assert.Equal("", (string)labx.Element("Layout").Element("Type"));
            Assert.Equal("Text1", (string)TestLabels.Item(labx, "Text1").Element("ObjectName"));
            Assert.DoesNotContain(Converter.listConversionErrors, e => e.ErrorLevel == WaspConversionError.WaspConversionErrorLevel.Error);
        }

        [Fact]
        public void ConvertsFiltersLeavingOutBlankComparisons()
        {
            // The update marks the base filter's Qty rows as OR; Filter1 gains a final Qty = 1
            // row, and Filter2 holds only an IsBlank comparison with an empty right-hand value.
            XElement labx = TestLabels.Convert(TestLabels.Make("filters",
                "UPDATE FilterNew SET Logical = 'OR' WHERE LVal = 'Qty'",
                "INSERT INTO FilterNew VALUES ('Filter1', 'items#csv', '', 'Qty', '=', '1', '', '(End)')",
                "INSERT INTO FilterNew VALUES ('Filter2', 'items#csv', '', 'SKU', 'IsBlank', '', '', '(End)')",
                "UPDATE FSCriteria SET \"Default\" = 0",
                "INSERT INTO FSCriteria VALUES ('Filter2', 2, 1)"));

            // Filter2 is left out, so only Filter1 is written, and its rows group as Or(And(SKU <>
            // A1, Qty > 5), Qty = 1), AND binding tighter than OR. Member types follow the column:
            // String for SKU and Int32 for Qty.
            XElement filter = labx.Element("Filters").Elements("Filter").Single();
            Assert.Equal("Filter1", (string)filter.Element("Key"));
            XElement or = filter.Element("Values").Element("FilterDescriptors").Element("FilterDescriptor");
            Assert.Equal("Or", (string)or.Element("LogicalOperator"));
            XElement[] orChildren = or.Element("FilterDescriptors").Elements("FilterDescriptor").ToArray();
            Assert.Equal("And", (string)orChildren[0].Element("LogicalOperator"));
            var andLeaves = orChildren[0].Element("FilterDescriptors").Elements("FilterDescriptor")
                                         .Select(l => (string)l.Element("Member") + " " + (string)l.Element("MemberType") + " " + (string)l.Element("Operator") + " " + (string)l.Element("Value"));
            Assert.Equal(new[] { "SKU System.String IsNotEqualTo A1", "Qty System.Int32 IsGreaterThan 5" }, andLeaves);
            Assert.Equal("IsEqualTo", (string)orChildren[1].Element("Operator"));

            Assert.True(TestLabels.Warned("Data Source Filter"));
            // Filter2 is now the only default in FSCriteria but was left out; the written
            // selection is still 1, and a Data Source Filter warning is expected.
            Assert.Equal("1", (string)labx.Element("SelectedFilter"));

            // Parentheses open a nested group: SKU <> A1 OR Qty > 5 AND (Qty = 1 OR SKU = 'B 2')
            // nests as shown, and the quotes around B 2 are removed.
            labx = TestLabels.Convert(TestLabels.Make("grouping",
                "DELETE FROM FilterNew",
                "INSERT INTO FilterNew VALUES ('Filter1', 'items#csv', '', 'SKU', '<>', 'A1', '', 'OR'), ('Filter1', 'items#csv', '', 'Qty', '>', '5', '', 'AND'), " +
                "('Filter1', 'items#csv', '(', 'Qty', '=', '1', '', 'OR'), ('Filter1', 'items#csv', '', 'SKU', '=', '''B 2''', ')', '(End)')"));
            Assert.Equal("Or(SKU IsNotEqualTo A1,And(Qty IsGreaterThan 5,Or(Qty IsEqualTo 1,SKU IsEqualTo B 2)))",
                         Describe(labx.Descendants("FilterDescriptor").First()));
        }

        /// <summary>
        /// Renders a descriptor tree as text: a leaf as member, operator and value, a group as its
        /// operator around its children, recursively.
        /// </summary>
        static string Describe(XElement descriptor)
        {
            if (descriptor.Element("LogicalOperator") == null)
            {
                return (string)descriptor.Element("Member") + " " + (string)descriptor.Element("Operator") + " " + (string)descriptor.Element("Value");
            }
            return (string)descriptor.Element("LogicalOperator") + "(" + string.Join(",", descriptor.Element("FilterDescriptors").Elements("FilterDescriptor").Select(Describe)) + ")";
        }

        [Fact]
        public void ConvertsPrintPropertiesAndWarnsOfVersionAndUnit()
        {
            // A major version of 5 and nUnits 6 each produce a warning; with bPhoneBook set the
            // printing order is expected as down, then across.
            XElement labx = TestLabels.Convert(TestLabels.Make("printing",
                "UPDATE Project SET nLABFileVersion_Major = 5, bPhoneBook = 1",
                "UPDATE Units SET nUnits = 6"));

            XElement print = labx.Element("PrintProperties");
            Assert.Equal("Label Printer", (string)print.Element("PrinterName"));
            Assert.Equal("Down, then across", (string)print.Element("PrintingOrder"));
            Assert.True(TestLabels.Warned("Label created before version 6"));
            Assert.True(TestLabels.Warned("Unit: changed to Inches"));
        }

        [Fact]
        public void RecordsAMissingOrUnreadableLabelAsAConnectionIssue()
        {
            // One path does not exist and the other holds plain text, so neither can be opened as
            // a label.
            string missing = Path.Combine(TestLabels.Folder, "missing.lab");
            string notADatabase = Path.Combine(TestLabels.Folder, "notalabel.lab");
            Directory.CreateDirectory(TestLabels.Folder);
            File.Delete(missing);
            File.WriteAllText(notADatabase, "not a label");

            foreach (string label in new[] { missing, notADatabase })
            {
                // Whatever ConvertLabelFile throws is discarded; the test checks only the recorded
                // error and that no labx was written beside the label.
                Record.Exception(() => Converter.ConvertLabelFile(label));
                Assert.Contains(Converter.listConversionErrors, e => e.ErrorMessage == "Connection issue in reading .lab file in LoadLabel(" + label + ")");
                Assert.False(File.Exists(Path.ChangeExtension(label, ".labx")));
            }
        }
    }
}
