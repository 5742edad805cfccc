/*
 * Holds the tables of one label file as a DataSet, with a typed table and row class for each table
 * it reads. The constructor names and registers every table, so a data adapter filling this
 * DataSet can match each file table to it by name. Each typed table then builds its own row class
 * through a non-public constructor. Row properties read columns by name and unbox them to exact
 * types, so a column whose type or nullness differs from the getter fails on first read, not on
 * fill.
 */
using System;
using System.Data;
using System.Reflection;

namespace LabelV6
{
    /// <summary>
    /// The typed DataSet that LoadLabel fills from a label file, one table for each table the file
    /// holds. The tables declare no columns: the data adapter takes them from the file, in its order
    /// and with its types.
    /// </summary>
    public class LabelV6 : DataSet
    {
        /// <summary>
        /// Every table is named before it is added so the adapter can match the file's tables to
        /// these instances by name, and the typed properties below keep references to those same
        /// instances.
        /// </summary>
        public LabelV6()
        {
            AtomBucket = AddTable(new LabelV6DataTable<AtomBucketRow>(), "AtomBucket");
            PageLayout = AddTable(new LabelV6DataTable<PageLayoutRow>(), "PageLayout");
            ExtDataSrc5 = AddTable(new LabelV6DataTable<ExtDataSrc5Row>(), "ExtDataSrc5");
            Fields = AddTable(new LabelV6DataTable<FieldsRow>(), "Fields");
            // Named with a leading underscore because a property called Tables would hide
            // DataSet.Tables, which AddTable relies on to register every table.
            _Tables = AddTable(new LabelV6DataTable<TablesRow>(), "Tables");
            FilterNew = AddTable(new FilterNewDataTable(), "FilterNew");
            SortNew = AddTable(new LabelV6DataTable<SortNewRow>(), "SortNew");
            FSCriteria = AddTable(new LabelV6DataTable<FSCriteriaRow>(), "FSCriteria");
            // Units is a plain DataTable, so its rows are untyped DataRow objects and callers read
            // them by column name.
            Units = AddTable(new DataTable(), "Units");
            Links = AddTable(new LinksDataTable(), "Links");
            Project = AddTable(new ProjectDataTable(), "Project");
            PrintInfo = AddTable(new LabelV6DataTable<PrintInfoRow>(), "PrintInfo");
        }

        /// <summary>
        /// Each table property is set once in the constructor and keeps pointing at the instance
        /// registered in Tables, so rows read through it and through Tables[name] are the same
        /// objects.
        /// </summary>
        public LabelV6DataTable<AtomBucketRow> AtomBucket { get; private set; }

        public LabelV6DataTable<PageLayoutRow> PageLayout { get; private set; }

        public LabelV6DataTable<ExtDataSrc5Row> ExtDataSrc5 { get; private set; }

        public LabelV6DataTable<FieldsRow> Fields { get; private set; }

        public LabelV6DataTable<TablesRow> _Tables { get; private set; }

        public FilterNewDataTable FilterNew { get; private set; }

        public LabelV6DataTable<SortNewRow> SortNew { get; private set; }

        public LabelV6DataTable<FSCriteriaRow> FSCriteria { get; private set; }

        public DataTable Units { get; private set; }

        public LinksDataTable Links { get; private set; }

        public ProjectDataTable Project { get; private set; }

        public LabelV6DataTable<PrintInfoRow> PrintInfo { get; private set; }

        /// <summary>
        /// Sets the name first, since DataTableCollection.Add registers the table under its current
        /// name and throws DuplicateNameException if the DataSet already holds one by that name;
        /// returning the same instance lets the constructor keep a typed reference.
        /// </summary>
        private T AddTable<T>(T table, string tableName) where T : DataTable
        {
            table.TableName = tableName;
            Tables.Add(table);
            return table;
        }
    }

    /// <summary>
    /// A table of the label file that makes a TRow for each row the data adapter adds.
    /// </summary>
    public class LabelV6DataTable<TRow> : TypedTableBase<TRow> where TRow : DataRow
    {
        /// <summary>
        /// Count and the indexer read straight from Rows, so an index outside 0 to Count - 1 throws
        /// as Rows does, and deleted rows still count until changes are accepted.
        /// </summary>
        public int Count
        {
            get { return Rows.Count; }
        }

        public TRow this[int index]
        {
            // The cast holds because this table makes every one of its rows through
            // NewRowFromBuilder below.
            get { return (TRow)Rows[index]; }
        }

        /// <summary>
        /// Reports TRow as the row type, which DataTable uses when it creates arrays of its rows,
        /// such as the results of Select.
        /// </summary>
        protected override Type GetRowType()
        {
            return typeof(TRow);
        }

        /// <summary>
        /// DataTable calls this for each new row, including those a data adapter adds while
        /// filling. The row classes have internal constructors, so the lookup must include
        /// non-public members; a TRow with no instance constructor taking one DataRowBuilder fails
        /// here with MissingMethodException at the first row, not at compile time.
        /// </summary>
        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return (TRow)Activator.CreateInstance(typeof(TRow), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { builder }, null);
        }
    }

    /// <summary>
    /// FilterNewDataTable, LinksDataTable and ProjectDataTable add no members; they behave exactly
    /// like LabelV6DataTable of the same row type.
    /// </summary>
    public class FilterNewDataTable : LabelV6DataTable<FilterNewRow>
    {
    }

    public class LinksDataTable : LabelV6DataTable<LinksRow>
    {
    }

    public class ProjectDataTable : LabelV6DataTable<ProjectRow>
    {
    }

    /// <summary>
    /// A row of the label file whose properties read the columns of the same name.
    /// </summary>
    public abstract class LabelV6Row : DataRow
    {
        /// <summary>
        /// Every derived row keeps a constructor taking just the DataRowBuilder, because
        /// LabelV6DataTable creates rows only through that signature.
        /// </summary>
        protected LabelV6Row(DataRowBuilder builder) : base(builder)
        {
        }

        /// <summary>
        /// A text column holding NULL reads as an empty string.
        /// </summary>
        protected string Text(string columnName)
        {
            // The as cast gives null both for DBNull and for a non-string value, so either reads
            // as an empty string; a column name the table lacks still throws from the indexer.
            return this[columnName] as string ?? string.Empty;
        }
    }

    public class AtomBucketRow : LabelV6Row
    {
        internal AtomBucketRow(DataRowBuilder builder) : base(builder)
        {
        }

        /// <summary>
        /// The unboxing casts need the column's exact type: an Int16 getter throws
        /// InvalidCastException if the column holds an Int32, and every non-text getter throws on a
        /// NULL unless an IsNull method is checked first.
        /// </summary>
        public short nType { get { return (short)this["nType"]; } }
        public short nParent { get { return (short)this["nParent"]; } }
        public short nIndex { get { return (short)this["nIndex"]; } }
        public short nProtonID { get { return (short)this["nProtonID"]; } }
        /// <summary>
        /// The four geometry setters and the nBcSym setter write back into the row, which marks an
        /// unchanged row as Modified.
        /// </summary>
        public float fLeft { get { return (float)this["fLeft"]; } set { this["fLeft"] = value; } }
        public float fTop { get { return (float)this["fTop"]; } set { this["fTop"] = value; } }
        public float fWidth { get { return (float)this["fWidth"]; } set { this["fWidth"] = value; } }
        public float fHeight { get { return (float)this["fHeight"]; } set { this["fHeight"] = value; } }
        public short nRotation { get { return (short)this["nRotation"]; } }
        public short nDrawMode { get { return (short)this["nDrawMode"]; } }
        public short nDrawStyle { get { return (short)this["nDrawStyle"]; } }
        public short nDrawWidth { get { return (short)this["nDrawWidth"]; } }
        public short nFillStyle { get { return (short)this["nFillStyle"]; } }
        public int lForeColor { get { return (int)this["lForeColor"]; } }
        public int lFillColor { get { return (int)this["lFillColor"]; } }
        public bool bVisible { get { return (bool)this["bVisible"]; } }
        /// <summary>
        /// Text getters never throw on NULL; sSFormat and sSFormatBC have IsNull methods below
        /// because an empty result cannot tell NULL from an empty string.
        /// </summary>
        public string sName { get { return Text("sName"); } }
        public string sSValue { get { return Text("sSValue"); } }
        public string sSValueMemo { get { return Text("sSValueMemo"); } }
        public string sPreString { get { return Text("sPreString"); } }
        public string sPostString { get { return Text("sPostString"); } }
        public string sSPlaceHld { get { return Text("sSPlaceHld"); } }
        public string sSFormat { get { return Text("sSFormat"); } }
        public string sSFormatBC { get { return Text("sSFormatBC"); } }
        public short nSVType { get { return (short)this["nSVType"]; } }
        public string sSVPrompt { get { return Text("sSVPrompt"); } }
        public string sDBColName { get { return Text("sDBColName"); } }
        public string sOOName { get { return Text("sOOName"); } }
        public string sPickListID { get { return Text("sPickListID"); } }
        public short nSubSMode { get { return (short)this["nSubSMode"]; } }
        public short nSubSTxIncBefore { get { return (short)this["nSubSTxIncBefore"]; } }
        public short nSubSTxIncAfter { get { return (short)this["nSubSTxIncAfter"]; } }
        public bool bSubSTxIncBefore { get { return (bool)this["bSubSTxIncBefore"]; } }
        public bool bSubSTxIncAfter { get { return (bool)this["bSubSTxIncAfter"]; } }
        public bool bSubSTxIgPrevBlk { get { return (bool)this["bSubSTxIgPrevBlk"]; } }
        public bool bSubSBCIncInBCV { get { return (bool)this["bSubSBCIncInBCV"]; } }
        public bool bSubSBCIncInCap { get { return (bool)this["bSubSBCIncInCap"]; } }
        public short nDTVal { get { return (short)this["nDTVal"]; } }
        public short nDT4Mat_D { get { return (short)this["nDT4Mat_D"]; } }
        public short nDT4Mat_T { get { return (short)this["nDT4Mat_T"]; } }
        public short nDTOffsetYrs { get { return (short)this["nDTOffsetYrs"]; } }
        public short nDTOffsetMns { get { return (short)this["nDTOffsetMns"]; } }
        public short nDTOffsetDays { get { return (short)this["nDTOffsetDays"]; } }
        public short nAutoDirection { get { return (short)this["nAutoDirection"]; } }
        public double dAutoSeed { get { return (double)this["dAutoSeed"]; } }
        public double dAutoStep { get { return (double)this["dAutoStep"]; } }
        public double dAutoEvery { get { return (double)this["dAutoEvery"]; } }
        public bool bAutoRollover { get { return (bool)this["bAutoRollover"]; } }
        public bool bAutoReset { get { return (bool)this["bAutoReset"]; } }
        public bool bAutoSaveSeed { get { return (bool)this["bAutoSaveSeed"]; } }
        public string sAutoRollover { get { return Text("sAutoRollover"); } }
        public string sAutoReset { get { return Text("sAutoReset"); } }
        public short nSerialAlphaCharSet { get { return (short)this["nSerialAlphaCharSet"]; } }
        public double dSerialAlphaSeed { get { return (double)this["dSerialAlphaSeed"]; } }
        public double dSerialAlphaStep { get { return (double)this["dSerialAlphaStep"]; } }
        public double dSerialAlphaEvery { get { return (double)this["dSerialAlphaEvery"]; } }
        public double dSerialAlphaRollover { get { return (double)this["dSerialAlphaRollover"]; } }
        public double dSerialAlphaReset { get { return (double)this["dSerialAlphaReset"]; } }
        public bool bSerialAlphaRollover { get { return (bool)this["bSerialAlphaRollover"]; } }
        public bool bSerialAlphaReset { get { return (bool)this["bSerialAlphaReset"]; } }
        public bool bSerialAlphaSaveSeed { get { return (bool)this["bSerialAlphaSaveSeed"]; } }
        public double dLoopThruPickListStep { get { return (double)this["dLoopThruPickListStep"]; } }
        public double dLoopThruPickListEvery { get { return (double)this["dLoopThruPickListEvery"]; } }
        public string sFontName { get { return Text("sFontName"); } }
        public short nFontSize { get { return (short)this["nFontSize"]; } }
        public bool bFontBold { get { return (bool)this["bFontBold"]; } }
        public bool bFontItalic { get { return (bool)this["bFontItalic"]; } }
        public bool bFontStrike { get { return (bool)this["bFontStrike"]; } }
        public bool bFontUnder { get { return (bool)this["bFontUnder"]; } }
        public short nTxtAutoSize { get { return (short)this["nTxtAutoSize"]; } }
        public short nTxtJustify { get { return (short)this["nTxtJustify"]; } }
        public string sPicFileName { get { return Text("sPicFileName"); } }
        public bool bPicLinkFile { get { return (bool)this["bPicLinkFile"]; } }
        public bool bPicStretch { get { return (bool)this["bPicStretch"]; } }
        /// <summary>
        /// Throws on a NULL, so IsPictureDataNull must be checked before reading.
        /// </summary>
        public byte[] PictureData { get { return (byte[])this["PictureData"]; } }
        public int nBcSym { get { return (int)this["nBcSym"]; } set { this["nBcSym"] = value; } }
        public float fBcBarHeight { get { return (float)this["fBcBarHeight"]; } }
        public float fBcBarWidth { get { return (float)this["fBcBarWidth"]; } }
        public float fBcBarWidth_Percent { get { return (float)this["fBcBarWidth_Percent"]; } }
        public float fBcUpcEanBarHeight { get { return (float)this["fBcUpcEanBarHeight"]; } }
        public short nBcRatio { get { return (short)this["nBcRatio"]; } }
        public short nBcCapAlign { get { return (short)this["nBcCapAlign"]; } }
        public short nBcStartChar { get { return (short)this["nBcStartChar"]; } }
        public short nBcStopChar { get { return (short)this["nBcStopChar"]; } }
        public short nBcMaxiMode { get { return (short)this["nBcMaxiMode"]; } }
        public bool bBcAppend { get { return (bool)this["bBcAppend"]; } }
        public bool bBcCheck { get { return (bool)this["bBcCheck"]; } }
        public bool bBcCheckInCaption { get { return (bool)this["bBcCheckInCaption"]; } }
        public bool bBcShowStartStop { get { return (bool)this["bBcShowStartStop"]; } }
        public bool bBcSpecifyHeight { get { return (bool)this["bBcSpecifyHeight"]; } }
        public bool bBcUCCEAN128 { get { return (bool)this["bBcUCCEAN128"]; } }
        /// <summary>
        /// nBearerBarType and fBearerBarWidth throw on NULL like the other casts; check their
        /// IsNull methods first.
        /// </summary>
        public short nBearerBarType { get { return (short)this["nBearerBarType"]; } }
        public float fBearerBarWidth { get { return (float)this["fBearerBarWidth"]; } }
        public short n2DCols { get { return (short)this["n2DCols"]; } }
        public short n2DRows { get { return (short)this["n2DRows"]; } }
        public short n2DErrLvl { get { return (short)this["n2DErrLvl"]; } }
        public bool b2DTruncate { get { return (bool)this["b2DTruncate"]; } }

        /// <summary>
        /// These checks read the column by name, so like the getters they throw if the file's table
        /// has no such column.
        /// </summary>
        public bool IsPictureDataNull()
        {
            return IsNull("PictureData");
        }

        public bool IsfBearerBarWidthNull()
        {
            return IsNull("fBearerBarWidth");
        }

        public bool IsnBearerBarTypeNull()
        {
            return IsNull("nBearerBarType");
        }

        public bool IssSFormatNull()
        {
            return IsNull("sSFormat");
        }

        public bool IssSFormatBCNull()
        {
            return IsNull("sSFormatBC");
        }
    }

    public class PageLayoutRow : LabelV6Row
    {
        internal PageLayoutRow(DataRowBuilder builder) : base(builder)
        {
        }

        /// <summary>
        /// Family, Type and Description read as empty when NULL; the numeric layout columns must be
        /// present and non-NULL, with Across and Down as Int16 and the rest as Single.
        /// </summary>
        public string Family { get { return Text("Family"); } }
        public string Type { get { return Text("Type"); } }
        public string Description { get { return Text("Description"); } }
        public short Across { get { return (short)this["Across"]; } }
        public short Down { get { return (short)this["Down"]; } }
        public float MarginTop { get { return (float)this["MarginTop"]; } }
        public float MarginLeft { get { return (float)this["MarginLeft"]; } }
        public float SpaceHorz { get { return (float)this["SpaceHorz"]; } }
        public float SpaceVert { get { return (float)this["SpaceVert"]; } }
        public float LabelWidth { get { return (float)this["LabelWidth"]; } }
        public float LabelHeight { get { return (float)this["LabelHeight"]; } }
        public bool RoundedBorder { get { return (bool)this["RoundedBorder"]; } }
    }

    public class ExtDataSrc5Row : LabelV6Row
    {
        internal ExtDataSrc5Row(DataRowBuilder builder) : base(builder)
        {
        }

        /// <summary>
        /// Only nODBCBracketOption is cast; the text columns read as empty when NULL, so a missing
        /// data source comes back as an empty string.
        /// </summary>
        public string sDataSource { get { return Text("sDataSource"); } }
        public string sRecordSource { get { return Text("sRecordSource"); } }
        public string sTxtDelim { get { return Text("sTxtDelim"); } }
        public short nODBCBracketOption { get { return (short)this["nODBCBracketOption"]; } }
        public string sODBCBracketCharacters { get { return Text("sODBCBracketCharacters"); } }
    }

    public class FieldsRow : LabelV6Row
    {
        internal FieldsRow(DataRowBuilder builder) : base(builder)
        {
        }

        /// <summary>
        /// All three columns are text, so none of these getters throws on NULL.
        /// </summary>
        public string sName { get { return Text("sName"); } }
        public string FieldName { get { return Text("FieldName"); } }
        public string DataType { get { return Text("DataType"); } }
    }

    public class TablesRow : LabelV6Row
    {
        internal TablesRow(DataRowBuilder builder) : base(builder)
        {
        }

        public string TableName { get { return Text("TableName"); } }
        /// <summary>
        /// Unlike TableName, this flag throws on NULL.
        /// </summary>
        public bool bUse1stRowAsColumnHeader { get { return (bool)this["bUse1stRowAsColumnHeader"]; } }
    }

    public class FilterNewRow : LabelV6Row
    {
        internal FilterNewRow(DataRowBuilder builder) : base(builder)
        {
        }

        public string FSName { get { return Text("FSName"); } }
        public string TableName { get { return Text("TableName"); } }
        public string LParen { get { return Text("LParen"); } }
        /// <summary>
        /// LVal, Op and RVal can be rewritten in place; the other columns of a filter row are
        /// read-only here.
        /// </summary>
        public string LVal { get { return Text("LVal"); } set { this["LVal"] = value; } }
        public string Op { get { return Text("Op"); } set { this["Op"] = value; } }
        public string RVal { get { return Text("RVal"); } set { this["RVal"] = value; } }
        public string RParen { get { return Text("RParen"); } }
        public string Logical { get { return Text("Logical"); } }
    }

    public class SortNewRow : LabelV6Row
    {
        internal SortNewRow(DataRowBuilder builder) : base(builder)
        {
        }

        public string sName { get { return Text("sName"); } }
        public string TableName { get { return Text("TableName"); } }
        public string Status { get { return Text("Status"); } }
    }

    public class FSCriteriaRow : LabelV6Row
    {
        internal FSCriteriaRow(DataRowBuilder builder) : base(builder)
        {
        }

        public string Name { get { return Text("Name"); } }
        /// <summary>
        /// Index unboxes to Int32 and Default to Boolean; both throw on NULL.
        /// </summary>
        public int Index { get { return (int)this["Index"]; } }
        public bool Default { get { return (bool)this["Default"]; } }
    }

    public class LinksRow : LabelV6Row
    {
        internal LinksRow(DataRowBuilder builder) : base(builder)
        {
        }

        /// <summary>
        /// Only the table names of a link can be rewritten; the field names are read-only here.
        /// </summary>
        public string StartTableName { get { return Text("StartTableName"); } set { this["StartTableName"] = value; } }
        public string StartFieldName { get { return Text("StartFieldName"); } }
        public string StopTableName { get { return Text("StopTableName"); } set { this["StopTableName"] = value; } }
        public string StopFieldName { get { return Text("StopFieldName"); } }
    }

    public class ProjectRow : LabelV6Row
    {
        internal ProjectRow(DataRowBuilder builder) : base(builder)
        {
        }

        /// <summary>
        /// Both getters throw if the file's Project row holds NULL.
        /// </summary>
        public short nLABFileVersion_Major { get { return (short)this["nLABFileVersion_Major"]; } }
        public bool bPhoneBook { get { return (bool)this["bPhoneBook"]; } }
    }

    public class PrintInfoRow : LabelV6Row
    {
        internal PrintInfoRow(DataRowBuilder builder) : base(builder)
        {
        }

        public string PrinterName { get { return Text("PrinterName"); } }

        /// <summary>
        /// Needed because PrinterName reads NULL as an empty string, so only this check tells a
        /// NULL printer name from an empty one.
        /// </summary>
        public bool IsPrinterNameNull()
        {
            return IsNull("PrinterName");
        }
    }
}
