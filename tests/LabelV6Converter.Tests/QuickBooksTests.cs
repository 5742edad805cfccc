/*
 * Converts a label whose data source is switched to a Customer record source and checks the filter
 * fields written to the labx. Name keeps its name, and MyField, which the schema does not define,
 * gets a _CUST suffix. Type codes 10 and 3 become String and Int32.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;
using Converter = LabelV6Converter.LabelV6Converter;

namespace LabelV6Converter.Tests
{
    [Collection("Converter state")]
    public class QuickBooksTests
    {
        [Fact]
        public void MarksFilterFieldsThatQuickBooksDoesNotDefine()
        {
            // qb_interface_schema is static, so it is cleared here to keep a value from an earlier
            // test out of this one.
            Converter.qb_interface_schema = null;
            XElement labx = TestLabels.Convert(TestLabels.Make("quickbooks",
                "UPDATE ExtDataSrc5 SET lDataSourceType = 0, sDataSource = '', sRecordSource = 'Customer', sFileExtensions = ''",
                "DELETE FROM Fields",
                "INSERT INTO Fields VALUES ('Customer: Name', 'Name', '10'), ('Customer: MyField', 'MyField', '3'), ('Invoice: TxnNumber', 'TxnNumber', '3')",
                "DELETE FROM FilterNew",
                "INSERT INTO FilterNew VALUES ('Filter1', 'Customer', '', 'Name', '=', 'Acme', '', 'AND'), ('Filter1', 'Customer', '', 'MyField', '>', '2', '', 'AND'), " +
                "('Filter1', 'Invoice', '', 'TxnNumber', '>', '3', '', '(End)')"));

            Assert.Equal("QuickBooks", (string)labx.Descendants("SourceTypeValue").Single());
            var members = labx.Element("Filters").Descendants("FilterDescriptor").Where(d => d.Element("Member") != null)
                              .Select(d => (string)d.Element("Member") + " " + (string)d.Element("MemberType"));
            Assert.Equal(new[] { "Name System.String", "MyField_CUST System.Int32", "TxnNumber System.Int32" }, members);
        }
    }
}
