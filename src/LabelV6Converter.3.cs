/*
 * Converts pieces of a legacy label into the newer designer format. It builds ellipse and
 * rectangle DesignerItem elements, loads every table of a label file from a Jet database into a
 * typed dataset, merges the label's page layout into a shared PageLayouts.xml, and turns filter
 * rows into a filter tree element. For layouts, updateLayoutFile takes a row from layouts.mdb
 * (foundLayoutRow) or from the label itself, checks the XML for the same Family and Type, and
 * writes through writeXMLlayoutWrapper and writeXMLlaout; every read and write of the XML goes
 * through getTruePageLayoutPath. The methods share static fields such as forUtilMDB,
 * currentLayoutSearchStatus, spaceHorizDiffer, rowsFromFieldsTable, filterPromptChecked,
 * waspInstallPathFromRegistry and bConvertSuccess. rowsFromFieldsTable must be set, as
 * getWholeFilter does, before fixPromptAtPrint or fixNullVals can match fields, and getInstallPath
 * must run first for getTruePageLayoutPath to use its registry fallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Wasp.Utility;
using System.Linq;
using System.Drawing;

namespace LabelV6Converter
{
    public partial class LabelV6Converter
    {
        //*********************************************************
        public static XElement GetEllipseXElement(LabelV6.AtomBucketRow item, ref int zIndex)
        {
            // Both colours come from VB6 colour values through GetVb6Color and are written below
            // with ColorTranslator.ToHtml, which gives a known colour's name or a #RRGGBB string.
            Color foreColor = GetVb6Color(item.lForeColor);
            Color fillColor = GetVb6Color(item.lFillColor);
            string sBorderStyle = TranslateDrawingStyle(item.nDrawStyle);
            string sFillStyle = TranslateFillingStyle(item.nFillStyle);
            string sDrawMode = TranslateDrawingMode(item.nDrawMode, item.sName);
            // Degrees is written from this zero for every ellipse, whatever nRotation holds.
            int iRotation = 0;
            TranslateRotationAngle(item.nRotation);
            // Ellipses pass true to TranslateAllowResize, while rectangles pass false, so the two
            // shapes differ in the Autosize value.
            string sAllowResize = TranslateAllowResize(true);

            // Left and Top go through fixTopLeft and Width and Height through fixWidth, each with
            // the border width, so the box is adjusted for nDrawWidth. zIndex++ writes the current
            // value and then moves the caller's counter on by one. For example, if zIndex is 4,
            // this item gets 4 and the next item built with the same counter gets 5. Each call
            // also gets a fresh GUID as its ID.
            XElement item1 = new XElement("DesignerItem",
                new XElement("ObjectName", item.sName),
                new XElement("Left", fixTopLeft(item.nDrawWidth, item.fLeft)),
                new XElement("Top", fixTopLeft(item.nDrawWidth, item.fTop)),
                new XElement("Width", fixWidth(item.nDrawWidth, item.fWidth)),
                new XElement("Height", fixWidth(item.nDrawWidth, item.fHeight)),
                new XElement("ID", Guid.NewGuid().ToString()),
                new XElement("zIndex", zIndex++),
                new XElement("IsGroup", false),
                new XElement("ParentID", "00000000-0000-0000-0000-000000000000"),
                new XElement("Degrees", iRotation),
                new XElement("Autosize", sAllowResize),
                new XElement("Content", CsContextEllipse),
                new XElement("DisplayOnPrint", item.bVisible.ToString()),
                new XElement("MappedType", "None"),
                new XElement("ResizeMode", "Center"),
                new XElement("Ellipse",
                    new XElement("GraphicForecolor", System.Drawing.ColorTranslator.ToHtml(foreColor)),
                    new XElement("GraphicBackground", System.Drawing.ColorTranslator.ToHtml(fillColor)),
                    new XElement("GraphicDrawMode", sDrawMode),
                    new XElement("GraphicDrawStyle", sBorderStyle),
                    new XElement("GraphicDrawWidth", item.nDrawWidth),
                    new XElement("GraphicFillStyle", sFillStyle)
                )
            );
            // The finished element is logged under the ELLIPSE tag before it is returned.
            LogXElement("ELLIPSE", item1);

            return item1;
        }
        //*********************************************************


        /// <summary>
        /// Loads the .LAB file and populates the new Label object (which is actually from dataset).
        /// </summary>
        /// <param name="sLabelPath">Path name of the LA6 file to load.</param>
        /// <returns>Returns the label object loaded.</returns>
        public static LabelV6.LabelV6 LoadLabel(string sLabelPath)
        {
            // The dataset is returned even when loading fails, so the caller gets whatever tables
            // were filled before the error, and the rest stay empty.
            LabelV6.LabelV6 clientLabel = new LabelV6.LabelV6();
            System.Data.OleDb.OleDbConnection conn = null;

            try
            {
                // The label file is opened directly as a Jet database, with the path placed into
                // the connection string as given.
                var connectionString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}", sLabelPath);

                conn = new System.Data.OleDb.OleDbConnection(connectionString);

                conn.Open();

                // Each table is read with SELECT * by its own adapter into the dataset table of
                // the same name. The connection is already open, so Fill leaves it open for the
                // next table. If one query fails, for example because a table is missing, the
                // exception skips every table after it.
                System.Data.OleDb.OleDbCommand cmdAtomBucket = new System.Data.OleDb.OleDbCommand(
                    "SELECT * FROM AtomBucket", conn);
                System.Data.OleDb.OleDbDataAdapter adptAtomBucket = new System.Data.OleDb.OleDbDataAdapter(cmdAtomBucket);
                adptAtomBucket.Fill(clientLabel, "AtomBucket");

                System.Data.OleDb.OleDbCommand cmdPageLayout = new System.Data.OleDb.OleDbCommand(
                    "SELECT * FROM PageLayout", conn);
                System.Data.OleDb.OleDbDataAdapter adptPageLayout = new System.Data.OleDb.OleDbDataAdapter(cmdPageLayout);
                adptPageLayout.Fill(clientLabel, "PageLayout");

                System.Data.OleDb.OleDbCommand cmdExtDataSrc5 = new System.Data.OleDb.OleDbCommand(
                    "SELECT * FROM ExtDataSrc5", conn);
                System.Data.OleDb.OleDbDataAdapter adptExtDataSrc5 = new System.Data.OleDb.OleDbDataAdapter(cmdExtDataSrc5);
                adptExtDataSrc5.Fill(clientLabel, "ExtDataSrc5");

                System.Data.OleDb.OleDbCommand cmdFields = new System.Data.OleDb.OleDbCommand("SELECT * FROM Fields", conn);
                System.Data.OleDb.OleDbDataAdapter adptFields = new System.Data.OleDb.OleDbDataAdapter(cmdFields);
                adptFields.Fill(clientLabel, "Fields");

                System.Data.OleDb.OleDbCommand cmdTables = new System.Data.OleDb.OleDbCommand("SELECT * FROM Tables", conn);
                System.Data.OleDb.OleDbDataAdapter adptTables = new System.Data.OleDb.OleDbDataAdapter(cmdTables);
                adptTables.Fill(clientLabel, "Tables");

                System.Data.OleDb.OleDbCommand cmdFilterNew = new System.Data.OleDb.OleDbCommand("SELECT * FROM FilterNew", conn);
                System.Data.OleDb.OleDbDataAdapter adptFilterNew = new System.Data.OleDb.OleDbDataAdapter(cmdFilterNew);
                adptFilterNew.Fill(clientLabel, "FilterNew");

                System.Data.OleDb.OleDbCommand cmdSortNew = new System.Data.OleDb.OleDbCommand("SELECT * FROM SortNew", conn);
                System.Data.OleDb.OleDbDataAdapter adptSortNew = new System.Data.OleDb.OleDbDataAdapter(cmdSortNew);
                adptSortNew.Fill(clientLabel, "SortNew");

                System.Data.OleDb.OleDbCommand cmdFSCriteria = new System.Data.OleDb.OleDbCommand("SELECT * FROM FSCriteria",
                    conn);
                System.Data.OleDb.OleDbDataAdapter adptFSCriteria = new System.Data.OleDb.OleDbDataAdapter(cmdFSCriteria);
                adptFSCriteria.Fill(clientLabel, "FSCriteria");

                System.Data.OleDb.OleDbCommand cmdUnits = new System.Data.OleDb.OleDbCommand("SELECT * FROM Units", conn);
                System.Data.OleDb.OleDbDataAdapter adptUnits = new System.Data.OleDb.OleDbDataAdapter(cmdUnits);
                adptUnits.Fill(clientLabel, "Units");

                System.Data.OleDb.OleDbCommand cmdLinks = new System.Data.OleDb.OleDbCommand("SELECT * FROM Links", conn);
                System.Data.OleDb.OleDbDataAdapter adptLinks = new System.Data.OleDb.OleDbDataAdapter(cmdLinks);
                adptLinks.Fill(clientLabel, "Links");

                System.Data.OleDb.OleDbCommand cmdProject = new System.Data.OleDb.OleDbCommand("SELECT * FROM Project", conn);
                System.Data.OleDb.OleDbDataAdapter adptProject = new System.Data.OleDb.OleDbDataAdapter(cmdProject);
                adptProject.Fill(clientLabel, "Project");

                System.Data.OleDb.OleDbCommand cmdPrintInfo = new System.Data.OleDb.OleDbCommand("SELECT * FROM PrintInfo",
                    conn);
                System.Data.OleDb.OleDbDataAdapter adptPrintInfo = new System.Data.OleDb.OleDbDataAdapter(cmdPrintInfo);
                adptPrintInfo.Fill(clientLabel, "PrintInfo");
            }
            catch (Exception ex)
            {
                // Only an OleDbException whose message is exactly "Not a valid password." counts
                // as a password-protected label. Any other failure records a generic connection
                // error and logs the exception.
                if (ex is System.Data.OleDb.OleDbException)
                {
                    if (ex.Message.Equals("Not a valid password."))
                    {
                        // bConvertSuccess is cleared only in the password case; other load errors
                        // record an error but leave that flag alone.
                        bConvertSuccess = false;
                        AddWaspConversionError(WaspConversionError.WaspConversionErrorLevel.Error,
                            "<" + Path.GetFileName(sLabelPath) + "> is password protected. Please open the label in the previous version of Example Labeler and set the password to blank.",
                            "<" + Path.GetFileName(sLabelPath) + "> is password protected. Please open the label in the previous version of Example Labeler and set the password to blank.");
                    }
                    else
                    {
                        AddWaspConversionError(WaspConversionError.WaspConversionErrorLevel.Error,
                            "Connection issue in reading .lab file in LoadLabel(" + sLabelPath + ")", "");
                        LogException(ex);
                    }
                }
                else
                {
                    AddWaspConversionError(WaspConversionError.WaspConversionErrorLevel.Error,
                        "Connection issue in reading .lab file in LoadLabel(" + sLabelPath + ")", "");
                    LogException(ex);
                }
            }
            finally
            {
                // The connection is closed after an error as well.
                if (conn != null)
                    conn.Close();
            }

            return clientLabel;
        }//LoadLabel()

        //*****************************************************
        public static String updateLayoutFile(LabelV6.PageLayoutRow layoutRow)
        {
            // The method returns the suffix added to Type when a similar layout had to be stored
            // under a new name, such as "(2)". It returns "" when the layout was new, already
            // present exactly, or when an exception occurred.
            int dupeTagNumber = -1;
            try
            {
                String layout_Family = null; String layout_Type = null;
                if (layoutRow.Family != null)
                    layout_Family = layoutRow.Family;

                if (layoutRow.Type != null)
                    layout_Type = layoutRow.Type;

                String mdbpath;
                // Returns the registry Path value, the default old-labeler path when the key is
                // missing, or "" when the key exists but has no Path value.
                mdbpath = GetV6pathFromRegistry();
                ArrayList currentMDBlayoutRow = null;
                // If the folder or layouts.mdb is missing, a verbose note is recorded. The empty
                // list then makes the block below build the row from the label's own PageLayout
                // values.
                if (string.IsNullOrEmpty(mdbpath) || !System.IO.Directory.Exists(mdbpath) || !File.Exists(Path.Combine(mdbpath, "layouts.mdb")))
                {
                    AddWaspConversionError(WaspConversionError.WaspConversionErrorLevel.Verbose, "Conversion of print layout error: The Labeler v6 file 'layouts.mdb' could  not be located (using instead the layout settings from the lab itself.", "Page Layout");
                    currentMDBlayoutRow = new ArrayList();
                }
                else
                {
                    // foundLayoutRow returns null when no row matches (and sets
                    // currentLayoutSearchStatus to notInMDB) or when Family or Type is null. It
                    // returns an empty list when it caught an exception, and otherwise the full
                    // row.
                    currentMDBlayoutRow = foundLayoutRow(layoutRow, Path.Combine(mdbpath, "layouts.mdb"));
                    forUtilMDB = currentMDBlayoutRow;
                }
                // A null row also falls back to the label's own values. The XML check runs only
                // when the status says the layout was not in the database.
                if (currentMDBlayoutRow == null)
                {
                    if (currentLayoutSearchStatus == foundLayout.notInMDB)
                    {
                        checkXMLfileForLayout(layout_Family, layout_Type);
                    }
                    currentMDBlayoutRow = new ArrayList();
                }

                // The fallback list copies the row's column order from layouts.mdb: 0 LCID (fixed
                // here as 1033), 1 Family, 2 Type, 3 Description, 4 to 11 the counts, margins,
                // spacing and size, and 12 RoundedBorder. Every index used below and in
                // writeXMLlaout depends on this order.
                if (currentMDBlayoutRow.Count == 0)
                {
                    currentMDBlayoutRow.Add("1033");
                    currentMDBlayoutRow.Add(layoutRow.Family.ToString());//i=1
                    currentMDBlayoutRow.Add(layoutRow.Type.ToString());//i=2
                    currentMDBlayoutRow.Add(layoutRow.Description.ToString());//i=3
                    currentMDBlayoutRow.Add(layoutRow.Across.ToString());//i=4
                    currentMDBlayoutRow.Add(layoutRow.Down.ToString());//i=5
                    currentMDBlayoutRow.Add(layoutRow.MarginTop.ToString());// 6
                    currentMDBlayoutRow.Add(layoutRow.MarginLeft.ToString());// 7
                    currentMDBlayoutRow.Add(layoutRow.SpaceHorz.ToString());// 8
                    currentMDBlayoutRow.Add(layoutRow.SpaceVert.ToString());// 9
                    currentMDBlayoutRow.Add(layoutRow.LabelWidth.ToString());// 10
                    currentMDBlayoutRow.Add(layoutRow.LabelHeight.ToString());// 11
                    currentMDBlayoutRow.Add(layoutRow.RoundedBorder.ToString());//i=12	
                    forUtilMDB = currentMDBlayoutRow;
                }

                // getTruePageLayoutPath may copy a PageLayouts.xml into place or throw. A throw
                // lands in the catch below, so the method returns "".
                XPathDocument docNav = new XPathDocument(getTruePageLayoutPath());
                XPathNavigator nav = docNav.CreateNavigator();

                // The first query finds any stored layout with the same Family and Type, whatever
                // its other values.
                string compareDuplicate = "/dataroot/PageLayout[Family=\"" + currentMDBlayoutRow[1].ToString() + "\" and Type=\""
                                             + currentMDBlayoutRow[2].ToString() + "\"]";
                XPathNodeIterator rowsDe5 = nav.Select(compareDuplicate);

                // No layout has this key, so the row is written under its own Type with no suffix,
                // and dupeTagNumber stays -1.
                if (rowsDe5.Count == 0)
                {
                    /* Case 1: a wholly new layout, just add it */
                    writeXMLlayoutWrapper(layoutRow, currentMDBlayoutRow);
                }
                else
                {
                    // The second query requires every column to match as text. RoundedBorder is
                    // compared as 1 or 0 because that is how writeXMLlaout stores it. Text
                    // comparison means "0.5" and "0.50" count as different layouts.
                    String exactMatch = "/dataroot/PageLayout[Family=\"" + currentMDBlayoutRow[1].ToString()
                                            + "\" and Type=\""
                                            + currentMDBlayoutRow[2].ToString()
                                            + "\" and LCID=\""
                                            + currentMDBlayoutRow[0].ToString()
                                            + "\" and Across=\""
                                            + currentMDBlayoutRow[4].ToString()
                                            + "\" and Down=\""
                                            + currentMDBlayoutRow[5].ToString()
                                            + "\" and MarginTop=\""
                                            + currentMDBlayoutRow[6].ToString()
                                            + "\" and MarginLeft=\""
                                            + currentMDBlayoutRow[7].ToString()
                                            + "\" and SpaceHorz=\""
                                            + currentMDBlayoutRow[8].ToString()
                                            + "\" and SpaceVert=\""
                                            + currentMDBlayoutRow[9].ToString()
                                            + "\" and LabelWidth=\""
                                            + currentMDBlayoutRow[10].ToString()
                                            + "\" and LabelHeight=\""
                                            + currentMDBlayoutRow[11].ToString()
                                            + "\" and RoundedBorder=\""
                                            + translateBool(currentMDBlayoutRow[12].ToString()).ToString()
                        + "\"]";


                    XPathNodeIterator exact = nav.Select(exactMatch);
                    // The key is taken but the values differ, so the first free Type(i) is used.
                    // For example, with Type "T" and "T(1)" already stored, "T(2)" is written and
                    // the method returns "(2)".
                    if (exact.Count == 0)
                    {
                        // we are going to add a layout but for a similar one that already has the key. 
                        for (int i = 1; i < Int32.MaxValue; i++)
                        {
                            exactMatch = "/dataroot/PageLayout[Family=\"" + currentMDBlayoutRow[1].ToString()
                                          + "\" and Type=\"" + currentMDBlayoutRow[2].ToString() + "(" + i.ToString() + ")" + "\"]";
                            exact = nav.Select(exactMatch);
                            if (exact.Count == 0)
                            {
                                writeXMLlayoutWrapper(layoutRow, currentMDBlayoutRow, i);
                                dupeTagNumber = i;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // An identical layout already exists, so nothing is written.
                        return string.Empty;
                    }
                }
            }

            catch (Exception ex)
            {
                LogException(ex);
            }
            // -1 here means the layout was new, or an exception stopped the method before a suffix
            // was chosen.
            if (dupeTagNumber == -1)
            {
                return String.Empty;
            }

            return "(" + dupeTagNumber.ToString() + ")";
        }//updateLayoutFile

        //***************************************************************
        public static void writeXMLlayoutWrapper(LabelV6.PageLayoutRow layoutRow, ArrayList fromMdb, int dupTagNumber = -1)
        {
            // When the thread culture's LCID matches the row's LCID, one entry is written.
            // Otherwise the row is written under its own LCID and then again under the culture's
            // LCID. For example, a row with 1033 on a thread with culture 1031 gives two
            // PageLayout elements, first 1033 and then 1031.
            int savedSystemLCID = System.Threading.Thread.CurrentThread.CurrentCulture.LCID;
            if (savedSystemLCID.ToString() == fromMdb[0].ToString())
            {
                writeXMLlaout(layoutRow, fromMdb, dupTagNumber);
                return;
            }
            // The first write may fill a blank fromMdb[3] through adjustDesc. Because that
            // description is no longer blank, the second write keeps it and does not rebuild it
            // with the new LCID.
            writeXMLlaout(layoutRow, fromMdb, dupTagNumber);
            // This changes the caller's list in place, so the caller sees the culture's LCID in
            // index 0 afterwards.
            fromMdb[0] = System.Threading.Thread.CurrentThread.CurrentCulture.LCID.ToString();
            writeXMLlaout(layoutRow, fromMdb, dupTagNumber);

            return;
        } //writeXMLlayoutWrapper

        public static void writeXMLlaout(LabelV6.PageLayoutRow layoutRow, ArrayList fromMdb, int dupTagNumber = -1)
        {
            // Case 1: at this point we have either an insert for the XML file or an update
            try
            {
                // With no XmlResolver, loading the file does not fetch external DTDs or entities.
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;

                // getTruePageLayoutPath either makes sure the file exists or throws, so this check
                // passes whenever that call returns.
                if (File.Exists(getTruePageLayoutPath()))  // PageLayouts.xml
                {
                    doc.Load(getTruePageLayoutPath());
                    /* get the PageLayouts root element */
                    XmlElement root = doc.DocumentElement;
                    // Child elements are added in the same order as the fromMdb indexes, and the
                    // XPath queries in updateLayoutFile look them up by these names.
                    XmlElement pagelayout = doc.CreateElement("PageLayout");

                    XmlElement writeLCID = elementWithValue("LCID", 0, doc, fromMdb);
                    pagelayout.AppendChild(writeLCID);

                    XmlElement writeFamily = elementWithValue("Family", 1, doc, fromMdb);
                    pagelayout.AppendChild(writeFamily);

                    // Type is built here rather than through elementWithValue so the duplicate
                    // suffix can be added. For example, "T" with dupTagNumber 2 becomes "T(2)".
                    string layoutType = fromMdb[2].ToString();
                    if (dupTagNumber != -1)
                    {
                        layoutType = layoutType + "(" + dupTagNumber.ToString() + ")";
                    }

                    XmlElement writeType = doc.CreateElement("Type");
                    writeType.InnerText = layoutType;
                    pagelayout.AppendChild(writeType);

                    // The adjusted description is stored back into fromMdb, so later writes and
                    // the caller see it.
                    fromMdb[3] = adjustDesc(fromMdb[3].ToString(), layoutType, fromMdb[0].ToString());
                    XmlElement writeDescription = elementWithValue("Description", 3, doc, fromMdb);
                    pagelayout.AppendChild(writeDescription);

                    XmlElement writeAcross = elementWithValue("Across", 4, doc, fromMdb);
                    pagelayout.AppendChild(writeAcross);

                    XmlElement writeDown = elementWithValue("Down", 5, doc, fromMdb);
                    pagelayout.AppendChild(writeDown);

                    XmlElement writeMarginTop = elementWithValue("MarginTop", 6, doc, fromMdb);
                    pagelayout.AppendChild(writeMarginTop);

                    XmlElement writeMarginLeft = elementWithValue("MarginLeft", 7, doc, fromMdb);
                    pagelayout.AppendChild(writeMarginLeft);

                    XmlElement writeSpaceHorz = elementWithValue("SpaceHorz", 8, doc, fromMdb);
                    pagelayout.AppendChild(writeSpaceHorz);
                    // Records the horizontal spacing of the layout written for this label.
                    spaceHorizDiffer = fromMdb[8].ToString();
                    XmlElement writeSpaceVert = elementWithValue("SpaceVert", 9, doc, fromMdb);
                    pagelayout.AppendChild(writeSpaceVert);

                    XmlElement writeLabelWidth = elementWithValue("LabelWidth", 10, doc, fromMdb);
                    pagelayout.AppendChild(writeLabelWidth);

                    XmlElement writeLabelHeight = elementWithValue("LabelHeight", 11, doc, fromMdb);
                    pagelayout.AppendChild(writeLabelHeight);

                    var rounded = fromMdb[12].ToString();
                    XmlElement writeRoundedBorder = doc.CreateElement("RoundedBorder");
                    // translateBool turns the text "True" into 1 and anything else into 0. This
                    // matches the RoundedBorder comparison in updateLayoutFile's exact-match
                    // query.
                    writeRoundedBorder.InnerText = translateBool(fromMdb[12].ToString()).ToString();
                    pagelayout.AppendChild(writeRoundedBorder);

                    /* append pagelayout row into the document and save */
                    root.AppendChild(pagelayout);
                    // The whole document, with the new PageLayout appended at the end of the root,
                    // is saved back over the same local file.
                    doc.Save(getTruePageLayoutPath());  // PageLayouts.xml
                }
            }
            catch (Exception ex)
            {
                // The failure is logged and recorded but not thrown, so writeXMLlayoutWrapper
                // still goes on to its second write.
                LogException(ex);
                AddWaspConversionError(WaspConversionError.WaspConversionErrorLevel.Error,
                    "Conversion: Error writing new layout settings to " + getTruePageLayoutPath() + ".", "Page Layout");
            }
        }//writeXMLlayout

        //*********
        public static String adjustDesc(String oldval, String typeVal, String lcidVal)
        {
            // A description that has text is kept. Only a null, empty or whitespace description is
            // replaced, for example with "T(2) - 1033" for Type "T(2)" and LCID "1033".
            if (!string.IsNullOrWhiteSpace(oldval)) return oldval;
            String descVal = typeVal + " - " + lcidVal;
            return descVal;
        }//adjustDesc

        //****
        public static XmlElement elementWithValue(string tag, int mdbNum, XmlDocument xmlDoc, ArrayList fromMdb)
        {
            // The element is created with the given tag. A null entry leaves it empty, while
            // DBNull.Value is not null and its ToString gives "".
            XmlElement writeLabelHeight = xmlDoc.CreateElement(tag);
            if (fromMdb[mdbNum] != null) writeLabelHeight.InnerText = fromMdb[mdbNum].ToString();

            return writeLabelHeight;
        }//elementWithValue()

        public static ArrayList foundLayoutRow(LabelV6.PageLayoutRow layoutRow, String mdbPath)
        {
            // The list receives every column of the first matching row, in table order.
            // updateLayoutFile reads it by position, so the table's column order must be LCID,
            // Family, Type, Description and so on.
            ArrayList al = new ArrayList();
            System.Data.OleDb.OleDbConnection conn = null;
            System.Data.OleDb.OleDbDataReader reader = null;

            try
            {
                var connectionString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}", mdbPath);

                conn = new System.Data.OleDb.OleDbConnection(connectionString);
                conn.Open();

                // OleDb binds ? parameters by position, so Family must be added before Type; the
                // parameter names are ignored.
                String query = "SELECT * FROM PageLayout WHERE Family = ? AND Type = ?";
                System.Data.OleDb.OleDbCommand cmdPageLayouts = new System.Data.OleDb.OleDbCommand(query, conn);
                cmdPageLayouts.Parameters.AddWithValue("@Family", layoutRow.Family.ToString());
                cmdPageLayouts.Parameters.AddWithValue("@Type", layoutRow.Type.ToString());
                reader = cmdPageLayouts.ExecuteReader();

                // Only the first matching row is read, even if several share the Family and Type.
                if (reader.Read())
                {
                    // This check assumes columns 1 and 2 of PageLayout are Family and Type.
                    if (reader.GetString(1) == null || reader.GetString(2) == null)
                    {
                        AddWaspConversionError(WaspConversionError.WaspConversionErrorLevel.Error,
                                "Conversion of print layout failed: The Labeler v6 file 'layouts.mdb' did not contain the layout referenced by the .lab file selected.", "Page Layout");
                        return null;
                    }
                    for (int i = 0; i < reader.FieldCount; i++)
                        al.Add(reader.GetValue(i));		// get each column value into the array
                }
                else
                {
                    // This is the only place the shared search status is set to notInMDB.
                    // updateLayoutFile reads it right after a null return.
                    currentLayoutSearchStatus = foundLayout.notInMDB;
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
            finally
            {
                // The reader and connection are closed on every return, and after an error.
                if (reader != null)
                    reader.Close();
                // The reader and connection are closed on every return, and after an error.
                if (conn != null)
                    conn.Close();
            }

            return al;
        }//foundLayoutRow

        public static String GetV6pathFromRegistry()
        {
            // This default is returned only when the registry key is missing.
            String sPath = default_PATH_TO_OLD_LABELER;
            // The key is opened under the explicit Wow6432Node path, which is where 32-bit
            // applications' settings appear on a 64-bit system.
            Microsoft.Win32.RegistryKey key =
            Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Wasp Technologies\\Labeler");
            if (key != null)
            {
                try
                {
                    try
                    {
                        // default to using the Labeler values stored in the regisry
                        sPath = key.GetValue("Path", "").ToString();
                    }
                    catch (Exception ex)
                    {
                        LogException(ex);
                    }
                }
                finally
                {
                    // The key is closed even if reading the value failed.
                    key.Close();
                }
            }
            return sPath;
        }//GetV6pathFromRegistry()

        /// <summary>
        /// helper to translate "True" to 1 and anything else to 0
        /// </summary>
        /// <param name="oldval"></param>
        /// <returns></returns>
        //*************
        public static int translateBool(String oldval)
        {
            // The match is exact and case-sensitive, so "true", "1" or null all give 0.
            if (oldval == "True")
            {
                return 1;
            }

            // NOTE: false case not worth creating a separate conditional because
            // we will always assign 0 regardless, we could say it but...
            return 0;
        }//translateBool

        /********************************/
        public static bool checkXMLfileForLayout(String layoutFam, String layoutType)
        {
            bool existsInFile = false;
            try
            {

                // A missing file or a throw from getTruePageLayoutPath is logged, and the method
                // reports false.
                XPathDocument doc = new XPathDocument(getTruePageLayoutPath());
                XPathNavigator nav = doc.CreateNavigator();

                string check = "/dataroot/PageLayout[Family=\"" + layoutFam + "\" and Type=\""
                                           + layoutType + "\"]";
                XPathNodeIterator exists = nav.Select(check);
                // true means at least one stored PageLayout has both this Family and this Type.
                if (exists.Count > 0)
                {
                    existsInFile = true;
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }

            return existsInFile;
        }

        /* helper function to read registry - get V7's Install path - this will be prepended to "\Resources\PageLayouts.xml
         * and if such a file does not exist we will have to copy the default and write it */
        public static void getInstallPath()
        {
            Wasp.Utility.WaspRegistry.BaseProductKey = "Software\\\\Wasp Technologies\\\\";
            // An empty value means the V7 install path is not in the registry, which selects the
            // built-in LAB_V7_LAYOUT_XML path below.
            String _wPath = Wasp.Utility.WaspRegistry.GetRegistryValueAsString("Wasp Labeler V7", "Path", "");

            try
            {
                if (String.IsNullOrEmpty(_wPath))
                {
                    waspInstallPathFromRegistry = LAB_V7_LAYOUT_XML;
                }

                else
                {
                    // For example, an install path of C:\App gives
                    // C:\App\Resources\PageLayouts.xml.
                    waspInstallPathFromRegistry = Path.Combine(_wPath, "Resources", "PageLayouts.xml");
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }

        }//getInstallPath()

        /*****************
         * This function determines which paagelayouts.xml file we will write to and read from. Since users v7
         * won't have admin access to the file folder where that is installed, we write to the local machines one.
         * So we take a look for the local one first, if we cannot locate it, we take a look for it in the install 
         * location. if we cannot locate it in the install location, we write a new local file.
         * *******************/
        public static String getTruePageLayoutPath()
        {
            // default value in case we cannot populate the right one
            String uSwallow = LAB_V7_LAYOUT_XML;

            // The folder path is joined to the file name by plain concatenation, so it must
            // already end with a directory separator.
            String cads = WaspHelpers.GetCommonAppDataPath();
            // first we look for the preferred one which would live under CommonApplicationData\PageLayouts.xml
            if (!File.Exists(cads + "PageLayouts.xml"))
            {
                // The copy happens only when the local file is missing. LAB_V7_LAYOUT_XML is
                // preferred as the source, and the registry path set by getInstallPath is tried
                // next.
                if (File.Exists(uSwallow))
                {
                    File.Copy(uSwallow, cads + "PageLayouts.xml", true);
                }
                else if (File.Exists(waspInstallPathFromRegistry))
                {
                    File.Copy(waspInstallPathFromRegistry, cads + "PageLayouts.xml", true);
                }
                else
                {
                    // Neither source exists. Every caller in this class catches this exception and
                    // logs it.
                    throw new Exception(
                        "Pagelayouts not found in resources folder or in the installation folder as listed in the registry, there may have been an error with the installation.");
                }
            }

            return cads + "PageLayouts.xml";
        }//getTruePagelayoutPath()

        //*******************************************************************
        public static XElement GetRectangleXElement(LabelV6.AtomBucketRow item, ref int zIndex)
        {
            // Builds the same structure as GetEllipseXElement, with Autosize from
            // TranslateAllowResize(false), Content CsContextRectangle and a Rectangle child.
            // Rotation is again always 0.
            Color foreColor = GetVb6Color(item.lForeColor);
            Color fillColor = GetVb6Color(item.lFillColor);
            string sBorderStyle = TranslateDrawingStyle(item.nDrawStyle);
            string sFillStyle = TranslateFillingStyle(item.nFillStyle);
            string sDrawMode = TranslateDrawingMode(item.nDrawMode, item.sName);
            string sAllowResize = TranslateAllowResize(false);
            string sVisible = item.bVisible.ToString();
            int iRotation = 0;
            // The source row's properties are logged before the element is built, and the element
            // is logged again once built.
            LogAtomBucketProperties("RECTANGLE", item);

            XElement item1 = new XElement("DesignerItem",
                new XElement("ObjectName", item.sName),
                new XElement("Left", fixTopLeft(item.nDrawWidth, item.fLeft)),
                new XElement("Top", fixTopLeft(item.nDrawWidth, item.fTop)),
                new XElement("Width", fixWidth(item.nDrawWidth, item.fWidth)),
                new XElement("Height", fixWidth(item.nDrawWidth, item.fHeight)),
                new XElement("ID", Guid.NewGuid().ToString()),
                new XElement("zIndex", zIndex++),
                new XElement("IsGroup", false),
                new XElement("ParentID", "00000000-0000-0000-0000-000000000000"),
                new XElement("Degrees", iRotation),
                new XElement("Autosize", sAllowResize),
                new XElement("Content", CsContextRectangle),
                new XElement("DisplayOnPrint", sVisible),
                new XElement("MappedType", "None"),
                new XElement("ResizeMode", "Center"),
                new XElement("Rectangle",
                    new XElement("GraphicForecolor", System.Drawing.ColorTranslator.ToHtml(foreColor)),
                    new XElement("GraphicBackground", System.Drawing.ColorTranslator.ToHtml(fillColor)),
                    new XElement("GraphicDrawMode", sDrawMode),
                    new XElement("GraphicDrawStyle", sBorderStyle),
                    new XElement("GraphicDrawWidth", item.nDrawWidth),
                    new XElement("GraphicFillStyle", sFillStyle)
                )
            );
            LogXElement("RECTANGLE", item1);
            return item1;
        }

        //**************************************
        public static XElement getWholeFilter(List<LabelV6.FieldsRow> fieldRows, LabelV6.FilterNewDataTable filtersTable, string sourceType)
        {
            /* 
            * filtersTable is a collection of filter rows.
            * Each row of filtersTable has a something like:
            * "FSName":"FILTER_NEW","Active":true,"ControlSource":"",
            * "TableName":"Transactions","LParen":"{","LVal":"[SKU]", 
            * "Op":"<>","RVal":"<Prompt>","RParen":"}","Logical":"(End)"
            */
            XElement XEwholeFilter = null;
            // Rows are grouped by FSName in table order, and each group's conditions are joined
            // into one text query. After prompts are resolved, a row with LParen "(", LVal "Qty",
            // Op ">", RVal "5", RParen ")" and Logical "AND" adds "({[Qty]>5})AND". Each query is
            // parsed by BooleanTreeNodeBuilder into a tree stored under its FSName.
            try
            {
                Hashtable validFSNames;

                //get the fields table
                rowsFromFieldsTable = fieldRows;

                {
                    ArrayList listOFFilters = new ArrayList();
                    // Rows whose FSName appears in the returned table are left out of the filter.
                    validFSNames = reportNulls(filtersTable);

                    // This must run after rowsFromFieldsTable is set, because prompt handling
                    // looks up field types there. It edits the rows in place.
                    filtersTable = fixPromptAtPrint(filtersTable, sourceType);

                 
                    ArrayList listOfFSNames = new ArrayList();
                    List<FilterTreeNode> lstFilter = new List<FilterTreeNode>();

                    string query = "", logical = "";
                    FilterTreeNode ftn = null;
                    BooleanTreeNode currentTreeNode = null;
                    LabelV6.FilterNewRow currentRow = null;
                    bool atLeastOneFS = false;

                    foreach (LabelV6.FilterNewRow curRow in filtersTable)
                    {
                        if (!validFSNames.Contains(curRow.FSName))
                        {
                            atLeastOneFS = true;

                            // A name not seen before closes the previous group. That group's query
                            // is parsed and stored under the FSName of the last row added. A name
                            // that comes back after another group is not treated as new, so its
                            // rows are expected to be contiguous.
                            if (!listOfFSNames.Contains(curRow.FSName))
                            {
                                if (!string.IsNullOrEmpty(query))
                                {
                                    var btnb = new BooleanTreeNodeBuilder(query);
                                    currentTreeNode = btnb.ParseExpression();
                                    ftn = new FilterTreeNode(currentRow.FSName, currentTreeNode);
                                    lstFilter.Add(ftn);
                                }
                                query = "";
                            }
                            listOfFSNames.Add(curRow.FSName);

                            var enumerable = filtersTable.Cast<LabelV6.FilterNewRow>();
                            var fsNameRows = enumerable.Where(curRowTester => curRowTester.FSName == curRow.FSName);

                            // A blank or "(End)" Logical adds nothing, so the last condition of a
                            // group ends without a trailing operator.
                            if (!string.IsNullOrEmpty(curRow.Logical) && curRow.Logical != "(End)")
                            {
                                logical = curRow.Logical;
                            }
                            else
                            {
                                logical = string.Empty;
                            }

                            query = query + curRow.LParen + "{[" + curRow.LVal + "]" + curRow.Op +
                                    curRow.RVal + "}" + curRow.RParen + logical;
                            currentRow = curRow;
                        }
                    }

                    // The last group is closed after the loop. If no row passed the filter check,
                    // nothing is built and the method returns null.
                    if (atLeastOneFS)
                    {
                        var btnb = new BooleanTreeNodeBuilder(query);
                        currentTreeNode = btnb.ParseExpression();
                        ftn = new FilterTreeNode(currentRow.FSName, currentTreeNode);
                        lstFilter.Add(ftn);

                        foreach (FilterTreeNode filterTreeNode in lstFilter)
                        {
                            // A filter made of a single condition has a root with no children. It
                            // is wrapped in an Or node with that one child, so every filter root
                            // is a composite node.
                            if (filterTreeNode.FilterDescriptors.Children.Count == 0)
                            {
                                var ftnRoot = filterTreeNode.FilterDescriptors;
                                var newTreeList = new List<BooleanTreeNode>();
                                newTreeList.Add(ftnRoot);
                                filterTreeNode.FilterDescriptors = new BooleanTreeNode(BooleanTreeNode.BooleanOperatorType.Or, newTreeList);
                            }
                        }
                        var filterTreeNodeCollection = new FilterTreeNodeCollection(lstFilter);
                        XElement whpleFilter = filterTreeNodeCollection.ToXElement();
                        whpleFilter = replaceFirstComposite(whpleFilter);
                        // The result is set only here, so an exception anywhere above makes the
                        // method return null.
                        XEwholeFilter = whpleFilter;
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
            return XEwholeFilter;
        }
        //***************************************************
        public static LabelV6.FilterNewDataTable fixPromptAtPrint(LabelV6.FilterNewDataTable filtersTable, string sourceType)
        {
            // The returned table is the same object as the input, and all changes are made to its
            // rows in place.
            LabelV6.FilterNewDataTable tempFilter = filtersTable;

            try
            {
                // this is us covering the fact that in v7 there is never a prompt on the right side of a filter
                foreach (LabelV6.FilterNewRow curRow in filtersTable)
                {
                    // Every row's LVal is rewritten through check_custom, whether or not it holds
                    // a prompt, and before the field lookup below.
                    curRow.LVal = check_custom(curRow.LVal, curRow.TableName, sourceType);
                    // convert prompt into standard right values in the filter
                    if (curRow.RVal == "<Prompt>")
                    {
                        // filterPromptChecked is set as soon as any prompt is seen, even if no
                        // field matches it.
                        filterPromptChecked = true;
                        foreach (LabelV6.FieldsRow curFieldsRow in rowsFromFieldsTable)
                        {
                            // Only the first field whose name equals LVal is used. If none
                            // matches, RVal stays "<Prompt>".
                            if (curFieldsRow.FieldName == curRow.LVal)
                            {
                                int dt = 0;
                                // TryParse leaves dt at 0 when DataType is not an integer, and
                                // that 0 is then cast to the enum.
                                Int32.TryParse(curFieldsRow.DataType, out dt);
                                fields_dataType curType = (fields_dataType)dt;
                                if (curType == fields_dataType._text)
                                {
                                    curRow.RVal = "<Prompt>";
                                    break;
                                }
                                else if (curType == fields_dataType._date)
                                {
                                    // Date prompts become today's date in the current culture's
                                    // short format, so the text depends on the machine running the
                                    // conversion.
                                    curRow.RVal = System.DateTime.Now.Date.ToShortDateString();
                                    break;
                                }
                                else if (curType == fields_dataType._time)
                                {
                                    curRow.RVal = "00:00";
                                    break;
                                }
                                else if ((curType == fields_dataType._bigInt) ||
                                    (curType == fields_dataType._int) ||
                                    (curType == fields_dataType._numeric))
                                {
                                    curRow.RVal = "0";
                                    break;
                                }
                                else if ((curType == fields_dataType._float) ||
                                    (curType == fields_dataType._double))
                                {
                                    curRow.RVal = "0.0";
                                    break;
                                }
                                else
                                {
                                    curRow.RVal = "";
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
            return tempFilter;
        }//fixPromptAtPrint

        //*****************
        public static LabelV6.FilterNewDataTable fixNullVals(LabelV6.FilterNewDataTable filtersTable)
        {
            // Like fixPromptAtPrint, this changes the input table's rows in place and returns the
            // same table. It relies on rowsFromFieldsTable already being set.
            LabelV6.FilterNewDataTable tempFilter = filtersTable;
            try
            {
                foreach (LabelV6.FilterNewRow curRow in filtersTable)
                {
                    // convert null stuff into standard right values of a type in the filter
                    if (curRow.Op == "IsNotBlank" || curRow.Op == "IsBlank" || curRow.Op == "IsNull" ||
                        curRow.Op == "IsNotNull")
                    {
                        foreach (LabelV6.FieldsRow curFieldsRow in rowsFromFieldsTable)
                        {
                            // The operator and value are rewritten only when a field named like
                            // LVal is found; other rows keep their original operator.
                            if (curFieldsRow.FieldName == curRow.LVal)
                            {
                                int dt = 0;
                                Int32.TryParse(curFieldsRow.DataType, out dt);
                                fields_dataType curType = (fields_dataType)dt;
                                // IsNotBlank becomes "<>", and each of the other listed operators
                                // becomes "=".
                                if (curRow.Op == "IsNotBlank")
                                {
                                    curRow.Op = "<>";
                                }
                                else
                                {
                                    curRow.Op = "=";
                                }
                                // The right value is a per-type placeholder. For example, IsBlank
                                // on an integer field becomes Op "=" with RVal "0", and on a text
                                // field Op "=" with RVal "NULL".
                                if (curType == fields_dataType._text)
                                {
                                    curRow.RVal = "NULL";
                                    break;
                                }
                                else if (curType == fields_dataType._date)
                                {
                                    curRow.RVal = "1/1/1900";
                                    break;
                                }
                                else if (curType == fields_dataType._time)
                                {
                                    curRow.RVal = "00:00";
                                    break;
                                }
                                else if ((curType == fields_dataType._bigInt) ||
                                    (curType == fields_dataType._int) ||
                                    (curType == fields_dataType._numeric))
                                {
                                    curRow.RVal = "0";
                                    break;
                                }
                                else if ((curType == fields_dataType._float) ||
                                    (curType == fields_dataType._double))
                                {
                                    curRow.RVal = "0.0";
                                    break;
                                }
                                else
                                {
                                    curRow.RVal = "NULL";
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
            return tempFilter;
        }
    }

}
