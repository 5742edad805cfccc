/*
 * Helpers shared by the converter tests. Make builds a SQLite label file from sample-label.sql
 * plus extra statements, Convert runs the converter and loads the labx it reports, and Item and
 * Warned read the result and the converter's static error list.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Mono.Data.Sqlite;
using Converter = LabelV6Converter.LabelV6Converter;

namespace LabelV6Converter.Tests
{
    /// <summary>
    /// Builds labels in the stand-in label format from the example's schema and converts them.
    /// </summary>
    static class TestLabels
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "labelv6-tests");

        /// <summary>
        /// A fresh label holding the example, changed by the given SQL.
        /// </summary>
        public static string Make(string name, params string[] sql)
        {
            Directory.CreateDirectory(Folder);
            // Deletes every file whose name starts with the given name, including numbered outputs
            // such as program (1).labx, so each label starts from the sample alone.
            foreach (string old in Directory.GetFiles(Folder, name + "*"))
            {
                File.Delete(old);
            }
            string label = Path.Combine(Folder, name + ".lab");
            // The script is read relative to the working directory, and each extra statement then
            // runs in its own connection, in the order given.
            Execute(label, File.ReadAllText("sample-label.sql"));
            foreach (string statement in sql)
            {
                Execute(label, statement);
            }
            return label;
        }

        public static void Execute(string database, string sql)
        {
            using (var connection = new SqliteConnection("Data Source=" + database))
            {
                connection.Open();
                using (var command = new SqliteCommand(sql, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        public static XElement Convert(string label)
        {
            Converter.ConvertLabelFile(label);
            // The output path is read from the converter's static field, so the result belongs to
            // the most recent conversion.
            return XElement.Load(Converter.sConvertedFilePath);
        }

        public static XElement Item(XElement labx, string objectName)
        {
            return labx.Element("DesignerItems").Elements("DesignerItem").Single(i => (string)i.Element("ObjectName") == objectName);
        }

        public static bool Warned(string shortDescription)
        {
            return Converter.listConversionErrors.Any(e => e.ShortDescription == shortDescription);
        }
    }
}
