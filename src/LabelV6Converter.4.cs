/*
 * Converts data read from labeler v6 label records into the values, strings and XML elements that
 * the v7 labeler expects, with one static helper per setting. Numeric codes for rotation, line and
 * fill style, draw mode, data type, justification, bracket option, data source type and date/time
 * format are cast to enums and mapped by switch, with a fallback for unknown codes. Font family
 * names are split so that a suffix becomes a stretch, weight or style value. Two helpers also set
 * the shared static fields rowsFromFSCriteriaTable and hasQB, and warnings go through
 * AddWaspConversionError. Many helpers catch every exception, pass it to LogException and return
 * their default instead of throwing.
 */
using System;
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using LabelV6;
using System.Text;
using System.Drawing;
using System.Windows.Media;
using LabelV6Converter.Properties;

namespace LabelV6Converter
{
    public partial class LabelV6Converter
    {
        /// <summary>
        /// If there is a derived filter for the datasource - and either isblank or isnotblank is selected in the criteria list box
        /// these filters will not work as the are not supported in v7. Warn the user if this occurs.
        /// </summary>
        /// <param name="filtersTable"></param>
        /// <returns></returns>
        public static Hashtable reportNulls(FilterNewDataTable filtersTable)
        {
            // The table is keyed by filter set name, so it also serves as the set of names already
            // reported; every entry has the same value, "Fail".
            Hashtable badOpTable = new Hashtable();
            try
            {
                foreach (FilterNewRow derivedFilterRow in filtersTable)
                {
                    // Only these four operator strings match, by exact and case-sensitive
                    // comparison; any other operator leaves the row out of the table.
                    if ((derivedFilterRow.Op == "IsNotBlank") || (derivedFilterRow.Op == "IsBlank") || (derivedFilterRow.Op == "IsNull") || (derivedFilterRow.Op == "IsNotNull"))
                    {
                        // A filter set with several unsupported rows is reported once: its first
                        // such row adds the name and logs one message, and later rows for that
                        // name are skipped.
                        if (!badOpTable.Contains(derivedFilterRow.FSName))
                        {
                            badOpTable.Add(derivedFilterRow.FSName, "Fail");
                            // The message is logged at Information level under the heading "Data
                            // Source Filter" and names both the filter set and the operator.
                            AddWaspConversionError(WaspConversionError.WaspConversionErrorLevel.Information,
                                "The filter '" + derivedFilterRow.FSName.ToString() + "' could not be converted because comparison to '" + derivedFilterRow.Op.ToString() + "' is not available in labeler version 7. The same result can be obtained using the advanced filter in labeler v7 please adjust your label accordingly.",
                                 "Data Source Filter");
                        }

                    }
                }


            }
            catch (System.Exception ex)
            {
                // If a row throws partway through the loop, the entries added so far are still
                // returned, so the caller can get a partial table.
                LogException(ex);
            }

            return badOpTable;
        }


        public static XElement replaceFirstComposite(XElement filtersXelement)
        {
            // Only direct Filter children of the given element are visited.
            var filters = filtersXelement.Elements("Filter");

            XElement matchFirstFilter;
            foreach (var filter in filters)
            {
                // Descendants().Elements picks FilterDescriptor elements that are children of some
                // descendant, so the filter's own direct children are not searched, and First
                // takes the earliest in document order. With no match First throws, and this
                // method has no catch, so the exception reaches the caller.
                matchFirstFilter = filter.Descendants().Elements("FilterDescriptor").First();
                matchFirstFilter.SetAttributeValue("FilterType", "Telerik.Windows.Data.CompositeFilterDescriptorCollection");
            }

            // Attributes are set in place, so the returned element is the same instance that was
            // passed in.
            return filtersXelement;
        }

        public static int getSelectedFilterNumber(List<FSCriteriaRow> fsRows)
        {
            int filterNumber = 0;
            try
            {
                // The list is stored in the shared static field rowsFromFSCriteriaTable before the
                // search, so each call changes that state even when no filter is selected.
                rowsFromFSCriteriaTable = fsRows;
                foreach (FSCriteriaRow selectFilterRow in fsRows)
                {
                    // Only rows whose name starts with "Filter" (case-sensitive) and whose Default
                    // flag is set count; the first such row wins and the loop stops.
                    if (selectFilterRow.Name.StartsWith("Filter") && selectFilterRow.Default)
                    {
                        //The zero indexed filter number is the selected filter
                        filterNumber = selectFilterRow.Index - 1;
                        break;
                    }
                }

            }
            catch (System.Exception ex)
            {
                LogException(ex);
            }
            // With no default filter row or an empty list the result stays 0, the same value a
            // selected row with Index 1 gives. Example: a default row with Index 3 returns 2.
            return filterNumber;
        }

        public static string TranslateFilterDataType(int typesCol)
        {
            string filterType = string.Empty;
            try
            {

                // Casting an int to an enum does not fail, so any code with no case below,
                // including a negative one, reaches the default and gives "System.String".
                fields_dataType dataType_value = (fields_dataType)typesCol;
                // convert enum value to enum name
                switch (dataType_value)
                {
                    // Text, binary, GUID, currency, single-precision and long binary codes are all
                    // carried as a string filter type.
                    case fields_dataType._text:
                    case fields_dataType._memo:
                    case fields_dataType._guid:
                    case fields_dataType._varBinary:
                    case fields_dataType._binary:
                    case fields_dataType._currency:
                    case fields_dataType._single:
                    case fields_dataType._longBin:
                        filterType = "System.String";
                        break;
                    case fields_dataType._int:
                        filterType = "System.Int32";
                        break;
                    // Example: a column whose code is fields_dataType._numeric is filtered as
                    // "System.Int64".
                    case fields_dataType._numeric:
                    case fields_dataType._bigInt:
                        filterType = "System.Int64";
                        break;
                    case fields_dataType._bool:
                        filterType = "System.Boolean";
                        break;
                    case fields_dataType._byte:
                        filterType = "System.Byte";
                        break;
                    case fields_dataType._char:
                        filterType = "System.Char";
                        break;
                    case fields_dataType._date:
                    case fields_dataType._timeStamp:
                        filterType = "System.DateTime";
                        break;
                    case fields_dataType._time:
                        filterType = "System.TimeSpan";
                        break;
                    // The double, float and decimal codes share "System.Double".
                    case fields_dataType._double:
                    case fields_dataType._float:
                    case fields_dataType._decimal:
                        filterType = "System.Double";
                        break;
                    // The _long code gives "System.Int32", the same type as _int, while _numeric
                    // and _bigInt give "System.Int64".
                    case fields_dataType._long:
                        filterType = "System.Int32";
                        break;
                    default:
                        filterType = "System.String";
                        break;
                }

            }
            catch (System.Exception ex)
            {
                LogException(ex);
            }

            // The empty string is returned only after a logged exception; every switch path sets a
            // value.
            return filterType;
        }

        public static string GetAssemblyLocation()
        {
            string commandLocation = string.Empty;

            try
            {

                // GetExecutingAssembly is the assembly that holds this converter code, which need
                // not be the process's entry assembly.
                System.Reflection.Assembly linqassembly = System.Reflection.Assembly.GetExecutingAssembly();
                // Location is the full path of the loaded assembly file, file name included.
                commandLocation = linqassembly.Location;
            }
            catch (System.Exception ex)
            {
                LogException(ex);
            }

            return commandLocation;
        }

        public static string GetAssemblyPath()
        {
            string commandLocation = string.Empty;
            string commandPath = string.Empty;

            try
            {

                // Example: a location of "C:\Tools\Conv.dll" gives "C:\Tools\", trailing backslash
                // kept.
                commandLocation = GetAssemblyLocation();

                // Only "\" is searched. With no backslash, LastIndexOf returns -1, the length
                // becomes 0 and the result is an empty string.
                commandPath = commandLocation.Substring(0, commandLocation.LastIndexOf(@"\") + 1);
            }
            catch (System.Exception ex)
            {
                LogException(ex);
            }

            return commandPath;
        }

        //use an unique filename if a file already exists
        public static string ValidateNewLabxFileName(string sLabxFile)
        {
            // Each pass makes one candidate name and checks it against the disk again. The loop
            // ends when a free name is found.
            while (System.IO.File.Exists(sLabxFile))
            {
                // The name has no folder and no extension: for "C:\Out\Tag (2).labx" it is "Tag
                // (2)".
                string fileName = System.IO.Path.GetFileNameWithoutExtension(sLabxFile);

                bool alreadyAppended;

                // A name counts as already numbered when it ends with ')' and has a '(' anywhere
                // in it; any other name gets " (1)" appended.
                if (!fileName.EndsWith(")"))
                {
                    alreadyAppended = false;
                }
                else if (fileName.Contains('('))
                {
                    alreadyAppended = true;
                }
                else
                {
                    alreadyAppended = false;
                }

                if (!alreadyAppended)
                {
                    // Cutting the last five characters assumes the path ends with ".labx", which
                    // the new suffix puts back. Example: "Tag.labx" becomes "Tag (1).labx", and
                    // the while test checks that name next.
                    sLabxFile = sLabxFile.Substring(0, sLabxFile.Length - 5);
                    sLabxFile += " (1).labx";
                    continue;
                }

                fileName = System.IO.Path.GetFileNameWithoutExtension(sLabxFile);

                // This is the text from the last '(' to the end of the name, such as "(1)" from
                // "Tag (1)".
                string unique_part = fileName.Substring(fileName.LastIndexOf('('));

                int unique_num = 0;

                // The parse reads the text between the parentheses. If it is not an integer, as in
                // "Tag (draft)", the name is treated as not yet numbered and gets " (1)".
                bool isUnique_num = int.TryParse(unique_part.Substring(1, unique_part.Length - 2), out unique_num);

                if (!isUnique_num)
                {
                    sLabxFile = sLabxFile.Substring(0, sLabxFile.Length - 5) + " (1).labx";
                    continue;
                }

                // This counts the characters of the old "(n)" and of a space before it, so a change
                // in digit count is handled. Example: "Tag (9).labx" drops 4+5 characters and
                // becomes "Tag (10).labx", and "Tag(9).labx" drops 3+5 and becomes the same.
                int filename_part_chars = unique_part.Length + (fileName.EndsWith(" " + unique_part) ? 1 : 0);

                // Example: "Tag (1).labx" exists, "(1)" parses to 1, four plus five characters are
                // cut to leave "Tag", and " (2).labx" is added.
                unique_num++;

                unique_part = " (" + unique_num + ")";

                // The new suffix always brings its own space, so "Tag(4).labx" cuts 3+5 characters
                // and becomes "Tag (5).labx".
                sLabxFile = sLabxFile.Substring(0, sLabxFile.Length - filename_part_chars - 5);

                sLabxFile = sLabxFile + unique_part + ".labx";
            }

            // The returned path did not exist at the last File.Exists check; this method does not
            // create the file.
            return sLabxFile;
        }

        public static System.Drawing.Color GetVb6Color(int nColor)
        {
            // Color.FromArgb(int) reads the int as 0xAARRGGBB, and the outer call forces alpha to
            // 255, so the top byte of nColor is ignored.
            System.Drawing.Color tempColor = System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(nColor));
            // Red and blue are swapped because the stored value keeps red in its low byte, as VB6
            // colors do. Example: nColor 255 (0x0000FF) reads as B=255, and the result is opaque
            // red with R=255, G=0, B=0.
            System.Drawing.Color color = System.Drawing.Color.FromArgb(255, tempColor.B, tempColor.G, tempColor.R);
            return color;
        }
        public static string TranslateDrawingStyle(int nDrawingStyle)
        {
            // Each case casts a DrawingStyles member to int so it can be compared with the stored
            // numeric code.
            switch (nDrawingStyle)
            {
                case (int)LabelV6Converter.DrawingStyles.KvbDsSolid:
                    return "Solid";
                case (int)LabelV6Converter.DrawingStyles.KvbDsDot:
                    return "Dot";
                case (int)LabelV6Converter.DrawingStyles.KvbDsDash:
                    return "Dash";
                case (int)LabelV6Converter.DrawingStyles.KvbDsDashDot:
                    return "Dash Dot";
                case (int)LabelV6Converter.DrawingStyles.KvbDsDashDotDot:
                    return "Dash Dot Dot";
                case (int)LabelV6Converter.DrawingStyles.KvbDsTransparent:
                    return "Transparent";
                // The inside-solid style has no separate name in the result and is written as
                // "Solid", the same as any unknown code.
                case (int)LabelV6Converter.DrawingStyles.KvbDsInsideSolid:
                    return "Solid";
                default:
                    return "Solid";
            }
        }
        public static string TranslateFillingStyle(int nFillingStyle)
        {
            switch (nFillingStyle)
            {
                case (int)LabelV6Converter.FillingStyles.KvbFsSolid:
                    return "Solid";
                // Each stored fill-style number gives the style of the same name. Any change here
                // changes how existing labels look after conversion.
                case (int)LabelV6Converter.FillingStyles.KvbFsHorLine:
                    return "Horizontal Line";
                case (int)LabelV6Converter.FillingStyles.KvbFsVertLine:
                    return "Vertical Line";
                case (int)LabelV6Converter.FillingStyles.KvbFsUpDiag:
                    return "Up Diagonal";
                case (int)LabelV6Converter.FillingStyles.KvbFsDownDiag:
                    return "Down Diagonal";
                case (int)LabelV6Converter.FillingStyles.KvbFsTrans:
                    return "Transparent";
                case (int)LabelV6Converter.FillingStyles.KvbFsCross:
                    return "Cross";
                case (int)LabelV6Converter.FillingStyles.KvbFsDiagCross:
                    return "Diagonal Cross";
                // An unknown fill code gives "Solid", not "Transparent".
                default:
                    return "Solid";
            }
        }
        public static string TranslateDrawingMode(int nDrawingMode, string sItemName)
        {
            string retVal = string.Empty;
            // Both branches return the same CopyPen resource string; the mode only decides whether
            // a message is logged.
            switch (nDrawingMode)
            {
                //We can only use CopyPen if DrawMode Transparent(12) is also set
                case 12:
                    retVal = Resources.konst_LineDrawMode_CopyPen;
                    break;
                //The default was XorPen (7) which caused labels to be printed without borders
                default:
                    retVal = Resources.konst_LineDrawMode_CopyPen;
                    // Every mode other than 12 logs one Information message for the item. It names
                    // the old mode through the DrawModes enum, and a code with no enum member
                    // prints as its number.
                    AddWaspConversionError(WaspConversionError.WaspConversionErrorLevel.Information,
                        sItemName + ": DrawMode was set to " + ((LabelV6Converter.DrawModes)nDrawingMode).ToString() + " in the old .lab file. We only support one DrawMode in the new Labeler product currently, which is equivalent to 'CopyPen' DrawMode in Labeler v6.",
                        sItemName + ": DrawMode reset");
                    break;
            }
            return retVal;
        }
        public static int TranslateRotationAngle(int nRotationSpec)
        {
            // Angles come back as negative degrees, so a 90 code gives -90, and 0 or any unknown
            // code gives 0. Only the angle is mapped; TranslateRotationAndFixCoordinates also
            // moves and resizes the item.
            RotationAngles nRotation = (RotationAngles)nRotationSpec;
            switch (nRotation)
            {

                case RotationAngles.KRotate90:
                    return -90;
                case RotationAngles.KRotate180:
                    return -180;
                case RotationAngles.KRotate270:
                    return -270;
                default:
                    return 0;
            }
        }
        public static int TranslateRotationAndFixCoordinates(AtomBucketRow item)
        {
            int newRotationAngle = 0;
            float heightWidthRatio = 0;
            float tempDim = 0;

            // The row is changed in place: for 90 and 270 its top, left, width and height are
            // rewritten. Running it a second time on the same row swaps the sides back and shifts
            // by the opposite amount, which undoes the first call.
            switch ((LabelV6Converter.RotationAngles)item.nRotation)
            {

                case LabelV6Converter.RotationAngles.KRotate90:
                    newRotationAngle = -90;
                    // This value is half the signed difference of height less width, not a ratio.
                    // Moving top and left by it spins the box about its center when width and
                    // height are swapped. Example: a 100x40 (width x height) box gives -30, so top
                    // goes up by 30, left goes right by 30, and the box becomes 40x100 with the
                    // same center.
                    heightWidthRatio = (item.fHeight - item.fWidth) / 2;
                    item.fTop += heightWidthRatio;
                    item.fLeft -= heightWidthRatio;
                    tempDim = item.fWidth;
                    item.fWidth = item.fHeight;
                    item.fHeight = tempDim;
                    break;
                case LabelV6Converter.RotationAngles.KRotate180:
                    // A half turn keeps width and height, so only the angle is set.
                    newRotationAngle = -180;
                    break;
                case LabelV6Converter.RotationAngles.KRotate270:
                    newRotationAngle = -270;
                    // This is the same center-keeping shift and swap as the 90-degree case, since
                    // a three-quarter turn also swaps the sides.
                    heightWidthRatio = (item.fHeight - item.fWidth) / 2;
                    item.fTop += heightWidthRatio;
                    item.fLeft -= heightWidthRatio;
                    tempDim = item.fWidth;
                    item.fWidth = item.fHeight;
                    item.fHeight = tempDim;
                    break;
                default:
                    newRotationAngle = 0;
                    break;
            }

            // Example: a 270 code on a 100x40 box returns -270 and leaves a 40x100 box with the
            // same center.
            return newRotationAngle;
        }

        public static string TranslateAllowResize(bool nPicStretch)
        {
            string retVal = "AllowResize";
            // A stretchable picture maps to "AllowResize"; otherwise the rectangle is sized to the
            // template.
            if (!nPicStretch)
            {
                retVal = "SizeRectangleToTemplate";
            }
            return retVal;
        }
        public static string TranslateTextWeight(bool oldLabelerTxtWeight, string fontName)
        {
            //labeler generates an italicstyle instead of a weight for some fonts that have a black version
            if (!string.IsNullOrEmpty(fontName))
            {
                // The check is case-sensitive and runs before the bold flag, so any name ending in
                // "Black" gives "Black" whether bold is set or not.
                if (fontName.EndsWith("Black"))
                {
                    return "Black";
                }
            }

            if (oldLabelerTxtWeight)
            {
                return "Bold";
            }

            // Example: "Arial" with the bold flag gives "Bold"; with the flag clear it gives
            // "Normal".
            return "Normal";
        }


        public static string TranslateTextStyle(bool oldLabelerTxtStyle, string fontFamName)
        {
            string txtStyle;


            // This value is also what the method returns when an exception is caught.
            txtStyle = "Normal";
            try
            {
                //old labeler stored font italic, new labeler supports Italic Oblique and Normal for some
                //scalable fonts only. Originally we only had italic and normal so we are going to emulate that here.

                //bug 13997 targeted. OLd labeler code generated an italic style for narrow fonts - not elegant
                //to replicate the bug but best way I can determine to be backwards compatible.
                //only applies in the italic mode. in normal mode - narrow is not italic but narrow is black.
                var fontInfo =
                      from curFamily in Fonts.SystemFontFamilies
                      where curFamily.Source == fontFamName
                      select curFamily.FamilyTypefaces;

                //query above returns empty if the font is not found - as it seems to be true for laser fonts
                bool foundAfont = false;
                // The outer loop runs once for each installed family whose Source equals the name.
                // The inner loop checks every typeface and sets the flag when any style prints as
                // "Italic".
                foreach (var family in fontInfo)
                {
                    foreach (FamilyTypeface aFont in family)
                    {
                        if (aFont.Style.ToString() == "Italic")
                        {
                            foundAfont = true;
                        }
                    }
                }

                // The checks run in this order: no italic typeface plus the italic flag gives
                // "Oblique"; a name ending in " Black" plus the flag gives "Oblique"; the flag
                // alone gives "Italic"; without the flag the result is "Normal". Example: an
                // installed family with an italic face and the flag set gives "Italic".
                if (!foundAfont && oldLabelerTxtStyle)
                {
                    txtStyle = "Oblique";
                    return txtStyle;

                }
                else
                {
                    //non-laser 2D font hacked to italic but becomes black in new labeler
                    // want oblique instead
                    if (fontFamName.EndsWith(" Black"))
                    {
                        // The suffix test here needs a space before "Black", while
                        // TranslateTextWeight matches "Black" without one.
                        if (oldLabelerTxtStyle)
                        {
                            txtStyle = "Oblique";
                            return txtStyle;
                        }

                    }

                    //was called italic in old labeler
                    if (oldLabelerTxtStyle)
                    {
                        txtStyle = "Italic";
                        return txtStyle;
                    }
                }
                //no style changes required return normal
                txtStyle = "Normal";
            }
            catch (System.Exception ex)
            {
                LogException(ex);
            }

            return txtStyle;
        }
        public static XElement TranslateDynamicDatasource(AtomBucketRow item, string sDBcolumn, List<string> listItemNames)
        {

            XElement vb6vdsSource = null;
            try
            {
                // The type code decides which translator builds the element. sDBcolumn is used
                // only for data source columns, and listItemNames only for bind-to-object sources.
                BoundSourceType newVersionNumber = (BoundSourceType)item.nSVType;
                switch (newVersionNumber)
                {
                    case LabelV6Converter.BoundSourceType.kSVTypeEDF:
                        vb6vdsSource = TranslateDatabaseColumn(item, sDBcolumn);
                        break;
                    case LabelV6Converter.BoundSourceType.kSVTypeDateTime:
                        {
                            // The date/time case passes the item's separate fields rather than the
                            // row, so TranslateDateTimeSource does not depend on the row type.
                            vb6vdsSource = TranslateDateTimeSource(item.nSVType, item.nDTVal, item.nDT4Mat_D, item.nDT4Mat_T, item.nDTOffsetYrs, item.nDTOffsetMns, item.nDTOffsetDays);
                        }
                        break;
                    case LabelV6Converter.BoundSourceType.kSVTypeSerialNumeric:
                        {
                            vb6vdsSource = TranslateSerialNumeric(item);
                        }
                        break;
                    case LabelV6Converter.BoundSourceType.kSVTypeSerialAlpha:
                        vb6vdsSource = TranslateSerialAlpha(item);
                        break;
                    case BoundSourceType.kSVTypeSerialUserDefList:
                        vb6vdsSource = TranslateUserDefinedList(item);
                        break;
                    case LabelV6Converter.BoundSourceType.kSVTypePromptKeyboard:
                        {
                            vb6vdsSource = TranslatePromptAtPrint(item);
                        }
                        break;
                    case LabelV6Converter.BoundSourceType.kSVTypeBindToObject:
                        vb6vdsSource = TranslateBindToObject(item, listItemNames);
                        break;
                    case LabelV6Converter.BoundSourceType.kSVTypeLabelNumberN:
                        {
                            // The label number source takes no data from the item.
                            vb6vdsSource = TranslateLabelNumberN();
                        }
                        break;
                    case LabelV6Converter.BoundSourceType.kSVTypeStatic:
                        vb6vdsSource = TranslateStaticString(item);
                        break;
                }

            }
            catch (System.Exception ex)
            {
                LogException(ex);
            }

            // A type code with no case above, such as kSVTypePromptUserDefList, leaves the result
            // null, and so does a caught exception, so callers receive null in both cases.
            return vb6vdsSource;
        }

        public static XElement TranslateDateTimeSource(int nSVType, int includes, int date_length, int time_length, int years, int months, int days)
        {
            string v7Includes = string.Empty;
            string v7Time = string.Empty;
            string v7Date = string.Empty;

            try
            {
                // The casts cannot throw. If the catch does run, null is returned, while every
                // other path builds an element.
                dateTime_Length v6date_length = (dateTime_Length)date_length;
                dateTime_Length v6time_length = (dateTime_Length)time_length;
                // A negative includes code leaves Includes, DateFormat and TimeFormat empty, and
                // the element is still built with the year, month and day offsets.
                if (includes > -1)
                {
                    dateTime_Includes v6includes = (dateTime_Includes)includes;

                    switch (v6includes)
                    {
                        // The Start member gives date only; unknown includes codes fall back to
                        // "Date/Time".
                        case dateTime_Includes.kDTVal_Start:
                            v7Includes = "Date";
                            break;
                        case dateTime_Includes.kDTVal_DateTime:
                            v7Includes = "Date/Time";
                            break;
                        case dateTime_Includes.kDTVal_Time:
                            v7Includes = "Time";
                            break;
                        case dateTime_Includes.kDTVal_TimeDate:
                            v7Includes = "Time/Date";
                            break;
                        default:
                            v7Includes = "Date/Time";
                            break;
                    }
                    // Length codes other than these three leave the matching format text empty.
                    // Date and time share one length enum.
                    switch (v6date_length)
                    {
                        case dateTime_Length.kDT4Mat_Start:
                            v7Date = "Long Date";
                            break;
                        case dateTime_Length.kDT4Mat_Medium:
                            v7Date = "Medium Date";
                            break;
                        case dateTime_Length.kDT4Mat_Short:
                            v7Date = "Short Date";
                            break;
                    }
                    switch (v6time_length)
                    {
                        case dateTime_Length.kDT4Mat_Start:
                            v7Time = "Long Time";
                            break;
                        case dateTime_Length.kDT4Mat_Medium:
                            v7Time = "Medium Time";
                            break;
                        case dateTime_Length.kDT4Mat_Short:
                            v7Time = "Short Time";
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogException(ex);
                return null;
            }

            // Both format names come from their own codes whatever Includes says, so a time-only
            // source still carries a DateFormat. Example: includes kDTVal_Time, a short time code
            // and offsets 0, 0, 7 give Includes "Time", TimeFormat "Short Time", Years "0", Months
            // "0" and Days "7".
            var v7dateTime = new XElement("DateTime",
                                new XElement("Includes", v7Includes),
                                new XElement("DateFormat", v7Date),
                                new XElement("TimeFormat", v7Time),
                                //return offset
                                new XElement("Years",years.ToString()),
                                new XElement("Months",months.ToString()),
                                new XElement("Days",days.ToString()));

            return v7dateTime;

        }

        //Used for graphics only - compare to V7 TextboxDisplayTextManager.GetDataString()
        public static string getGraphicText(string sSValue, int nSVType, int includes, int date_length, int time_length, int years, int months, int days, string sPlaceholder)
        {
            // The stored value is encoded first, so the sample and placeholder checks below
            // compare against the encoded text.
            string rText = encodeSpecialCharacters(sSValue);
            try
            {
                if (string.IsNullOrEmpty(rText))
                {
                    rText = "Sample 123";
                }
                // An includes code of -1 returns at once, before the placeholder swap, so an empty
                // value then yields "Sample 123" and never sPlaceholder.
                if (includes == -1)
                {
                    return rText;
                }
                var retVal = new StringBuilder();
                BoundSourceType newVersionNumber = (BoundSourceType)nSVType;

                dateTime_Length v6date_length = (dateTime_Length)date_length;
                dateTime_Length v6time_length = (dateTime_Length)time_length;

                // Only a date/time source replaces the text; every other source type keeps the
                // encoded stored value.
                if (newVersionNumber == BoundSourceType.kSVTypeDateTime)
                {
                    // The preview uses the clock at conversion time, shifted by the offsets, and
                    // every ToString below uses the current culture.
                    DateTime tempTime = DateTime.Now;
                    dateTime_Includes v6includes = (dateTime_Includes)includes;
                    // Years, then months, then days are added. AddMonths clamps to the month's
                    // last day, so a 31st plus one month lands on the last day of a shorter month
                    // before the days are added.
                    tempTime = tempTime.AddYears(years);
                    tempTime = tempTime.AddMonths(months);
                    tempTime = tempTime.AddDays(days);
                    switch (v6includes)
                    {
                        case dateTime_Includes.kDTVal_Start:
                            switch (v6date_length)
                            {
                                case dateTime_Length.kDT4Mat_Start:
                                    // "D" is the culture's long date pattern. "dd-MMM-yyyy" is a
                                    // two-digit day, an abbreviated month name and a four-digit
                                    // year. "d" is the short date pattern. The same three formats
                                    // repeat in the cases below.
                                    retVal.Append(tempTime.ToString("D"));
                                    break;
                                case dateTime_Length.kDT4Mat_Medium:
                                    retVal.Append(tempTime.ToString("dd-MMM-yyyy"));
                                    break;
                                case dateTime_Length.kDT4Mat_Short:
                                    retVal.Append(tempTime.ToString("d"));
                                    break;
                            }
                            break;
                        case dateTime_Includes.kDTVal_DateTime:
                            switch (v6date_length)
                            {
                                case dateTime_Length.kDT4Mat_Start:
                                    retVal.Append(tempTime.ToString("D"));
                                    break;
                                case dateTime_Length.kDT4Mat_Medium:
                                    retVal.Append(tempTime.ToString("dd-MMM-yyyy"));
                                    break;
                                case dateTime_Length.kDT4Mat_Short:
                                    retVal.Append(tempTime.ToString("d"));
                                    break;
                            }
                            switch (v6time_length)
                            {
                                case dateTime_Length.kDT4Mat_Start:
                                    // For time, "T" is the long time pattern, "t" the short one,
                                    // and "H:mm" a 24-hour time with no leading zero on the hour.
                                    retVal.Append(" " + tempTime.ToString("T"));
                                    break;
                                case dateTime_Length.kDT4Mat_Medium:
                                    retVal.Append(" " + tempTime.ToString("t"));
                                    break;
                                case dateTime_Length.kDT4Mat_Short:
                                    retVal.Append(" " + tempTime.ToString("H:mm"));
                                    break;
                            }
                            break;
                        case dateTime_Includes.kDTVal_Time:
                            switch (v6time_length)
                            {
                                case dateTime_Length.kDT4Mat_Start:
                                    // A time-only result also starts with this space, since the
                                    // time text is appended with its separator even though nothing
                                    // comes before it.
                                    retVal.Append(" " + tempTime.ToString("T"));
                                    break;
                                case dateTime_Length.kDT4Mat_Medium:
                                    retVal.Append(" " + tempTime.ToString("t"));
                                    break;
                                case dateTime_Length.kDT4Mat_Short:
                                    retVal.Append(" " + tempTime.ToString("H:mm"));
                                    break;
                            }
                            break;
                        case dateTime_Includes.kDTVal_TimeDate:
                            switch (v6time_length)
                            {
                                case dateTime_Length.kDT4Mat_Start:
                                    // In time-first order the time has no leading space and the
                                    // date gets the separator.
                                    retVal.Append(tempTime.ToString("T"));
                                    break;
                                case dateTime_Length.kDT4Mat_Medium:
                                    retVal.Append(tempTime.ToString("t"));
                                    break;
                                case dateTime_Length.kDT4Mat_Short:
                                    retVal.Append(tempTime.ToString("H:mm"));
                                    break;
                            }
                            switch (v6date_length)
                            {
                                case dateTime_Length.kDT4Mat_Start:
                                    retVal.Append(" " + tempTime.ToString("D"));
                                    break;
                                case dateTime_Length.kDT4Mat_Medium:
                                    retVal.Append(" " + tempTime.ToString("dd-MMM-yyyy"));
                                    break;
                                case dateTime_Length.kDT4Mat_Short:
                                    retVal.Append(" " + tempTime.ToString("d"));
                                    break;
                            }
                            break;
                    }
                    // If no switch case matched, the builder is empty here and the text falls back
                    // to the sample below.
                    rText = retVal.ToString();
                }

                if (string.IsNullOrEmpty(rText))
                {
                    rText = "Sample 123";
                }
                // Any result equal to "Sample 123", including a stored value with exactly that
                // text, is replaced by the placeholder when one is given.
                if (rText.Equals("Sample 123"))
                {
                    if (!string.IsNullOrEmpty(sPlaceholder))
                    {
                        rText = sPlaceholder;
                    }
                }


            }
            catch (System.Exception ex)
            {
                LogException(ex);
            }

            return rText;
        }

        //Maps filter type used at design time
        public static string TranslateMappedType(int nSVType, bool hasSTprefixOrPostfix, bool bIsDynamicDataSourceNull)
        {
            string sVal = string.Empty;
            try
            {
                // The returned strings are mapping type names for the design-time setting, and
                // unknown codes give "None".
                BoundSourceType newVersionNumber = (BoundSourceType)nSVType;
                switch (newVersionNumber)
                {
                    case BoundSourceType.kSVTypeBindToObject:
                        // A bind-to-object source whose dynamic data source is null is written as
                        // "None".
                        if (bIsDynamicDataSourceNull)
                        {
                            sVal = "None";
                        }
                        else
                        {
                            sVal = "BindToObject";
                        }
                        break;
                    case BoundSourceType.kSVTypeDateTime:
                        sVal = "DateTime";
                        break;
                    case BoundSourceType.kSVTypeEDF:
                        sVal = "DataSource";
                        break;
                    case BoundSourceType.kSVTypePromptKeyboard:
                        sVal = "PromptAtPrint";
                        break;
                    case BoundSourceType.kSVTypeSerialAlpha:
                        sVal = "SerialAlphabetic";
                        break;
                    case BoundSourceType.kSVTypeSerialNumeric:
                        sVal = "SerialNumer";
                        break;
                    case BoundSourceType.kSVTypeSerialUserDefList:
                        sVal = "UserDefinedList";
                        break;
                    case BoundSourceType.kSVTypePromptUserDefList:
                        sVal = "Enumerated";
                        break;
                    case BoundSourceType.kSVTypeStatic:
                        // Static text becomes "StringBuilder" only when it has a prefix or
                        // postfix; plain static text maps to "None".
                        if (hasSTprefixOrPostfix)
                        {
                            sVal = "StringBuilder";
                        }
                        else
                        {
                            sVal = "None";
                        }
                        break;
                    //for multisheet labels no longer used
                    case LabelV6Converter.BoundSourceType.kSVTypeLabelNumberN:
                        // Label number sources and prompt-from-list sources both map to
                        // "Enumerated".
                        sVal = "Enumerated";
                        break;
                    default:
                        sVal = "None";
                        break;
                }
            }
            catch (System.Exception ex)
            {
                LogException(ex);
            }

            return sVal;
        }

        //This generates a text representation of the mapped fields when a csv datasource was used.
        //Handles feature where first row (row 1) of the csv is used as usable datafields (column name) instead of Columns
        //see bug 13986
        public static string TranslateTextMappedItem(string columnName, string firstRowIsColHeader, ICollection<FieldsRow> fieldRowsCol)
        {
            string translatedTErctMappedItemtoV7 = "None";
            try
            {
                // A null or empty name maps to "None" without reading the other arguments.
                if (string.IsNullOrEmpty(columnName))
                {
                    return "None";
                }

                // Example: "dbo.Price" becomes "Price". The header flag and field list are not
                // used on this path.
                if (columnName.StartsWith(@"dbo."))
                {
                    //V6 uses dbo name for columns that use a user added datasource file

                    translatedTErctMappedItemtoV7 = columnName.Substring(4);
                }
                else
                {

                    //other data sources have a different format, 

                    int FirstCharOFcolumnName = NthIndexOf(columnName, @"\[", 2);
                    // This keeps the text after the position returned by NthIndexOf, up to but not
                    // including the last character. Example: a returned position of 9 in a
                    // 17-character name keeps Substring(10, 6), which is characters 10 to 15.
                    translatedTErctMappedItemtoV7 = columnName.Substring(FirstCharOFcolumnName + 1,
                        columnName.Length - (FirstCharOFcolumnName + 1) - 1);
                    // The flag is compared after ToLower, so "True" and "TRUE" also keep the name.
                    // Any other text, including empty, switches the result to a numbered column.
                    if (string.Compare(firstRowIsColHeader.ToLower(), "true") != 0)
                    {
                        //are you mapped to a column
                        int columnNumber = 0;

                        // Positions count from 1 in the collection's enumeration order, and names
                        // are compared exactly and case-sensitively.
                        foreach (FieldsRow fr in fieldRowsCol)
                        {
                            columnNumber++;
                            if (string.Compare(translatedTErctMappedItemtoV7, fr.FieldName) == 0)
                            {
                                break;
                            }
                        }
                        // With no matching field the counter ends at the field count, so an
                        // unmatched name gets the last column's number and an empty collection
                        // gives "Column 0". Example: a match on the third field gives "Column 3".
                        translatedTErctMappedItemtoV7 = "Column " + columnNumber.ToString();
                    }

                }
            }
            catch (System.Exception ex)
            {
                LogException(ex);
            }
            // After a caught exception, whatever was last assigned is returned, which can be the
            // extracted name rather than "None".
            return translatedTErctMappedItemtoV7;
        }



        public static String TranslateFontFamily(string oldLabelerFontFamily)
        {

            string v7FontFamily = oldLabelerFontFamily;
            try
            {

                //v6 did not respond to font stretch but might respond to font family
                //font families ending in Black will cause labeler 7 and v 6 to use a Black font


                if (oldLabelerFontFamily.EndsWith("Narrow"))
                {
                    // Seven characters are cut, the word "Narrow" and the character before it, so
                    // "Arial Narrow" gives "Arial". The three suffixes differ, so at most one of
                    // these branches cuts text.
                    v7FontFamily = v7FontFamily.Substring(0, v7FontFamily.Length - 7);
                }
                if (oldLabelerFontFamily.EndsWith("Black"))
                {
                    // Six characters are cut: "Black" and the character before it.
                    v7FontFamily = v7FontFamily.Substring(0, v7FontFamily.Length - 6);
                }
                if (oldLabelerFontFamily.EndsWith("Wide"))
                {
                    // Five characters are cut: "Wide" and the character before it.
                    v7FontFamily = v7FontFamily.Substring(0, v7FontFamily.Length - 5);
                }


            }
            catch (System.Exception ex)
            {
                LogException(ex);
            }

            // A null name throws at EndsWith, the exception is logged, and null is returned.
            return v7FontFamily;
        }



        public static String TranslateFontStretch(string oldLabelerFontFamily)
        {
            var stretch = "Normal";
            try
            {

                //v6 did not respond to font stretch but might respond to font family

                if (oldLabelerFontFamily.EndsWith("Narrow"))
                {
                    // This works with TranslateFontFamily: the "Narrow" suffix cut there returns
                    // here as a condensed stretch. A "Black" suffix leaves the stretch at
                    // "Normal", and TranslateTextWeight returns "Black" for it.
                    return "Condensed";
                }
                if (oldLabelerFontFamily.EndsWith("Wide"))
                {
                    return "Wide";
                }
            }
            catch (System.Exception ex)
            {
                LogException(ex);
            }
            return stretch;
        }


        public static String TranslateTextJustification(int oldLabelerJustval)
        {

            string stretch = "Invalid";
            try
            {
                // A code with no member here, such as any unknown int, gives "Invalid".
                StaticTextJustification justification = (StaticTextJustification)oldLabelerJustval;

                switch (justification)
                {
                    case StaticTextJustification.Left:
                        stretch = "Left";
                        break;
                    case StaticTextJustification.Right:
                        stretch = "Right";
                        break;
                    case StaticTextJustification.Center:
                        stretch = "Center";
                        break;
                    default:
                        stretch = "Invalid";
                        break;
                }

            }
            catch (System.Exception ex)
            {
                LogException(ex);
            }
            return stretch;
        }

        public static String TranslateODBC_left_bracket(ExtDataSrc5Row rowval)
        {
            int bracketOption = 0;
            String leftBracket = "None";
            try
            {
                // With no data source row the result is "None".
                if (rowval == null)
                    return leftBracket;
                object partval = rowval.nODBCBracketOption;
                bracketOption = rowval.nODBCBracketOption;
                // The square-bracket and where-table-name options both give "["; codes with no
                // case keep "None".
                ODBCbrackets brack = (ODBCbrackets)bracketOption;

                // convert numeric value to enum name
                switch (brack)
                {
                    case ODBCbrackets.None:
                        leftBracket = "None";
                        break;
                    case ODBCbrackets.SquareBrackets:
                        leftBracket = "[";
                        break;
                    case ODBCbrackets.WhereTableName:
                        leftBracket = "[";
                        break;
                }
            }
            catch (System.Exception ex)
            {
                LogException(ex);
            }
            return leftBracket;
        }
        public static String TranslateODBC_right_bracket(ExtDataSrc5Row rowval)
        {
            int bracketOption = 0;
            String rightBracket = "None";
            try
            {
                if (rowval == null)
                    return rightBracket;
                object partval = rowval.nODBCBracketOption;
                bracketOption = rowval.nODBCBracketOption;
                // This uses the same option cases as TranslateODBC_left_bracket, so each option
                // gives a matching pair, or "None" for both.
                ODBCbrackets brack = (ODBCbrackets)bracketOption;

                // convert numeric value to enum name
                switch (brack)
                {
                    case ODBCbrackets.None:
                        rightBracket = "None";
                        break;
                    case ODBCbrackets.SquareBrackets:
                        rightBracket = "]";
                        break;
                    case ODBCbrackets.WhereTableName:
                        rightBracket = "]";
                        break;
                }
            }
            catch (System.Exception ex)
            {
                LogException(ex);
            }
            return rightBracket;
        }
        public static string getQBtranStartDate(int numDaysLess)
        {
            ///qbXMLRP_QBTransactionType
            //<DaysBefore> since modified date 
            //v7 only recognizes isodedate

            string nDaysLess = "";
            try
            {
                // The day count is subtracted from the current time, so a negative count moves the
                // date forward.
                DateTime dt = DateTime.Now.AddDays(-numDaysLess);
                // Format "s" is the sortable ISO 8601 pattern yyyy-MM-ddTHH:mm:ss, which does not
                // depend on culture and carries no time zone.
                nDaysLess = String.Format("{0:s}", dt);

            }
            catch (System.Exception ex)
            {
                LogException(ex);
            }

            return nDaysLess;
        }
        public static string getQBselectedTables(List<TablesRow> tablesList, string quickbooksName)
        {
            string selectedTables = string.Empty;

            try
            {
                //quickbooks specific
                if (quickbooksName.ToLower() != "quickbooks")
                {
                    // The name is compared without regard to case. Any other source returns an
                    // empty string and leaves hasQB unchanged.
                    return selectedTables;
                }

                foreach (TablesRow row in tablesList)
                {
                    // The shared static flag hasQB is set only when at least one table is listed,
                    // and this method never clears it.
                    hasQB = true;
                    // Example: tables "Invoice" and "Customer" build "Invoice,Customer,", and the
                    // trailing comma is cut below.
                    selectedTables = selectedTables + row.TableName + @",";
                }
                if ((selectedTables.Length > 0))
                {
                    //remove last comma
                    selectedTables = selectedTables.Substring(0, selectedTables.Length - 1);
                }

            }
            catch (System.Exception ex)
            {
                LogException(ex);
            }

            return selectedTables;
        }
        public static string getBracketCharacters(ExtDataSrc5Row rowval)
        {
            string sODBCBracketCharacters = "";
            try
            {
                // Without a row the result is empty; otherwise the stored bracket characters are
                // returned as they are.
                if (rowval == null)
                    return sODBCBracketCharacters;
                sODBCBracketCharacters = rowval.sODBCBracketCharacters;
            }
            catch (System.Exception ex)
            {
                LogException(ex);
            }
            return sODBCBracketCharacters;

        }

        /// <summary>
        /// //v6 datatable names have a file extension appended with #, needs to be stripped for v7
        /// </summary>
        /// <param name="dataSourceRow"></param>
        /// <returns>file name with extension</returns>
        public static string TranslateFilename(ExtDataSrc5Row dataSourceRow, int numOfJoins)
        {
            string strippedFilename = string.Empty;
            try
            {
                // Any join count of one or more gives "Link results" without reading the row, even
                // when the row is null.
                if (numOfJoins >= 1)
                {
                    //audience is not expexted to understand the filename used
                    //for joins
                    strippedFilename = "Link results";
                }
                else
                {
                    if (dataSourceRow == null)
                        return strippedFilename;
                    // The third item of the row is taken as the table name, and every '#' becomes
                    // '.'. Example: "dbo.Stock#csv" becomes "dbo.Stock.csv" and then "Stock.csv".
                    var ca = dataSourceRow.ItemArray[2].ToString().Replace('#', '.');
                    if (ca.StartsWith(@"dbo."))
                        strippedFilename = ca.Substring(4, ca.Length - 4);//skip starting at dbo.#
                    else
                    {

                        strippedFilename = ca;
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogException(ex);
            }

            return strippedFilename;
        }


    }
}
