/*
 * Static helpers of the partial LabelV6Converter class turn rows of a version-6 label dataset into
 * strings, numbers and XElement fragments for the newer label format. Many of them wrap their work
 * in try/catch, pass any exception to LogException and return a default such as an empty string, 0
 * or a partly built element. The data-source helpers all read the same ExtDataSrc5Row, with the
 * type code in ItemArray[0] and the source text in ItemArray[1]. TranslateDatasourceType produces
 * source-type strings such as "ODBC" and "CSV", which TranslateConnectionString,
 * TranslateFilePath, computeFieldName and check_custom compare against. NthIndexOf and
 * CountStringOccurrences support the ODBC string parsing. Shared static state includes the cached
 * schema in qb_interface_schema and the message list filled by AddWaspConversionError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using System.Reflection;
using System.Data.OleDb;


namespace LabelV6Converter
{
    public partial class LabelV6Converter
    {
        /// <summary>
        /// Builds a connection string from the row's source text in ItemArray[1]. Excel type codes,
        /// and type code 0 unless sDataSource ends in ".lat", get the Jet provider prefix. Other
        /// types need a non-empty sRecordSource: CSV_or_TXT gets the same prefix, and any other
        /// type uses the raw text. It returns empty for a null row or a row with fewer than 2
        /// columns, and on an exception it returns whatever was built before the throw.
        /// </summary>
        public static string TranslateConnectionString(LabelV6.ExtDataSrc5Row dataSourceRow, string sourceType)
        {
            string connectionString = string.Empty;
            try
            {
                if (dataSourceRow == null)
                    return string.Empty;
                if(dataSourceRow.ItemArray.Count() < 2)
                    return string.Empty;

                // The cast unboxes the column value, so the column must hold an int. Any other
                // type throws, the catch runs, and the method returns an empty string.
                int dataSourceType = (int)dataSourceRow.ItemArray[0];
                string dataSourceFileExtensions = dataSourceRow.ItemArray[20].ToString();
                DataSourceType dsType = (DataSourceType)dataSourceType;
                bool isExcel = (dsType == DataSourceType.edsEXCEL97 ||
                                dsType == DataSourceType.edsEXCEL5 ||
                                dsType == DataSourceType.edsEXCEL4 ||
                                dsType == DataSourceType.edsEXCEL3 ||
                                dsType == DataSourceType.edsEXCEL2K);
                // The ".lat" test reads sDataSource, but the path placed in the string comes from
                // ItemArray[1]. For example, type 0 with source "C:\a.xls" gives
                // "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=C:\a.xls".
                if (isExcel || (dsType == 0 && !dataSourceRow.sDataSource.EndsWith(".lat")))
                {
                    connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dataSourceRow.ItemArray[1].ToString();
                }
                else if (!String.IsNullOrEmpty(dataSourceRow.sRecordSource))
                {
                    if (dsType == DataSourceType.CSV_or_TXT)
                    {
                        connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dataSourceRow.ItemArray[1].ToString();
                    }
                    else
                    {
                        connectionString = dataSourceRow.ItemArray[1].ToString();
                    }
                }
                else
                {
                    // When this branch leaves the string empty and sourceType is "ODBC", the block
                    // below computes dsnStart 0 and dsnEnd -1. Substring then throws, and the
                    // method still returns an empty string.
                    connectionString = string.Empty;
                }

                // This step assumes an ODBC string laid out as
                // "xxx;DSN=name;...;UID=user;PWD=pw;". The DSN runs from the first '=' to the 2nd
                // ';', and UID and PWD each run to the next ';'. For example,
                // "ODBC;DSN=Inv;X;UID=sa;PWD=pw;" becomes "Dsn=Inv;uid=sa;PWD=pw".
                if (string.Compare(sourceType, "ODBC") == 0)
                {
                    // The first '=' anywhere in the string starts the DSN, whichever key it
                    // belongs to.
                    int dsnStart = connectionString.IndexOf('=') + 1;
                    // NthIndexOf returns the position of the second ';', or -1 if there are fewer
                    // than two.
                    int dsnEnd = NthIndexOf(connectionString, ";", 2);
                    int uidStart = -1;
                    int uidEnd = -1;
                    if (CountStringOccurrences(connectionString, "UID=") > 0)
                    {
                        // Adding 4 skips the "UID=" text itself. The search is case-sensitive, so
                        // a lowercase "uid=" is not found and no uid part is added.
                        uidStart = NthIndexOf(connectionString, "UID=", 1) + 4;
                        uidEnd = connectionString.IndexOf(';', uidStart);
                    }
                    int pwdStart = -1;
                    int pwdEnd = -1;
                    if (CountStringOccurrences(connectionString, "PWD=") > 0)
                    {
                        pwdStart = NthIndexOf(connectionString, "PWD=", 1) + 4;
                        pwdEnd = connectionString.IndexOf(';', pwdStart);
                    }
                    // If a part has no ';' after it, the search returns -1 and Substring throws.
                    // The catch then leaves connectionString as it was before this block.
                    string odbcConnectionString = "Dsn=" + connectionString.Substring(dsnStart, dsnEnd - dsnStart);
                    if (uidStart > -1)
                    {
                        odbcConnectionString = odbcConnectionString + ";uid=" + connectionString.Substring(uidStart, uidEnd - uidStart);
                    }
                    if (pwdStart > -1)
                    {
                        odbcConnectionString = odbcConnectionString + ";PWD=" + connectionString.Substring(pwdStart, pwdEnd - pwdStart);
                    }
                    // The rebuilt string replaces the original, so any keys other than DSN, UID
                    // and PWD are dropped.
                    connectionString = odbcConnectionString;
                }
            }
            catch (System.Exception exc)
            {
                LogException(exc);
            }
            return connectionString;
        }

        /// <summary>
        /// Builds the field name for the new label. It starts with the header name, or "Column N"
        /// when the first row is not a header, and puts the table name in front when any links
        /// exist. It then adds one "Link results." prefix for each link that comes after the last
        /// link stopping at this table. Example: stop tables Customers, Orders, Items and table
        /// "Orders" give "Link results.Orders.Qty". The result then goes through check_custom.
        /// </summary>
        public static string computeFieldName(string tableName, LabelV6.LinksDataTable linksTable, string FieldName, int fieldIter, string stringIsColHeader, string sourceType)
        {
            string fieldNameToReturn = string.Empty;
            int linkTableCount = 0;
            try
            {
                linkTableCount = linksTable.Count;
                // The comparison lowercases its input, so "True" and "TRUE" both count as a
                // header. A null input throws, and an empty name is then passed on to
                // check_custom.
                bool isColHeader = string.Compare(stringIsColHeader.ToLower(), "true") == 0;
                if (isColHeader)
                {
                    fieldNameToReturn = FieldName;
                }
                else
                {
                    // The index is used as given; for example, 3 gives "Column 3".
                    fieldNameToReturn = "Column " + fieldIter.ToString();
                }
                if (linkTableCount >= 1)
                {
                    if (tableName.StartsWith("dbo."))
                    {
                        // The stripped name is also used by the link search below and by
                        // check_custom. The prefix is removed only when at least one link exists.
                        tableName = tableName.Substring(4);
                    }
                    fieldNameToReturn = tableName + "." + fieldNameToReturn;
                }
                int gToPop = 0;
                int numOfGs = 0;
                bool foundTable = false;
                // The scan runs from the last link backwards. numOfGs counts the links passed
                // before a match, so a match on link index k among n links gives n-1-k prefixes.
                for (int it = linkTableCount - 1; it >= 0; it--)
                {
                    // A stop name is compared as it stands and without its "dbo." prefix.
                    if (linksTable[it].StopTableName == tableName || (linksTable[it].StopTableName.StartsWith("dbo.") && linksTable[it].StopTableName.Substring(4) == tableName))
                    {
                        foundTable = true;
                        gToPop = numOfGs;
                        break;
                    }
                    numOfGs++;
                }
                if (!foundTable)
                {
                    // When no link matches, the count is one less than the number of links. With
                    // zero links this is -1, so the prefix loop does not run.
                    gToPop = linkTableCount - 1;
                }
                for (int it = 0; it < gToPop; it++)
                {
                    fieldNameToReturn = "Link results." + fieldNameToReturn;
                }
            }
            catch (System.Exception e)
            {
                LogException(e);
            }
            // The call sits outside the try block, so even after a caught exception the partly
            // built name still goes through check_custom.
            return check_custom(fieldNameToReturn, tableName,  sourceType);

        }

        /// <summary>
        /// For any source type other than "QuickBooks", returns the name unchanged. Otherwise it
        /// looks for the name among the columns of tableName in the Access file under Resources
        /// next to the executing assembly. If the name is found it is returned as is; if not,
        /// "_CUST" is appended, so "Memo" becomes "Memo_CUST". On an exception the name comes back
        /// unchanged, because the append is the last step.
        /// </summary>
        public static string check_custom(string fieldName, string tableName, string sourceType)
        {
            bool openTableConnection = false;
            OleDbConnection con = null;
            try
            {
                if (sourceType != "QuickBooks")
                    return fieldName;
                // The schema table is kept in qb_interface_schema, filtered by tableName, and is
                // loaded again when a call names another table. Column 2 of the rowset is
                // TABLE_NAME.
                if (qb_interface_schema == null || qb_interface_schema.Rows.Count == 0 || qb_interface_schema.Rows[0].ItemArray[2].ToString() != tableName)
                {
                    // The file path is built from the directory of the executing assembly. The ACE
                    // 12.0 OLE DB provider must be available for Open to succeed.
                    string conStr = string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Jet OLEDB:Database Password=<database-password>",
                                                    System.IO.Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Resources/QuickBooksInterfaceFile.accdb"));
                    con = new OleDbConnection(conStr);
                    con.Open();
                    openTableConnection = true;
                    // The four restrictions map to catalog, schema, table and column, so only the
                    // table is filtered. A table with no columns yields zero rows, which makes
                    // every name get "_CUST" and makes the next call load the schema again.
                    qb_interface_schema = con.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Columns, new object[] { null, null, tableName, null });
                }
                for (int col_iter = 0; col_iter < qb_interface_schema.Rows.Count; col_iter++)
                {
                    // Column 3 of the OLE DB Columns schema rowset is COLUMN_NAME. A match returns
                    // the name unchanged; the finally block still closes the connection.
                    if (qb_interface_schema.Rows[col_iter].ItemArray[3].ToString() == fieldName)
                    {
                        return fieldName;
                    }
                }
                // This line is reached only when no schema row matched the name.
                fieldName += "_CUST";
            }
            catch(System.Exception e)
            {
                LogException(e);
            }
            finally
            {
                // The flag limits Close to calls that opened a connection. On a cache hit, con
                // stays null.
                if (openTableConnection)
                    con.Close();
            }
            return fieldName;
        }
        /// <summary>
        /// Derives the file path or DSN for the source. For "ODBC" it takes the text from the first
        /// '=' to the second ';' of sDataSource, so "ODBC;DSN=Inv;X;" gives "Inv". For "CSV" with
        /// no '.' in ItemArray[1], it joins that text with sRecordSource after turning '#' into
        /// '.', so "C:\data\" and "items#csv" give "C:\data\items.csv". Otherwise it returns
        /// ItemArray[1].
        /// </summary>
        public static string TranslateFilePath(LabelV6.ExtDataSrc5Row dataSourceRow, string firstRowIsColHeader, string sourceType)
        {
            string filePath = string.Empty;
            try
            {
                if (dataSourceRow == null)
                    return string.Empty;
                if (dataSourceRow.ItemArray.Count() < 2)
                    return string.Empty;

                if (string.Compare(sourceType, "ODBC") == 0)
                {
                    string dsn = "";
                    
                    int start = dataSourceRow.sDataSource.IndexOf('=') + 1;
                    int end = NthIndexOf(dataSourceRow.sDataSource, ";", 2);
                    // If there is no second ';', end is -1 and Substring throws. The catch then
                    // returns an empty path.
                    dsn = dataSourceRow.sDataSource.Substring(start, end - start);
                    
                    filePath = dsn;
                }
                else if (string.Compare(sourceType, "CSV") == 0 && !dataSourceRow.ItemArray[1].ToString().Contains(".") )
                {
                    filePath = dataSourceRow.ItemArray[1].ToString() + dataSourceRow.sRecordSource.Replace('#', '.');
                }
                else
                {
                    filePath = dataSourceRow.ItemArray[1].ToString();
                }
            }
            catch (System.Exception exc)
            {
                LogException(exc);
            }
            return filePath;
        }

        /// <summary>
        /// Maps the row's numeric type code to a source-type name: "CSV", "ODBC", "Access",
        /// "QuickBooks", "None", "Excel" or "Invalid Datasource Type". The row needs at least 21
        /// columns because column 20 is read as the fallback extension. A null or shorter row, or
        /// an exception, gives an empty string.
        /// </summary>
        public static string TranslateDatasourceType(LabelV6.ExtDataSrc5Row dataSourceRow)
        {
            string dsName = string.Empty;
            int dataSourceType;
            string dataSourceFileExtensions;
            DataSourceType dsType;
            try
            {
                if (dataSourceRow == null || dataSourceRow.ItemArray.Count() < 21)
                {
                    return string.Empty;
                }
                 dataSourceType = (int)dataSourceRow.ItemArray[0];
                 // The extension comes from sDataSource without its dot and in upper case, so
                 // "C:\x\inv.mdb" gives "MDB". When sDataSource has no extension, the fallback is
                 // ItemArray[20], used as it stands.
                 dataSourceFileExtensions = Path.GetExtension(dataSourceRow.sDataSource);
                if (string.IsNullOrEmpty(dataSourceFileExtensions))
                {
                    dataSourceFileExtensions = dataSourceRow.ItemArray[20].ToString();
                }
                else
                {
                    dataSourceFileExtensions = dataSourceFileExtensions.Substring(1).ToUpper();
                }


                dsType = (DataSourceType)dataSourceType;
                switch (dsType)
                {
                    case DataSourceType.CSV_or_TXT:
                        if (string.Compare(dataSourceFileExtensions.ToUpper(),"TXT") == 0)
                        {
                            dsName = "CSV";
                        }
                        else
                        {
                            dsName = "CSV";
                        }
                        break;
                    case DataSourceType.edsODBC:
                        dsName = "ODBC";
                        break;
                    case DataSourceType.ACCESS_or_QB:
                    case DataSourceType.edsQUICKBOOKS2002:
                        // Only "MDB" counts as Access. For example, ".accdb" with a non-empty
                        // sRecordSource maps to "QuickBooks", and with an empty one maps to
                        // "None".
                        if (string.Compare(dataSourceFileExtensions.ToUpper(), "MDB") == 0)
                        {
                            dsName = "Access";
                        }
                        else if (!string.IsNullOrEmpty(dataSourceRow.sRecordSource))
                        {
                            dsName = "QuickBooks";
                        }
                        else
                        {
                            dsName = "None";
                        }
                        break;
                    case DataSourceType.edsEXCEL5:
                    case DataSourceType.edsEXCEL4:
                    case DataSourceType.edsEXCEL3:
                    case DataSourceType.edsEXCEL97:
                    case DataSourceType.edsEXCEL2K:
                        dsName = "Excel";
                        break;
                    // An unknown type code records an Information message and returns the marker
                    // string rather than an empty one.
                    default:
                        AddWaspConversionError(WaspConversionError.WaspConversionErrorLevel.Information, "Converting a .lab file which links to a datasource not supported by the current version of Contoso Labeler.", "Datasource not valid");
                        dsName = "Invalid Datasource Type";
                        break;
                }
            }
            catch (System.Exception exc)
            {
                LogException(exc);
            }
            return dsName;    
        }

        /// <summary>
        /// Returns "True" or "False" with a leading capital, the same text that bool.ToString
        /// gives.
        /// </summary>
        public static string TranslateVB6BoolToString(bool bValue)
        {
            string returnValue = "True";
            try
            {
                if (!bValue)
                {
                    returnValue = "False";
                }
            }
            catch (System.Exception exc)
            {
                LogException(exc);
            }
            return returnValue;
        }

        /// <summary>
        /// When the picture is mapped to a column, the default is "True". The first field whose
        /// name equals sMappedColumn decides the result: DataType 10 gives "True"; 9, 11 or 15 give
        /// "False"; any other or unparsable value keeps "True". When no field matches the result is
        /// "True", and a null sMappedColumn ends in an empty string.
        /// </summary>
        public static string TranslatePictureLinkToFile(bool nLinkToFile, string sMappedColumn, List<LabelV6.FieldsRow> listFields)
        {
            string bLinkToFile = string.Empty;
            try
            {
                bool linkedTo = !sMappedColumn.Equals("None");
                if (linkedTo)
                {
                    bLinkToFile = "True";
                    int fieldType;
                    foreach (LabelV6.FieldsRow fieldRow in listFields)
                    {
                        if (fieldRow.FieldName.Equals(sMappedColumn))
                        {
                            fieldType = 0;
                            if (!int.TryParse(fieldRow.DataType, out fieldType))
                            {
                                break;
                            }
                            else if (fieldType == 10)
                            {
                                bLinkToFile = "True";
                                break;
                            }
                            else if (fieldType == 11)
                            {
                                bLinkToFile = "False";
                                break;
                            }
                            else if (fieldType == 9)
                            {
                                bLinkToFile = "False";
                                break;
                            }
                            else if (fieldType == 15)
                            {
                                bLinkToFile = "False";
                                break;
                            }
                            else
                            {
                                break;
                            }

                        }
                    }
                }
                else
                {
                    // An unmapped picture ("None") takes its value from the row's own link flag.
                    bLinkToFile = TranslateVB6BoolToString(nLinkToFile);
                }
            }
            catch (System.Exception exc)
            {
                LogException(exc);
            }
            return bLinkToFile;
        }

        /// <summary>
        /// Encodes PictureData as Base64; for example, bytes 1, 2, 3 become "AQID". A null or
        /// zero-length picture gives CsImagePlaceHolder instead.
        /// </summary>
        public static string TranslateImageToString(LabelV6.AtomBucketRow item)
        {
            string imageString = string.Empty;
            try
            {
                if (!item.IsPictureDataNull())
                {
                    imageString = Convert.ToBase64String(item.PictureData);
                }
                if (string.IsNullOrEmpty(imageString))
                {
                    imageString = CsImagePlaceHolder;
                }
            }
            catch (System.Exception exc)
            {
                LogException(exc);
            }
            return imageString;
        }

        /// <summary>
        /// Scales the size by 96 and adds the full pen width; for example, pen 2 and width 1.5 give
        /// 146. Together with fixTopLeft, which moves the edge back by half a pen, the outline
        /// extends half a pen on each side.
        /// </summary>
        public static float fixWidth(float penWidth, float objectWidth)
        {
            return penWidth + (objectWidth * 96.0f) ;
        }

        /// <summary>
        /// Scales the position by 96 and subtracts half the pen width; for example, position 1 with
        /// pen 2 gives 95.
        /// </summary>
        public static float fixTopLeft(float penWidth, float objectLeftOrTop) 
        {
            float retVal = 0;
            try
            {
                retVal = (objectLeftOrTop * 96.0f) - (0.5f * penWidth);
            }
            catch (System.Exception exc)
            {
                LogException(exc);
            }
            return retVal;
        }

        /// <summary>
        /// Returns "true" for QuickBooks sources. Otherwise it returns the first Tables row's
        /// header flag in lowercase, which matches the lowercase comparison in computeFieldName,
        /// and "false" when there are no table rows.
        /// </summary>
        public static string getFirstRowColHeaderVal(LabelV6.LabelV6 oldLabel, bool isQuickBooks)
        {
            string colHeaderVal = "false";
            try
            {
                if (isQuickBooks) {
                    colHeaderVal = "true";
                } else if (oldLabel._Tables != null && oldLabel._Tables.Rows != null && oldLabel._Tables.Rows.Count > 0)
                {
                    colHeaderVal = ((LabelV6.TablesRow)(oldLabel._Tables.Rows[0])).bUse1stRowAsColumnHeader.ToString().ToLower();
                }
            }
            catch (System.Exception exc)
            {
                LogException(exc);
            }
            return colHeaderVal;
        }

        /// <summary>
        /// Returns "Active" only when the count is zero or negative; any positive count gives an
        /// empty status.
        /// </summary>
        public static string getSortStatus(int numOfSorts)
        {
            if (numOfSorts > 0)
            {
                return string.Empty;
            }
            return "Active";
        }

        public static string TranslateSortingOrder(bool boolSortOrder)
        {
            if (boolSortOrder)
            {
                return "Ascending";
            }
            return "Descending";
        }

        /// <summary>
        /// Returns the TableName of the first SortNew row that has a non-empty one, or an empty
        /// string when none does.
        /// </summary>
        public static string TranslateNoSortTable(LabelV6.LabelV6 oldLabel)
        {
            string tableToSortOn = string.Empty;
            
            try
            {
                foreach (LabelV6.SortNewRow sNew in oldLabel.SortNew.Rows)
                {
                    if (!string.IsNullOrEmpty(sNew.TableName))
                    {
                        tableToSortOn = sNew.TableName;
                        break;
                    }
                }
            }
            catch (System.Exception exc)
            {
                LogException(exc);
            }
            return tableToSortOn;
        }

        /// <summary>
        /// Only the first FSCriteria row whose Name equals fsName, compared case-sensitively,
        /// decides the result: "Active" when its Default flag is set, otherwise empty. No match
        /// also gives an empty string.
        /// </summary>
        public static string TranslateSortStatus(LabelV6.LabelV6 oldLabel, string fsName)
        {
            string sortStatus = string.Empty;
            
            try
            {
                foreach (LabelV6.FSCriteriaRow FScRow in oldLabel.FSCriteria.Rows)
                {
                    if (string.Compare(fsName, FScRow.Name) == 0)
                    {
                        if (FScRow.Default)
                        {
                            return "Active";
                        }
                        return string.Empty;
                    }
                }
            }
            catch (System.Exception exc)
            {
                LogException(exc);
            }
            return sortStatus;
        }

        /// <summary>
        /// Builds the pattern "((value).*?){n}", which lazily matches n successive occurrences, and
        /// reads the nth capture of group 2 to get its start. For example, "a;b;c" with ";" and n 2
        /// captures positions 1 and 3 and returns 3. The value is inserted into the pattern as is,
        /// so characters with regex meaning act as regex. If there is no match, the result is -1.
        /// </summary>
        public static int NthIndexOf(string target, string value, int n)
        {
            int retVal = 0;
            try
            {
                System.Text.RegularExpressions.Match m =
                        System.Text.RegularExpressions.Regex.Match(target, "((" + value + ").*?){" + n + "}");

                if (m.Success)
                    retVal = m.Groups[2].Captures[n - 1].Index;
                else
                    retVal = -1;
            }
            catch (System.Exception exc)
            {
                LogException(exc);
            }
            return retVal;
        }
        /// <summary>
        /// Counts occurrences that do not overlap, scanning forward with IndexOf; for example,
        /// "aaaa" with "aa" gives 2.
        /// </summary>
        public static int CountStringOccurrences(string stringToTest, string patternToMatch)
        {
            // Loop through all instances of the string 'patternToMatch'.
            int retVal = 0;
            int count = 0;
            int i = 0;
            try
            {
                while ((i = stringToTest.IndexOf(patternToMatch, i)) != -1)
                {
                    // Moving past the whole match is what keeps overlapping occurrences from being
                    // counted.
                    i += patternToMatch.Length;
                    count++;
                }
                retVal = count;
            }
            catch (System.Exception exc)
            {
                LogException(exc);
            }
            return retVal;
        }

        public static string getPrintOrder(bool isDown)
        {
            string printOrder = "Across, then down";
            if (isDown)
            {
                printOrder = "Down, then across";
            }
            return printOrder;
        }

        /// <summary>
        /// Builds a LayoutItems element with its children in a fixed order, ending with the
        /// rounded-border flag. A null row gives the empty element, and an exception returns the
        /// children added so far.
        /// </summary>
        public static XElement getLayoutItems(LabelV6.PageLayoutRow layoutRow)
        {
            XElement layoutItems = new XElement("LayoutItems");
            try
            {
                if (layoutRow == null)
                    return layoutItems;
                string forUtilMDBLCID = string.Empty;
                // The LCID comes from the first forUtilMDB entry when it has text, and is "1033"
                // otherwise.
                if (forUtilMDB != null && forUtilMDB.Count > 0 && forUtilMDB[0] != null && !string.IsNullOrEmpty(forUtilMDB[0].ToString()))
                {
                    forUtilMDBLCID = forUtilMDB[0].ToString();
                }
                else
                {
                    forUtilMDBLCID = "1033";
                }

                XElement Description = new XElement("Description", layoutRow.Description);
                layoutItems.Add(Description);

                XElement LCID = new XElement("LCID", forUtilMDBLCID);
                layoutItems.Add(LCID);

                XElement layout_Across = new XElement("layout_Across", layoutRow.Across);
                layoutItems.Add(layout_Across);

                XElement layout_Down = new XElement("layout_Down", layoutRow.Down);
                layoutItems.Add(layout_Down);

                XElement layout_Width = new XElement("layout_Width", layoutRow.LabelWidth);
                layoutItems.Add(layout_Width);

                XElement layout_Height = new XElement("layout_Height", layoutRow.LabelHeight);
                layoutItems.Add(layout_Height);

                XElement layout_Left = new XElement("layout_Left", layoutRow.MarginLeft);
                layoutItems.Add(layout_Left);

                XElement layout_Top = new XElement("layout_Top", layoutRow.MarginTop);
                layoutItems.Add(layout_Top);


                XElement layout_Horizontal;
                // A non-empty spaceHorizDiffer replaces the row's SpaceHorz value.
                if (spaceHorizDiffer != string.Empty)
                {
                    layout_Horizontal = new XElement("layout_Horizontal", spaceHorizDiffer);
                }
                else
                {
                    layout_Horizontal = new XElement("layout_Horizontal", layoutRow.SpaceHorz);
                }
                layoutItems.Add(layout_Horizontal);


                XElement layout_Verticle = new XElement("layout_Verticle", layoutRow.SpaceVert);
                layoutItems.Add(layout_Verticle);

                XElement layout_Rounded = new XElement("layout_Rounded", layoutRow.RoundedBorder.ToString());
                layoutItems.Add(layout_Rounded);
            }
            catch (System.Exception exc)
            {
                LogException(exc);
            }
            return layoutItems;
        }

        /// <summary>
        /// Returns null when the format string is null or empty. Otherwise it returns an element
        /// named sFormatElement that wraps DataFormatting/FormattingString. XContainer.Add ignores
        /// null content, so a null result adds nothing when passed to Add.
        /// </summary>
        public static XElement TranslateDataFormatting(string sFormatElement, string sFormatString)
        {
            XElement nodeToReturn = null;
            if (!String.IsNullOrEmpty(sFormatString))
            {
                nodeToReturn = new XElement(sFormatElement, new XElement("DataFormatting", new XElement("FormattingString", sFormatString)));
            }
            return nodeToReturn;
        }

        /// <summary>
        /// Always returns a DataFormatting element, with an empty FormattingString when sSFormat is
        /// null or empty. A barcode-caption format in sSFormatBC is not carried over; it only
        /// produces an Information message.
        /// </summary>
        public static XElement TranslateSubStringDataFormatting(LabelV6.AtomBucketRow item)
        {
            string dataFormatString = "";
            if (!item.IssSFormatNull() && !String.IsNullOrEmpty(item.sSFormat))
            {
                dataFormatString = item.sSFormat;
            }

            if (!item.IssSFormatBCNull()  && !String.IsNullOrEmpty(item.sSFormatBC))
            {
                AddWaspConversionError(WaspConversionError.WaspConversionErrorLevel.Information, item.sName + "' is a substring and has a format value set for the barcode caption. This format value will not be converted. Please open up the 'Data Formatting' in the String Builder in the new Labeler product to check your formatting.", item.sName + ": Data Formatting in String Builder" );    
            }
            XElement nodeToReturn = new XElement("DataFormatting", new XElement("FormattingString", dataFormatString));
            return nodeToReturn;
        }

        /// <summary>
        /// Multiplies by 96/72; for example, 12 becomes 16.0 and 9 becomes 12.0.
        /// </summary>
        public static Double TranslateFontSize(int nFontSize)
        {
            return (nFontSize * (96.0 / 72.0));
        }

        /// <summary>
        /// Appends to the shared static listConversionErrors, so messages build up across every
        /// conversion call that adds them.
        /// </summary>
        public static void AddWaspConversionError(WaspConversionError.WaspConversionErrorLevel errorLevel, string sErrorMessage, string sShortDescription)
        {
            listConversionErrors.Add(new WaspConversionError(errorLevel, sErrorMessage, sShortDescription));
        }

        /// <summary>
        /// Only the first Project row is checked: a major version of 6 or higher is convertible,
        /// and an empty table is not. The method has no try/catch, so a null table throws to the
        /// caller.
        /// </summary>
        public static bool IsFileConvertable(LabelV6.ProjectDataTable dtProject) {
            bool convertible = false;

            if (dtProject.Count > 0 && dtProject[0].nLABFileVersion_Major >= 6)
            {
                convertible = true;
            }
            return convertible;
        }

        /// <summary>
        /// Emits one Tables element per link, in list order, inside JoinItems inside
        /// JoinTablesInfo. The From and To selected indexes are set to "-1", and the
        /// QuickBooks-specific query elements are left empty. A failure partway through returns
        /// JoinTablesInfo without JoinItems, because JoinItems is added only after the loop.
        /// </summary>
        public static XElement getJoinInfo(List<LabelV6.LinksRow> LinksRowsList, string sourceType)
        {
            XElement joinItems = new XElement("JoinTablesInfo");
            try
            {
                XElement subJoinItems = new XElement("JoinItems");
                foreach (LabelV6.LinksRow linksRow in LinksRowsList)
                {
                    // A "sys." start table is only reported; the link is still converted.
                    if (linksRow.StartTableName.StartsWith("sys."))
                    {
                        AddWaspConversionError(WaspConversionError.WaspConversionErrorLevel.Information, "Warning: You are converting a join which conatins links to a system table. System tables may not be supported in the current version of Contoso Labeler", "Data Source Join");    
                    }
                    if (linksRow.StartTableName.StartsWith("dbo."))
                    {
                        // The "dbo." prefix is removed on the LinksRow itself, so anything that
                        // reads the same rows later sees the stripped names.
                        linksRow.StartTableName = linksRow.StartTableName.Substring(4);
                    }
                    if (linksRow.StopTableName.StartsWith("dbo."))
                    {
                        linksRow.StopTableName = linksRow.StopTableName.Substring(4);
                    }
                    XElement joinTables = new XElement("Tables",
                                                        new XElement("SourceType", sourceType),
                                                        new XElement("TableFrom", linksRow.StartTableName),
                                                        new XElement("TableFromColumnName", linksRow.StartFieldName),
                                                        new XElement("FromSelectedIndex", "-1"),
                                                        new XElement("TableTo", linksRow.StopTableName),
                                                        new XElement("TableToColumnName", linksRow.StopFieldName),
                                                        new XElement("ToSelectedIndex", "-1"),
                                                        new XElement("QuickBooksItemQueryType"),
                                                        new XElement("LineItemQueryType"),
                                                        new XElement("MaxReturned"),
                                                        new XElement("FromDate"),
                                                        new XElement("ToDate"),
                                                        new XElement("RefNumberValue1"),
                                                        new XElement("RefNumberValue2")
                                                      );
                    subJoinItems.Add(joinTables);
                }
                joinItems.Add(subJoinItems);
                // Each link adds exactly one node, so this condition holds for three or more links
                // and records an Error-level message.
                if (subJoinItems.Nodes().Count() > 2)
                {
                    AddWaspConversionError(WaspConversionError.WaspConversionErrorLevel.Error, "Conversion of joins may have failed: Labeler v7 joins tables to the result of previous joins, whereas labeler version 6 joins column to column to column... etc in a single database call. So when there are more than 2 joins (more than 3 tables) involved, we cannot guarantee a 1to1 conversion of the join results.", "Joins");
                }
            }
            catch (System.Exception exc)
            {
                LogException(exc);
            }
            return joinItems;
        }
    }
}
