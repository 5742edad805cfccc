/*
 * Converts an old label file into a new XML .labx file and turns barcode text into the character
 * form that file carries. ConvertLabelFile resets the shared static conversion state and loads the
 * old label. It then copies the label's table rows into lists and builds one Root element holding
 * the layout, the sort and data source settings, the designer items, the filters and the print
 * properties. It saves that element under a .labx name derived from the source path and prints the
 * collected conversion messages. The barcode helpers form a chain: TranslateSpecialChars swaps
 * four marker characters, re-maps the text through code page 437, adds extended-mode markers for
 * some symbologies, and finally replaces control characters with visible glyphs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Data;
using System.IO;
using System.Text;
using System.Collections;
using System.Windows;
using LabelV6;


namespace LabelV6Converter
{
    public partial class LabelV6Converter
    {

        /// <summary>
        /// Works entirely through static fields shared by the partial class, so two conversions
        /// must not run at the same time. Errors are gathered in listConversionErrors instead of
        /// being thrown, and only a load failure stops the method before the file is written.
        /// </summary>
        public static void ConvertLabelFile(string sourceLabel)
        {
            // Each call starts from fresh state, so messages, the prompt flag and the success flag
            // from an earlier file do not carry into this one.
            listConversionErrors = new List<WaspConversionError>();
            filterPromptChecked = false;
            spaceHorizDiffer = string.Empty;
            bConvertSuccess = true;
            sConvertedFilePath = sourceLabel;
            string newLabx = System.IO.Path.ChangeExtension(sourceLabel, ".labx");
            // The name returned here, not the plain ChangeExtension result, is the path that is
            // later saved and exposed through sConvertedFilePath.
            newLabx = ValidateNewLabxFileName(newLabx);
            sConvertedFilePath = newLabx;
            LabelV6.LabelV6 old_label;
            old_label = LoadLabel(sourceLabel);
            // bConvertSuccess was set to true just above, so a false value here comes from the
            // calls made since then, such as LoadLabel. Returning leaves no output file.
            if (bConvertSuccess == false) return;
            if (!IsFileConvertable(old_label.Project))
            {
                // An unsupported project is recorded at Error level, but conversion still goes on
                // and writes a file.
                AddWaspConversionError(WaspConversionError.WaspConversionErrorLevel.Error, "The selected label was created in an older version of Labeler than the converter supports. Some items in your label may not have converted.", "Label created before version 6");
            }


            ExtDataSrc5Row extSource = null;
            // An empty data source table leaves extSource null, and the data source is written
            // with no source type.
            if (old_label.ExtDataSrc5.Rows != null && old_label.ExtDataSrc5.Rows.Count > 0 && old_label.ExtDataSrc5.Rows[0].ItemArray.Count() > 0)
            {
                extSource = (ExtDataSrc5Row)old_label.ExtDataSrc5.Rows[0];
            }
            else
            {
                extSource = null;
            }


            // The source type string chosen here controls several later steps: the header flag,
            // the connection string, the file path, the join info and the filter conversion.
            string sSourceType = TranslateDatasourceType(extSource);
            string firstRowIsColHeader = getFirstRowColHeaderVal(old_label, sSourceType == "QuickBooks" ? true : false);



            Int32 fieldIter = 1;

            List<FSCriteriaRow> FS = new List<FSCriteriaRow>();
            // Each table is copied into a typed list so later helpers can take plain lists instead
            // of the data table.
            if (old_label.FSCriteria.Rows != null && old_label.FSCriteria.Rows.Count > 0)
            {
                foreach (FSCriteriaRow equal in old_label.FSCriteria.Rows)
                {
                    FS.Add(equal);
                }
            }

            List<FieldsRow> Fields = new List<FieldsRow>();
            if (old_label.Fields.Rows != null && old_label.Fields.Rows.Count > 0)
            {
                foreach (FieldsRow field in old_label.Fields.Rows)
                {
                    Fields.Add(field);
                }
            }

            List<PageLayoutRow> PageLayout = new List<PageLayoutRow>();
            PageLayoutRow lastPageLayoutRow= null;
            if (old_label.PageLayout.Rows != null && old_label.PageLayout.Rows.Count > 0)
            {
                foreach (PageLayoutRow pageLayout in old_label.PageLayout.Rows)
                {
                    PageLayout.Add(pageLayout);
                    // After the loop this holds the last page layout row, which supplies the
                    // family, type and layout items. The width and height further down come from
                    // the first row instead, so a label with several rows mixes the two.
                    lastPageLayoutRow = pageLayout;


                }
            }

            List<LinksRow> Links = new List<LinksRow>();
            if (old_label.Links.Rows != null && old_label.Links.Rows.Count > 0)
            {
                foreach (LinksRow link in old_label.Links.Rows)
                {
                    Links.Add(link);
                }
            }

            PrintInfoRow printInfo = null; ;
            List<PrintInfoRow> printInfo_List = new List<PrintInfoRow>();
            if (old_label.PrintInfo.Rows != null && old_label.PrintInfo.Rows.Count > 0)
            {
                foreach (PrintInfoRow printingInfo in old_label.PrintInfo.Rows)
                {
                    // Only the last row survives in printInfo, and likewise in project below. Both
                    // are read when the print properties are built.
                    printInfo = printingInfo;
                }
            }

            ProjectRow project = null; ;
            List<ProjectRow> project_list = new List<ProjectRow>();
            if (old_label.Project.Rows != null && old_label.Project.Rows.Count > 0)
            {
                foreach (ProjectRow projects in old_label.Project.Rows)
                {
                    project = projects;
                }
            }

            List <TablesRow> tables = new List<TablesRow>();
            if (old_label._Tables.Rows != null && old_label._Tables.Rows.Count > 0)
            {
                foreach (TablesRow qbtable in old_label._Tables.Rows)
                {
                    tables.Add(qbtable);
                }
            }


            // The first column of the first Units row is read as a short, and any value other than
            // 5 adds an Information message. The output always declares inch ruler units.
            if (old_label.Units.Rows.Count > 0 && old_label.Units.Rows[0][0] != null && (short)old_label.Units.Rows[0][0] != 5)
            {
                AddWaspConversionError(WaspConversionError.WaspConversionErrorLevel.Information, "The label was converted to the 'Inches' Unit. If you would like to change the Unit, please do so within the new Labeler product.", "Unit: changed to Inches");
            }
            string family = null;
            string type = null;
            // lastPageLayoutRow is null when the old label has no page layout rows, and the
            // family and type then stay null.
            family = (lastPageLayoutRow != null ? lastPageLayoutRow.Family : null);
            type  = (lastPageLayoutRow != null ? lastPageLayoutRow.Type : null);
            if (!string.IsNullOrEmpty(type))
            {
                string fileType = updateLayoutFile(lastPageLayoutRow);
                // The suffix returned by updateLayoutFile is appended to the old type name.
                type += fileType;
                // The status field is read right after updateLayoutFile. When it equals
                // notAnywhere, both type and family fall back to the fixed default pair, and the
                // suffix just appended is discarded.
                if (currentLayoutSearchStatus == foundLayout.notAnywhere)
                {
                    type = "Type A - <Default>";
                    family = "Custom";
                }
            }


            XName source = "DataSource";
            // Sorting always begins with a fixed "No Sort" entry whose status depends on the
            // SortNew row count. One Sort entry follows for each SortNew row with its spaces
            // removed, so "Part Number" becomes "PartNumber". ColumnList keeps each field name
            // after its first colon, skipping two characters and trimming. For example, "Table1:
            // Part No" has its colon at 6, so Substring(8) gives "Part No". A name with no colon
            // loses its first character, because IndexOf returns -1 and the start becomes 1.
            XElement sortAndSource = new XElement("DataSources",
                 new XElement("Sorting",
                     new XElement("Sort",
                             new XElement("Name", "No Sort"),
                             new XElement("Status", getSortStatus(old_label.SortNew.Count))),
                        from LabelV6.SortNewRow sortRow in old_label.SortNew.Rows

                        select new XElement("Sort",
                                      new XElement("Name", sortRow.sName.Replace(" ", "")),
                                      new XElement("Status", sortRow.Status))),
                   new XElement(source,
                             new XElement("SourceTypeValue", sSourceType),
                             new XElement("ConnectionString", TranslateConnectionString(extSource, sSourceType)),
                             new XElement("MaxReturned", "200"),
                             new XElement("FileNamePath", TranslateFilePath(extSource, firstRowIsColHeader, sSourceType)),
                             new XElement("FileName", TranslateFilename(extSource, old_label.Links.Count)),
                             new XElement("Delimeter", (extSource != null ? extSource.sTxtDelim : null)),
                             new XElement("ODBCdelimeterLeft", TranslateODBC_left_bracket(extSource)),
                             new XElement("ODBCdelimeterRight", TranslateODBC_right_bracket(extSource)),
                             new XElement("ODBCdelimeterTableName", getBracketCharacters(extSource)),
                             new XElement("isConverted", "true"),
                             new XElement("QuickBooksSelectedTables", "Account,Bill,Check,CreditMemo,Customer,CustomerBillAddress,CustomerShipAddress,CustomerType,Employee,Estimate,Invoice,ItemInventory,ItemInventoryAssembly,ItemNonInventory,ItemOtherCharge,ItemPayment,ItemSalesTax,ItemSalesTaxGroup,ItemService,JobType,OtherName,PaymentMethod,PayrollItemWage,PurchaseOrder,SalesReceipt,SalesRep,SalesTaxCode,ShipMethod,Vendor,VendorAddress,VendorCredit,VendorType"),
                             new XElement("QuickBooksFilterBySelectTop", hasQB.ToString().ToLower()),
                             new XElement("QuickBooksFilterBySelectTopRowCount", "1000"),
                             new XElement("QuickBooksFilterByTransactionDate", "false"),
                             new XElement("QuickBooksTransactionStartDate", getQBtranStartDate(7)),
                             new XElement("QuickBooksTransactionEndDate", getQBtranStartDate(0)),
                             new XElement("QuickBooksFilterByModificationDate", "false"),
                             new XElement("QuickBooksModificationStartDate", getQBtranStartDate(7)),
                             new XElement("QuickBooksModificationEndDate", getQBtranStartDate(0)),
                             new XElement("FirstRowColumnHeading", firstRowIsColHeader),
                             new XElement("MappedColumn", "None"),
                             new XElement("ColumnList",
                                          from LabelV6.FieldsRow Field in old_label.Fields.Rows
                                          select new XElement("Column", Field.sName.Substring(Field.sName.IndexOf(':') + 2).Trim()))));




             // The join element is always built, but it is added only when the old label has
             // links.
             XElement XMLJoinInfo = getJoinInfo(Links, sSourceType);

             XElement SortAndSource;
            if (old_label.Links.Count > 0)
            {
                // The join element is appended inside DataSources after the DataSource element, so
                // it sits beside the sorting and source settings.
                sortAndSource.Add(XMLJoinInfo);
                SortAndSource = sortAndSource;
            }
            else
            {
                SortAndSource = sortAndSource;
            }

            //Designer Items



            XElement root = new XElement("Root",
                new XElement("Layout",

                    new XAttribute("RulerUnits", "Inch"),
                    new XElement("Family", family),
                    new XElement("Type", type),
                    new XElement(getLayoutItems(lastPageLayoutRow)),
                    SortAndSource
                    ));


            //PageLayout Width and Height
            XAttribute width = PageLayout.Select(pageLayout => new XAttribute("Width", (pageLayout.LabelWidth * 96f))).FirstOrDefault();

            // Both sizes are taken from the first page layout row and multiplied by 96, so a 4 by
            // 2 label gives Width 384 and Height 192. With no rows, FirstOrDefault yields null and
            // LINQ to XML ignores null content, so the DesignerItems element then carries no size
            // attributes.
            XAttribute height = PageLayout.Select(pageLayout => new XAttribute("Height", (pageLayout.LabelHeight * 96f))).FirstOrDefault();






            int nDesignerItemsCreated = 0;
            // This query is lazy. Each ToList call in the loop below takes a fresh list of every
            // AtomBucket name.
            IEnumerable<string> namesOfItemsAlreadyUsed = old_label.AtomBucket.Select(atomBucketRows => atomBucketRows.sName);
            bool hasPreText= false;
            string subString = string.Empty;
            List<LabelV6.AtomBucketRow> subitems = new List<LabelV6.AtomBucketRow>();
            // These rows are not converted on their own. They reach the barcode converter as
            // children matched by nParent.
            List<LabelV6.AtomBucketRow> otherInfo = old_label.AtomBucket.Where(a => a.nType == (short)LabelV6Converter.ShapeTypes.kProton).ToList();

            List<XElement> XMLAtomDesignerItems = new List<XElement>();
            foreach (LabelV6.AtomBucketRow item in old_label.AtomBucket) //parcours de la table AtomBucket
            {
                // Items sharing a dotted prefix form one group that is converted once, at the
                // entry ending in ".0" or ".000". For example, with "Item1.0" and "Item1.1", the
                // first entry collects both as subitems, and the second is skipped by the
                // continue. Names without a dot are converted alone with an empty subitems list.
                if (item.sName.Contains("."))
                {
                    if (item.sName.EndsWith(".000") || item.sName.EndsWith(".0"))
                    {
                        subString = item.sName.Substring(0, item.sName.IndexOf("."));
                        // Only the entries named "<prefix>." belong to the group, so "Item1" does
                        // not pick up "Item10" or "MyItem1".
                        subitems = old_label.AtomBucket.Where(atomBucketRows => atomBucketRows.sName.StartsWith(subString + ".")).ToList<LabelV6.AtomBucketRow>();
                    }
                    else
                    {
                        continue;
                    }
                }
                // True when either the pre string or the post string is present. It is passed only
                // to the barcode and text converters.
                hasPreText = (!string.IsNullOrEmpty(item.sPreString) || !string.IsNullOrEmpty(item.sPostString));
                // Every converter advances the shared nDesignerItemsCreated counter through ref,
                // so each item's position in this loop affects the numbering of the later items.
                switch (item.nType)
                {
                    case (short)LabelV6Converter.ShapeTypes.kAtomEllipse:
                        XMLAtomDesignerItems.Add(GetEllipseXElement(item, ref nDesignerItemsCreated));
                        break;
                    case (short)LabelV6Converter.ShapeTypes.kAtomLine:
                        XMLAtomDesignerItems.Add(GetLineXElement(item, ref nDesignerItemsCreated));
                        break;
                    case (short)LabelV6Converter.ShapeTypes.kAtomRectangle:
                        XMLAtomDesignerItems.Add(GetRectangleXElement(item, ref nDesignerItemsCreated));
                        break;
                    case (short)LabelV6Converter.ShapeTypes.kAtomBarCode:
                        XMLAtomDesignerItems.Add(GetBarcodeXElementGroup(hasPreText,subitems, otherInfo.Where(a => a.nParent == item.nIndex && a.nType != 0).ToList(), item, ref nDesignerItemsCreated, firstRowIsColHeader, Fields, namesOfItemsAlreadyUsed.ToList()));
                        break;
                    case (short)LabelV6Converter.ShapeTypes.kAtomText:
                        XMLAtomDesignerItems.Add(GetStaticTextXElementGroup(hasPreText,subitems, item, ref nDesignerItemsCreated, firstRowIsColHeader, Fields, namesOfItemsAlreadyUsed.ToList()));
                        break;
                    case (short)LabelV6Converter.ShapeTypes.kAtomPicture:
                        XMLAtomDesignerItems.Add(GetPictureXElement(item, ref nDesignerItemsCreated, firstRowIsColHeader, Fields));
                        break;
                    case (short)LabelV6Converter.ShapeTypes.kProton:
                        // Nothing is emitted here, because these rows were already handed to their
                        // parent barcode.
                        break;
                    default:
                        // Unknown shape types still add an empty DesignerItem, so the output keeps
                        // an entry for them.
                        XMLAtomDesignerItems.Add(new XElement("DesignerItem"));
                        break;


                }
                // Cleared so that a following ungrouped item does not inherit this item's group
                // members.
                subString = string.Empty;
                subitems.Clear();
            }
   



            XElement designerItemsGroup =
              new XElement("DesignerItems", width, height, XMLAtomDesignerItems.ToArray());





          





            // Children of Root appear in the order they are added: Layout, DesignerItems,
            // Connections, Filters, SelectedFilter, then PrintProperties.
            root.Add(designerItemsGroup);
            root.Add(new XElement("Connections"));


            XElement FilterInfoNew = getWholeFilter(Fields, old_label.FilterNew, sSourceType);

            // A missing or empty filter result is replaced by an empty Filters element, so the
            // element is always present.
            if (FilterInfoNew == null || FilterInfoNew.IsEmpty)
            {

                root.Add(new XElement("Filters"));
            }
            else
            {
                root.Add(FilterInfoNew);
            }

            root.Add(new XElement("SelectedFilter", getSelectedFilterNumber(FS).ToString()));

            // Built after the filter step, so FilterPromptChecked holds whatever value
            // filterPromptChecked has at this point, which is false unless it was changed after
            // the reset at the start. Most other print settings are fixed values.
            XElement printPropertiesXML = new XElement("PrintProperties",
                            new XElement("ManualFromUser", "True"),
                            new XElement("ManualFromUserCopies", "1"),
                            new XElement("Consecutive", "False"),
                            new XElement("FilterPromptChecked", filterPromptChecked.ToString()),
                            new XElement("UseDynamicCols", "False"),
                            new XElement("UseDynamicWhichCol", "0"),
                            new XElement("DynamicSubstituteValue", "0"),
                            new XElement("DynamicPrintNoCopiesEnabled", "True"),
                            new XElement("DynamicUseSubstitutionEnabled", "False"),
                            new XElement("DynamicLimitMaximunCopiesEnabled", "True"),
                            new XElement("DynamicMaximunNumberOfCopies", "999"),
                            new XElement("NumberOfLabelsFullPage", "True"),
                            new XElement("NumberOfLabelsText", "4"),
                            new XElement("BeginningCol", "1"),
                            new XElement("BeginningRow", "1"),
                            new XElement("PrintingOrder", getPrintOrder(project.bPhoneBook)),
                            new XElement("PrinterName", (printInfo.IsPrinterNameNull() ? string.Empty : printInfo.PrinterName))

                            );

            root.Add(printPropertiesXML);
            // The root is kept in the static field as well as saved, so it stays available after
            // this call returns.
            xmlConvertedLabx = root;
            // XElement.Save writes the file to this path, replacing any file that already exists
            // there.
            root.Save(newLabx);

            Console.WriteLine("Saved to: " + newLabx);

            //Wasp compatibility code
            if(listConversionErrors.Count > 0)
            {
                // Each collected message is printed under the same "Warning:" heading, whatever
                // its level.
                foreach(WaspConversionError listItem in listConversionErrors)
                {
                    Console.WriteLine("Warning:");
                    Console.WriteLine(listItem.ErrorMessage);
                    Console.WriteLine();
                }
            }
        }




        #region Barcode Conversion Methods

        /// <summary>
        /// Converts special chars used in Supply Chain Labeler to standard ascii codes
        /// that tell Zebra Connect to use Symbol characters.
        /// (Generally in: Python they are: \xb9, \xb2, \xb3, and \xbc)
        /// (In Ruby they are: ¹ ² ³ ¼)
        /// </summary>
        /// <returns></returns>
        public static string TranslateSpecialChars(string _display_code, int nBcSymbology)
        {
            // First pass: each of the four special characters is swapped for its own marker
            // character, and every other character is copied as is.
            StringBuilder blep = new StringBuilder();

            string temp = _display_code;
            foreach (char c in temp)
            {
                if (c == '¹')
                {
                    blep.Append('Ĭ');
                }
                else if (c == '²')
                {
                    blep.Append('ĭ');
                }
                else if (c == '³')
                {
                    blep.Append('Į');
                }
                else if (c == '¼')
                {
                    blep.Append('į');
                }
                else
                {
                    blep.Append(c);
                }
            }

            // The order of these steps matters. Code page conversion comes first, then the
            // extended-mode encoding, and last the glyph replacement. That way the low control
            // characters produced by the extended encoding also receive visible glyphs.
            _display_code = Get437String(blep.ToString());

            _display_code = EncodeExtendedCharsInCode128(_display_code, nBcSymbology);

            // Every control character from 0x01 to 0x1F gets a visible glyph except 0x0A and 0x0D,
            // which pass through, and 0x7F is replaced as well.
            _display_code = _display_code.Replace('\x01', '☺');
            _display_code = _display_code.Replace('\x02', '☻');
            _display_code = _display_code.Replace('\x03', '♥');
            _display_code = _display_code.Replace('\x04', '♦');
            _display_code = _display_code.Replace('\x05', '♣');
            _display_code = _display_code.Replace('\x06', '♠');
            _display_code = _display_code.Replace('\x07', '•');
            _display_code = _display_code.Replace('\x08', '◘');
            _display_code = _display_code.Replace('\x09', '○');
            _display_code = _display_code.Replace('\x0B', '♂');
            _display_code = _display_code.Replace('\x0C', '♀');
            _display_code = _display_code.Replace('\x0E', '♫');
            _display_code = _display_code.Replace('\x0F', '☼');
            _display_code = _display_code.Replace('\x10', '►');
            _display_code = _display_code.Replace('\x11', '◄');
            _display_code = _display_code.Replace('\x12', '↕');
            _display_code = _display_code.Replace('\x13', '‼');
            _display_code = _display_code.Replace('\x14', '¶');
            _display_code = _display_code.Replace('\x15', '§');
            _display_code = _display_code.Replace('\x16', '▬');
            _display_code = _display_code.Replace('\x17', '↨');
            _display_code = _display_code.Replace('\x18', '↑');
            _display_code = _display_code.Replace('\x19', '↓');
            _display_code = _display_code.Replace('\x1A', '→');
            _display_code = _display_code.Replace('\x1B', '←');
            _display_code = _display_code.Replace('\x1C', '∟');
            _display_code = _display_code.Replace('\x1D', '↔');
            _display_code = _display_code.Replace('\x1E', '▲');
            _display_code = _display_code.Replace('\x1F', '▼');
            _display_code = _display_code.Replace('\x7F', '⌂');
            return _display_code;
        }

        /// <summary>
        /// Rebuilds the string so that each character becomes the char whose numeric value equals
        /// its code page 437 byte.
        /// </summary>
        private static string Get437String(string sNewCodeValue)
        {
            StringBuilder sb = new StringBuilder();
            char[] allChars = sNewCodeValue.ToCharArray();

            foreach (char c in allChars)
            {
                switch (c)
                {
                    // The listed characters are copied unchanged. The marker characters are
                    // outside code page 437 and would otherwise be lost to the encoder's
                    // replacement character.
                    case '\x04':
                    case '\x1D':
                    case '\x1E':
                    case 'È':
                    case 'Ê':
                    case 'Ë':
                    case 'Ì':
                    case 'Í':
                    case 'Ĭ':
                    case 'ĭ':
                    case 'Į':
                    case 'į':
                        sb.Append(c);
                        break;

                    default:
                        // A character that code page 437 cannot represent comes back from the
                        // default encoder as '?', so it is not kept.
                        byte[] bytes = System.Text.Encoding.GetEncoding(437).GetBytes(new char[] { c });
                        foreach (byte b in bytes)
                        {
                            sb.Append((char)b);
                        }
                        break;
                }
            }

            return sb.ToString();
        }

        #region BARCODE & MAXICODE ENCODING
        /// <summary>
        /// Some Zebra printers require they get an "app char" for barcode scanners to work 
        /// properly when Extended Ascii chars are in Code128 barcode text.
        /// </summary>
        private static string EncodeExtendedCharsInCode128(string sText, int nBcSymbology)
        {
            string sTempString = sText;

            // bar codes that need app char
            switch (nBcSymbology)
            {
                // Only these symbology numbers get extended-mode encoding. Any other number
                // returns the text unchanged.
                case 6:
                case 22:
                case 23:
                case 24:
                case 25:
                    break;
                default:
                    return sTempString;
            }

            StringBuilder sb = new StringBuilder();
            char[] allChars = sText.ToCharArray();

            foreach (char c in allChars)
            {
                switch (c)
                {
                    case '\x04':
                    case '\x1D':
                    case '\x1E':
                    case 'È':
                    case 'Ê':
                    case 'Ë':
                    case 'Ì':
                    case 'Í':
                    case 'Ĭ':
                    case 'ĭ':
                    case 'Į':
                    case 'į':
                        // don't re-encode
                        sb.Append(c);
                        break;

                    default:
                        // Characters up to 255 map one to one onto ISO-8859-1 bytes. Characters
                        // above 255 that are not in the pass-through list above come back as '?'.
                        byte[] bytes = System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(new char[] { c });
                        for (int i = 0; i < bytes.Length; ++i)
                        {
                            // A high byte becomes the marker 'į' followed by the byte minus 128.
                            // For example, 'é' is 233, so it becomes 'į' followed by 'i' (105). A
                            // text of n high characters therefore grows by n characters.
                            if (bytes[i] > 127)
                            {
                                // bar code extended encoding mode marker
                                sb.Append('į');
                                // non-extended version of the character sans high-order bits
                                sb.Append((char)(bytes[i] - 128));
                            }
                            else
                            {
                                sb.Append((char)bytes[i]);
                            }
                        }
                        break;
                }
            }

            sTempString = sb.ToString();
            return sTempString;
        }




        /// <summary>
        /// A non-empty placeholder is returned as stored, skipping all character translation and
        /// the prefix step.
        /// </summary>
        public static string GetItemCode(LabelV6.AtomBucketRow item)
        {
            if (!String.IsNullOrEmpty(item.sSPlaceHld))
            {
                return item.sSPlaceHld;
            }
            else
            {
                string _t = TranslateSpecialChars(item.sSValue, item.nBcSym);

                if (item.nBcSym == (int)Symbologies.KBcSym128A ||
                    item.nBcSym == (int)Symbologies.KBcSym128B ||
                    item.nBcSym == (int)Symbologies.KBcSym128C ||
                    item.nBcSym == (int)Symbologies.KBcSymVeriCode)
                {
                    // For the three Code 128 variants and VeriCode, bBcAppend puts the 'ĭ' marker
                    // in front of the translated text. Other symbologies ignore the flag.
                    if (item.bBcAppend)
                    {
                        _t = @"ĭ" + _t;
                    }
                }

                return _t;
            }
        }

        /// <summary>
        /// Any symbology other than the three fixed Code 128 sets, including symbologies that are
        /// not Code 128 at all, returns "Auto".
        /// </summary>
        public static string GetCode128CharSet(int nSymbology)
        {
            string cSet = "Auto"; // means use Zebra's chips to autocompress

            switch ((Symbologies)nSymbology)
            {
                case Symbologies.KBcSym128A:
                    cSet = "A";
                    break;
                case Symbologies.KBcSym128B:
                    cSet = "B";
                    break;
                case Symbologies.KBcSym128C:
                    cSet = "C";
                    break;
            }

            return cSet;
        }

        /// <summary>
        /// PostNet uses half the stored bar height, so 0.5 gives 0.25. MaxiCode variants ignore the
        /// bar height and use 85% of the item height, so 1.0 gives 0.85.
        /// </summary>
        public static float GetBarcodeHeight(LabelV6.AtomBucketRow item)
        {
            if (item.nBcSym == (int)Symbologies.KBcSymPostNet)
            {
                return item.fBcBarHeight / 2f;
            }
            else if (item.nBcSym == (int)Symbologies.KBcSymMaxiA ||
                     item.nBcSym == (int)Symbologies.KBcSymMaxiB ||
                     item.nBcSym == (int)Symbologies.KBcSymMaxiC ||
                     item.nBcSym == (int)Symbologies.KBcSymMaxiDHL ||
                     item.nBcSym == (int)Symbologies.KBcSymMaxiSpecial)
            {
                return item.fHeight * 0.85f;
            }
            else
            {
                return item.fBcBarHeight;
            }
        }

        /// <summary>
        /// MaxiCode variants turn the stored percentage into a fraction and scale a fixed constant
        /// by it. For example, 50 becomes 0.5, giving 0.006496063. Other symbologies return the
        /// stored bar width unchanged.
        /// </summary>
        public static float GetBarcodeWidth(LabelV6.AtomBucketRow item)
        {
            if (item.nBcSym == (int)Symbologies.KBcSymMaxiA ||
                item.nBcSym == (int)Symbologies.KBcSymMaxiB ||
                item.nBcSym == (int)Symbologies.KBcSymMaxiC ||
                item.nBcSym == (int)Symbologies.KBcSymMaxiDHL ||
                item.nBcSym == (int)Symbologies.KBcSymMaxiSpecial)
            {
                // convert percentage to inch representation, but same scale
                float _width = item.fBcBarWidth_Percent / 100f;
                return 0.012992126f * _width;
            }
            else
            {
                return item.fBcBarWidth;
            }
        }

        #endregion

        #endregion



    }
}
