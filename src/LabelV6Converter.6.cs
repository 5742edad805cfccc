/*
 * Converts one legacy barcode row (an AtomBucketRow) into the newer labeler's XML DesignerItem
 * element. GetBarcodeXElementGroup first builds an optional string-builder data source and passes
 * it to GetBarcodeXElement. GetBarcodeXElement then calls the small Translate/Get helpers in a
 * fixed order, each reading the row's numeric symbology code and flags and returning the text or
 * number the new format expects. CheckUccEanSymbology can rewrite the row's symbology code, so it
 * must run before the helpers that read nBcSym afterwards. The results become one DesignerItem
 * tree with many fixed defaults, and a caller-owned zIndex counter advances by one per barcode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml.Linq;
using System.Linq;
using Microsoft.Win32;
using System.Drawing;

namespace LabelV6Converter
{
    ///<summary>
    /// Label converter used to convert app data from Worktools 16 to latest version (Labeler_v6).
    ///</summary>    
    public partial class LabelV6Converter
    {
        /// <summary>
        /// These fields are static, so a single value of each is shared by every conversion running
        /// in the process.
        /// </summary>
        public static string waspInstallPathFromRegistry = string.Empty;
        public static ArrayList forUtilMDB = new ArrayList();
        public static List<LabelV6.FieldsRow> rowsFromFieldsTable = null;
        public static List<LabelV6.FSCriteriaRow> rowsFromFSCriteriaTable = null;
        public static foundLayout currentLayoutSearchStatus = foundLayout.unknown;
        public static bool hasQB = false;
        public static DataTable qb_interface_schema = null;
        public static string spaceHorizDiffer = string.Empty;

        #region Static method to get clue for  "skipped" internal Guarding
        /// <summary>
        /// Returns the guard-bar height written into the new format. For the five EAN/UPC-family
        /// codes (UPC-A, UPC-E, ISBN, EAN-8, EAN-13), the stored legacy guard height is ignored and
        /// the value is derived from the bar height instead, so the guard bars come out slightly
        /// taller than the data bars. Every other symbology keeps fOldLabelerGuardHeight unchanged.
        /// </summary>
        public static float GetGuardBarHeight( int nSymbology, float fOldLabelerGuardHeight,
                                               float fBarHeight )
        {
            float newGuard = (float)0.5000;

            // for those who lost their guard, the new versions adapts Labeler 5 code...
            if (   nSymbology == (int)Symbologies.KBcSymUpca
                || nSymbology == (int)Symbologies.KBcSymUpce
                || nSymbology == (int)Symbologies.KbcSymIsbn
                || nSymbology == (int)Symbologies.KBcSymEan8
                || nSymbology == (int)Symbologies.KBcSymEan13 )
            {
                // For example, a bar height of 0.5 gives a guard height of 0.565.
                newGuard = fBarHeight + (float)0.065;
            }
            else
            {
                newGuard = fOldLabelerGuardHeight;
            }
            return newGuard;
        }
        #endregion /* Static method GetGuardBarHeight() */

        /// <summary>
        /// This method returns either true or false depending on the requirement.
        /// This method can installed in 3_1to3_2 converter
        /// </summary>
        /// <param name="item"></param>
        ///  <returns></returns>
        public static string GetAddChecksum(LabelV6.AtomBucketRow item)
        {   
            // Returns the AddChecksum flag as the text "true" or "false", which goes straight into
            // the XML. The tests run in order and the first match wins. UPC-A, ISBN, EAN-8, EAN-13
            // and Code 93 always get a checksum, and ITF-14 never does. Every other symbology
            // follows the row's bBcCheck flag, including UPC-E, which is not listed.
            if (item.nBcSym == (int)Symbologies.KBcSymUpca || item.nBcSym == (int)Symbologies.KbcSymIsbn ||
                item.nBcSym == (int)Symbologies.KBcSymEan8 || item.nBcSym == (int)Symbologies.KBcSymEan13 ||
                item.nBcSym == (int)Symbologies.KBcSym93)
            {   
                return "true";
            }
            if (item.nBcSym == (int)Symbologies.KBcSymItf14)
            {
                return "false";
            }
            if (item.bBcCheck == false)
            {
                return "false";
            }
            return "true";
        }

        /// <summary>
        /// Installed in 3_2to3_3 converter
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string TranslateMSIchecksum(LabelV6.AtomBucketRow item)
        {
            // MSI is the only symbology that can get "TwoMod10", and only when bBcCheck is set.
            // Every other code, and MSI without the flag, returns "OneMod10". The caller writes
            // this value into MsiChecksum for every barcode, not only MSI ones.
            string sMSIChecksum = "OneMod10";
            if (item.nBcSym == (int)Symbologies.KBcSymMsi)
            {
                if (item.bBcCheck == true)
                {
                    sMSIChecksum = "TwoMod10";
                }
            }
            return sMSIChecksum;
        }

        /// <summary>
        /// Installed in 3_2to3_3 converter
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string GetDisplayChecksum(LabelV6.AtomBucketRow item)
        {
            // Uses the same first-match pattern as GetAddChecksum, but decides whether the check
            // digit is shown. The four EAN/UPC-family codes always show it, ITF-14 and Code 93
            // never do, and the rest follow bBcCheckInCaption. Code 93 therefore gets a checksum
            // added by GetAddChecksum but never displayed.
            if (item.nBcSym == (int)Symbologies.KBcSymUpca || item.nBcSym == (int)Symbologies.KbcSymIsbn ||
                item.nBcSym == (int)Symbologies.KBcSymEan8 || item.nBcSym == (int)Symbologies.KBcSymEan13)
            {   
                return "true";
            }
            if (item.nBcSym == (int)Symbologies.KBcSymItf14 || item.nBcSym == (int)Symbologies.KBcSym93)
            {
                return "false";
            }
            if (item.bBcCheckInCaption == false)
            {
                return "false";
            }
            return "true";
        }

        /// <summary>
        /// Installed in 3_2to3_3 converter
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string GetShowInCaption(LabelV6.AtomBucketRow item)
        {
            // DataMatrix, PDF417, MaxiCode, MicroPDF417 and PostNet never get a caption. For the
            // rest, any nonzero nBcCapAlign turns the caption on, so a stored alignment of 0 means
            // no caption.
            if (item.nBcSym == (int)Symbologies.KBcSymDataMatrix ||
                item.nBcSym == (int)Symbologies.KBcSymPdf417 ||
                item.nBcSym == (int)Symbologies.KBcSymMaxicode ||
                item.nBcSym == (int)Symbologies.KBcSymMicroPdf417 ||
                item.nBcSym == (int)Symbologies.KBcSymPostNet)
            {   
                return "false";
            }
            else if (item.nBcCapAlign != 0)
            {   
                return "true";
            }

            return "false";
        }

        /// <summary>
        /// Installed in 3_2to3_3 converter
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string GetMicroPdf417Version(LabelV6.AtomBucketRow item)
        {            
            string MicroPdf417Version = "Auto";
            // The version string is built from the stored column and row counts; for example, 2
            // columns and 11 rows give "V2X11". Only a positive column count enables this. With
            // zero or negative columns, or any other symbology, the result is "Auto".
            if ((item.nBcSym == (int)Symbologies.KBcSymMicroPdf417) && (item.n2DCols > 0))
            {
                MicroPdf417Version = "V" + item.n2DCols + "X" + item.n2DRows;
            }
            return MicroPdf417Version;
        }

        /// <summary>
        /// This method returns the Error correction level of PDF417 codes
        /// This method can be installed in 3_1to3_2 converter
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string GetErrorCorrectionLevel(LabelV6.AtomBucketRow item)
        {            
            // Level2 is the result for every non-PDF417 barcode and, through the default case, for
            // stored levels outside 0 to 8. The caller keeps this value in a variable named for QR
            // codes but writes it into Pdf417ErrorCorrectionLevel.
            string level = "Level2";
            if (item.nBcSym == (int)Symbologies.KBcSymPdf417)
            {
                // Each stored level from 0 to 8 maps to "Level" followed by the same digit; for
                // example, 5 becomes "Level5".
                switch (item.n2DErrLvl)
                {
                    case 0:
                        level = "Level0";
                        break;
                    case 1:
                        level = "Level1";
                        break;
                    case 2:
                        level = "Level2";
                        break;
                    case 3:
                        level = "Level3";
                        break;
                    case 4:
                        level = "Level4";
                        break;
                    case 5:
                        level = "Level5";
                        break;
                    case 6:
                        level = "Level6";
                        break;
                    case 7:
                        level = "Level7";
                        break;
                    case 8:
                        level = "Level8";
                        break;
                    default:
                        level = "Level2";
                        break;
                }
            }
            return level;
        }

        /// <summary>
        /// This method returns the mode of MaxiCode codes.
        /// This method can be installed in 3_1to3_2 converter.
        /// </summary>
        /// <param name="nSymbology"></param>
        /// <param name="nMaxiMode"></param>
        /// <returns></returns>
        public static string GetMaxiCodeMode(int nSymbology, int nMaxiMode)
        {
            // Mode4 is the fallback for non-MaxiCode barcodes and for stored modes outside 2 to 6.
            // The switch has no default case, so those values leave the initial text in place.
            string maxiMode = "Mode4";
            if (nSymbology == (int)Symbologies.KBcSymMaxicode)
            {
                switch (nMaxiMode)
                {
                    case 2:
                        maxiMode = "Mode2";
                        break;
                    case 3:
                        maxiMode = "Mode3";
                        break;
                    case 4:
                        maxiMode = "Mode4";
                        break;
                    case 5:
                        maxiMode = "Mode5";
                        break;
                    case 6:
                        maxiMode = "Mode6";
                        break;
                }
            }
            return maxiMode;
        }

        /// <summary>
        /// Gets a MaxiCode attribute.
        /// </summary>
        /// <param name="sAttribute"></param>
        /// <param name="listProtons"></param>
        /// <param name="nMaxiCodeMode"></param>
        public static string GetMaxiCodeAttribute(string sAttribute,
                                                  List<LabelV6.AtomBucketRow> listProtons, int nMaxiCodeMode)
        {
            string strValue = "";            
            // The list is read only when it holds exactly three protons. Any other count, a null
            // list or an unrecognised attribute name yields an empty string. Entries are looked up
            // by nProtonID: 1 is class of service, 2 is country code and 3 is postal code. The
            // first match is dereferenced directly, so each of those three IDs must be present in
            // the list.
            if (listProtons != null && listProtons.Count == 3)
            {
                switch (sAttribute)
                {
                    case "PostalCode":                        
                        strValue = listProtons.Where(p => p.nProtonID == 3).FirstOrDefault().sSValue;
                        // Postal codes are right-padded with '0' characters: to 9 characters in
                        // mode 2 and to 6 in mode 3. For example, "12345" becomes "123450000" in
                        // mode 2 and "123450" in mode 3. Longer values are left as they are, and
                        // other modes get no padding.
                        if (nMaxiCodeMode == 2)
                        {
                            while (strValue.Length < 9)
                            {
                                strValue = strValue + "0";
                            }
                        }
                        else if (nMaxiCodeMode == 3)
                        {
                            while (strValue.Length < 6)
                            {
                                // for mode 3 pad to 6 digits
                                strValue = strValue + "0";
                            }
                        }
                        break;
                    case "CountryCode":
                        strValue = listProtons.Where(p => p.nProtonID == 2).FirstOrDefault().sSValue;
                        break;
                    case "ClassOfService":
                        strValue = listProtons.Where(p => p.nProtonID == 1).FirstOrDefault().sSValue;
                        break;
                }
            }
            return strValue;
        }

        /// <summary>
        /// Returns the value for the UccEan128 element and may rewrite item.nBcSym in place.
        /// Because of that, the caller must run it before TranslateSymbology and any other helper
        /// that reads nBcSym. A row already coded as UCC/EAN-128 returns "UCCEAN128" and is not
        /// changed.
        /// </summary>
        public static string CheckUccEanSymbology(LabelV6.AtomBucketRow item)
        {
            string uccEan = "Code128";
            if (item.nBcSym == (int)Symbologies.KBcSymUccean128)
            {
                uccEan = "UCCEAN128";
            }
            else
            {
                // When the UCC/EAN-128 flag is set, any Code 128 variant (plain, A, B or C) is
                // switched to the UCC/EAN-128 symbology and reported as "Code128Switched". Other
                // symbologies with the flag are left alone and return "Code128". This branch is
                // taken first, so a flagged Code 128 C row is never checked for odd length.
                if (item.bBcUCCEAN128)
                {
                    switch ((Symbologies)item.nBcSym)
                    {
                        case Symbologies.KBcSym128:
                        case Symbologies.KBcSym128A:
                        case Symbologies.KBcSym128B:
                        case Symbologies.KBcSym128C:
                            item.nBcSym = (int)Symbologies.KBcSymUccean128;
                            uccEan = "Code128Switched";
                            break;
                    }
                }
                else if (item.nBcSym == (int)Symbologies.KBcSym128C)
                {
                    // Code 128 C encodes digits in pairs, so an odd-length value such as "12345"
                    // (5 characters) cannot stay as C. The row is moved to plain Code 128 and an
                    // information-level conversion message is recorded, while the return value
                    // stays "Code128".
                    if (item.sSValue.Length % 2 != 0)
                    {
                        item.nBcSym = (int)LabelV6Converter.Symbologies.KBcSym128;
                        LabelV6Converter.AddWaspConversionError(WaspConversionError.WaspConversionErrorLevel.Information,
                            item.sName + ": The new version of Labeler only supports an even number of digits for Code 128 'C'. Since we noticed you have an odd number of digits in the value, we switched the symbology of this barcode to Code 128 'Auto'. You may switch it back if needed.", item.sName + ": Code 128 'C' switched to Code 128 'Auto'");
                    }
                }
            }
            return uccEan;
        }

        /// <summary>
        /// Gets the ean upc supplement.
        /// </summary>
        /// <param name="item"></param>
        public static string TranslateEanUpcSupplement(LabelV6.AtomBucketRow item)
        {
            // The supplement is inferred only from the length of the stored value. Each symbology
            // has a base length (7 for EAN-8, 12 for EAN-13, 9 or 10 for ISBN), and 2 or 5 extra
            // characters select the supplement; for example, a 17-character EAN-13 value gives
            // "Digits5". Any other length, and every other symbology including UPC-A and UPC-E,
            // gives "None".
            string supplementOption = "None";
            if (item.nBcSym == (int)Symbologies.KBcSymEan8)
            {
                if (item.sSValue.Length == 7 + 2)
                {
                    supplementOption = "Digits2";
                }
                else if (item.sSValue.Length == 7 + 5)
                {
                    supplementOption = "Digits5";
                }
            }
            else if (item.nBcSym == (int)Symbologies.KBcSymEan13)
            {
                if (item.sSValue.Length == 12 + 2)
                {
                    supplementOption = "Digits2";
                }
                else if (item.sSValue.Length == 12 + 5)
                {
                    supplementOption = "Digits5";
                }
            }
            else if (item.nBcSym == (int)Symbologies.KbcSymIsbn)
            {
                // ISBN accepts both 9- and 10-character bases. So 11 or 12 characters mean a
                // two-digit supplement, and 14 or 15 characters mean a five-digit one.
                if (item.sSValue.Length == 9 + 2 || item.sSValue.Length == 10 + 2)
                {
                    supplementOption = "Digits2";
                }
                else if (item.sSValue.Length == 9 + 5 || item.sSValue.Length == 10 + 5)
                {
                    supplementOption = "Digits5";
                }
            }
            return supplementOption;
        }

        /// <summary>
        /// Gets the symbology type.
        /// </summary>
        /// <param name="nSym">The n sym.</param>
        public static string TranslateSymbology(int nSym)
        {
            // Maps the numeric symbology to the new format's name. Several codes share a name.
            // Code 39 and its standard variant both become "Code39", and the caller's Extended
            // element tells them apart. Code 128 A, B and C all become "Code128", and the caller
            // emits the character set separately through GetCode128CharSet.
            string strValue = string.Empty;

            // Casting an int to an enum never fails in C#, so an unknown number reaches the
            // default case below.
            Symbologies symbology = (Symbologies)nSym;
            switch (symbology)
            {
                case Symbologies.KBcSym39:
                    strValue = "Code39";
                    break;
                case Symbologies.KBcSymI2Of5:
                    strValue = "Interleaved2of5";
                    break;
                case Symbologies.KBcSymCodabar:
                    strValue = "Codabar";
                    break;
                case Symbologies.KBcSymMsi:
                    strValue = "Msi";
                    break;
                case Symbologies.KBcSym93:
                    strValue = "Code93";
                    break;
                case Symbologies.KBcSymPostNet:
                    strValue = "Postnet";
                    break;
                case Symbologies.KBcSym128:
                    strValue = "Code128";
                    break;
                case Symbologies.KBcSymUpca:
                    strValue = "UpcA";
                    break;
                case Symbologies.KBcSymUpce:
                    strValue = "UpcE";
                    break;
                case Symbologies.KBcSymEan8:
                    strValue = "Ean8";
                    break;
                case Symbologies.KBcSymEan13:
                    strValue = "Ean13";
                    break;
                case Symbologies.KBcSymStd39:
                    strValue = "Code39";
                    break;
                case Symbologies.KBcSymPdf417:
                    strValue = "Pdf417";
                    break;
                case Symbologies.KBcSymMaxicode:
                    strValue = "MaxiCode";
                    break;
                case Symbologies.KBcSymDataMatrix:
                    strValue = "DataMatrix";
                    break;
                case Symbologies.KBcSymRss14:
                    strValue = "Rss14";
                    break;
                case Symbologies.KBcSymRss14T:
                    strValue = "Rss14Truncated";
                    break;

                case Symbologies.KBcSymRss14L:
                    strValue = "RssLimited";
                    break;
                case Symbologies.KBcSymRss14E:
                    strValue = "RssExpanded";
                    break;
                case Symbologies.KBcSymMicroPdf417:
                    strValue = "MicroPdf417";
                    break;
                case Symbologies.KBcSymRss14S:
                    strValue = "Rss14Stacked";
                    break;
                case Symbologies.KBcSymRss14So:
                    strValue = "Rss14StackedOmnidirectional";
                    break;
                case Symbologies.KBcSym128A:     // switch set to default for 128, A, B and C 
                    strValue = "Code128";
                    break;
                case Symbologies.KBcSym128B:
                    strValue = "Code128";
                    break;
                case Symbologies.KBcSym128C:
                    strValue = "Code128";
                    break;
                case Symbologies.KBcSymUccean128:
                    strValue = "UccEan128";
                    break;
                case Symbologies.KBcSymItf14:
                    strValue = "Itf14";
                    break;
                case Symbologies.KbcSymIsbn:
                    strValue = "Isbn";
                    break;
                // An invalid symbology yields an empty name rather than an exception.
                case Symbologies.KBcSymInvalid:

                    break;
                default:
                    // Any value without its own case throws here. GetBarcodeXElement has no
                    // handler for this, so the exception leaves it and no element is built.
                    throw new ArgumentOutOfRangeException();
            }
            return strValue;
        }

        /// <summary>
        /// Gets the cap alignment.
        /// </summary>
        /// <param name="nAlignment">The n alignment.</param>
        public static string TranslateCapAlignment(int nAlignment)
        {
            string strCapAlignment;
            // The int is cast without validation, so any number that matches none of the six
            // alignments falls to the default, "BelowCenter".
            CapAlignment alignment = (CapAlignment) (nAlignment);
            switch (alignment)
            {
                case CapAlignment.KCapAlignBelowLeft:
                    strCapAlignment = "BelowLeft";
                    break;
                case CapAlignment.KCapAlignBelowCenter:
                    strCapAlignment = "BelowCenter";
                    break;
                case CapAlignment.KCapAlignBelowRight:
                    strCapAlignment = "BelowRight";
                    break;
                case CapAlignment.KCapAlignAboveLeft:
                    strCapAlignment = "AboveLeft";
                    break;
                case CapAlignment.KCapAlignAboveCenter:
                    strCapAlignment = "AboveCenter";
                    break;
                case CapAlignment.KCapAlignAboveRight:
                    strCapAlignment = "AboveRight";
                    break;
                default:
                    strCapAlignment = "BelowCenter";
                    break;
            }
            return strCapAlignment;
        }

        /// <summary>
        /// Translates the start stop character.
        /// </summary>
        /// <param name="nStartStop">The n start stop.</param>
        public static string TranslateStartStopCharacter(int nStartStop)
        {
            string strAlignment;
            // The same translation serves both the Codabar start and stop characters.
            // KCodabarSsNone becomes an empty string, and any unrecognised number falls back to
            // "A".
            StartStopCharacters alignment = (StartStopCharacters) (nStartStop);
            switch (alignment)
            {
                case StartStopCharacters.KCodabarSsA:
                    strAlignment = "A";
                    break;
                case StartStopCharacters.KCodabarSsB:
                    strAlignment = "B";
                    break;
                case StartStopCharacters.KCodabarSsC:
                    strAlignment = "C";
                    break;
                case StartStopCharacters.KCodabarSsD:
                    strAlignment = "D";
                    break;
                case StartStopCharacters.KCodabarSsNone:
                    strAlignment = string.Empty;
                    break;
                default:
                    strAlignment = "A";
                    break;
            }
            return strAlignment;
        }

        /// <summary>
        /// Translates the bearer bar style.
        /// </summary>
        /// <param name="item">The item.</param>
        public static string TranslateBearerBarStyle(LabelV6.AtomBucketRow item)
        {
            string strAlignment = "None";
            // A null bearer-bar column, or any style other than the two listed, leaves "None". The
            // caller separately defaults BearerBarWidth to 0.05 when the width column is null.
            if (!item.IsnBearerBarTypeNull())
            {
                switch ((BearerBarStyle) item.nBearerBarType)
                {
                    case BearerBarStyle.TopAndBottom:
                        strAlignment = "HorizontalRules";
                        break;
                    case BearerBarStyle.TopBottonAndSides:
                        strAlignment = "Frame";
                        break;
                }
            }
            return strAlignment;
        }

        /// <summary>
        /// Gets the barcode X element.
        /// </summary>
        /// <param name="hasSTprefixOrPostfix">Whether a prefix or postfix is present.</param>
        /// <param name="itemList">The item list.</param>
        /// <param name="protonList">The proton list.</param>
        /// <param name="item">The item.</param>
        /// <param name="zIndex">Index of the z.</param>
        /// <param name="firstRowIsColHeader">The first row is col header.</param>
        /// <param name="fieldRowsCol">The field rows col.</param>
        /// <param name="listItemNames"></param>
        public static XElement GetBarcodeXElementGroup(bool hasSTprefixOrPostfix,
                                                       List<LabelV6.AtomBucketRow> itemList, List<LabelV6.AtomBucketRow> protonList,
                                                       LabelV6.AtomBucketRow item,
                                                       ref int zIndex, string firstRowIsColHeader,
                                                       List<LabelV6.FieldsRow> fieldRowsCol, List<string> listItemNames)
        {
            // Builds the string-builder data source first. When it is non-null, GetBarcodeXElement
            // uses it as the data source, sets MappedType to "StringBuilder" and omits both
            // formatting elements. A null result makes GetBarcodeXElement fall back to the dynamic
            // data source.
            XElement eleStringBuilder = GetStringBuilderElement(item, itemList,
                                                                firstRowIsColHeader, fieldRowsCol, listItemNames);
            return GetBarcodeXElement(hasSTprefixOrPostfix, item, eleStringBuilder, protonList, ref zIndex,
                                                 firstRowIsColHeader, fieldRowsCol, listItemNames);
        }

        public static XElement GetBarcodeXElement(bool hasSTprefixOrPostfix, LabelV6.AtomBucketRow item, XElement eleStringBuilder,
                                                  List<LabelV6.AtomBucketRow> protonList,
                                                  ref int zIndex, string firstRowIsColHeader,
                                                  List<LabelV6.FieldsRow> fieldRowsCol, List<string> listItemNames)
        {
            // The helpers below all work on the same row, in a fixed order. The rotation helper
            // gets the row before its position fields are read into the element.
            // CheckUccEanSymbology may change item.nBcSym, so every later helper that reads nBcSym
            // sees the adjusted symbology: GetItemCode, the checksum and supplement helpers and
            // the MaxiCode helpers.
            Color foreColor = GetVb6Color(item.lForeColor);
            Color fillColor = GetVb6Color(item.lFillColor);
            string strCapAlign = TranslateCapAlignment(item.nBcCapAlign);
            string strStartChar = TranslateStartStopCharacter(item.nBcStartChar);
            string strStopChar = TranslateStartStopCharacter(item.nBcStopChar);
            int intDegrees = TranslateRotationAndFixCoordinates(item);
            string uccEanSym = CheckUccEanSymbology(item);
            // This reads nBcSym after CheckUccEanSymbology has run. So a Code 128 row flagged as
            // UCC/EAN-128 is named "UccEan128" here, and an odd-length Code 128 C row comes out as
            // plain "Code128".
            string symType = TranslateSymbology(item.nBcSym);
            string strCode = GetItemCode(item);
            string resize = TranslateAllowResize(true);
            // Also reads the possibly rewritten nBcSym, so the character set reflects any switch
            // made by CheckUccEanSymbology.
            string code128CharSetOption = GetCode128CharSet(item.nBcSym);
            string supplementOption = TranslateEanUpcSupplement(item);
            string bearerBarStyleOption = TranslateBearerBarStyle(item);
            // The barcode height is computed once and used twice: as the Height element and as the
            // base for the EAN/UPC guard-bar height.
            float barcodeHeight = GetBarcodeHeight(item);
            float barcodeWidth = GetBarcodeWidth(item);
            float guardBarHeight = GetGuardBarHeight( item.nBcSym, item.fBcUpcEanBarHeight, barcodeHeight );
            string addChecksum = GetAddChecksum(item);
            string displayChecksum = GetDisplayChecksum(item);
            string showInCaption = GetShowInCaption(item);
            
            string strMicroPdf417Version = GetMicroPdf417Version(item);
            string strQRCodeErrorCorrectionLevel = GetErrorCorrectionLevel(item);
            
            // nBcMaxiMode goes both to this call and to the three GetMaxiCodeAttribute calls,
            // which use it to pad the postal code.
            string strMaxiCodeMode = GetMaxiCodeMode(item.nBcSym, item.nBcMaxiMode);

            // Resolves the data column the barcode maps to. The same value is written as
            // MappedColumn and passed to TranslateDynamicDatasource.
            string mappedTo = TranslateTextMappedItem(item.sDBColName, firstRowIsColHeader, fieldRowsCol);

            // A string-builder element, when present, takes priority over the dynamic data source.
            // Otherwise TranslateMappedType gets three inputs: the stored value type, the
            // prefix/postfix flag and whether the dynamic source came back null.
            XElement datasource = (eleStringBuilder != null) ? eleStringBuilder
                                                                : TranslateDynamicDatasource(item, mappedTo, listItemNames);
            string mappedType = (eleStringBuilder != null) ? "StringBuilder"
                                                                : TranslateMappedType( item.nSVType, hasSTprefixOrPostfix, datasource == null );
            string MSIchecksumOption = TranslateMSIchecksum(item);

            // The formatting elements are left null when a string builder is used or when the
            // row's format column is null. LINQ to XML skips null content, so in those cases the
            // element is simply absent from the output.
            XElement FormattingValueM = (eleStringBuilder != null || item.IssSFormatBCNull())
                                            ? null : TranslateDataFormatting("FormattingValueM", item.sSFormatBC );
            XElement FormattingCaptionM = (eleStringBuilder != null || item.IssSFormatNull())
                                            ? null : TranslateDataFormatting("FormattingCaptionM", item.sSFormat);

            // The source row is logged before the element is built, and the finished element
            // afterwards; both entries are tagged "BARCODE".
            LogAtomBucketProperties("BARCODE", item);
            // Inside Barcode, Ratio casts the stored integer to double before dividing by 10, so
            // 25 becomes 2.5 rather than 2. Extended is "false" only for standard Code 39.
            // HumanReadableText is filled only when sSFormat is non-empty, while CodeBK always
            // carries the translated memo value. A null data source leaves DynamicDataSource as an
            // empty element. The three MaxiCode elements are empty unless protonList holds exactly
            // three entries.
            XElement designerItem;
            // Outer position and size are multiplied by 96, the count of device-independent units
            // per inch, while sizes inside Barcode stay in the unit given by BarcodeUnit. The
            // element takes the current zIndex and the caller's counter then advances by one, so
            // successive items stack in creation order. Each call gets a fresh GUID as ID. An
            // all-zero ParentID together with IsGroup false places the barcode outside any group.
            designerItem = new XElement("DesignerItem",
                                        new XElement("ObjectName", item.sName),
                                        new XElement("Left", item.fLeft * 96),
                                        new XElement("Top", item.fTop * 96),
                                        new XElement("Width", item.fWidth * 96),
                                        new XElement("Height", item.fHeight * 96),
                                        new XElement("ID", Guid.NewGuid().ToString()),
                                        new XElement("zIndex", zIndex++),
                                        new XElement("IsGroup", false),
                                        new XElement("ParentID", "00000000-0000-0000-0000-000000000000"),
                                        new XElement("Degrees", intDegrees),
                                        new XElement("Autosize", resize),
                                        new XElement("Content", CsContextBarcode),
                                        new XElement("DisplayOnPrint", "true"),
                                        new XElement("MappedType", mappedType),
                                        new XElement("ResizeMode", "Center"),
                                        new XElement("Barcode",
                                                     new XElement("Code", strCode),
                                                     new XElement("Symbology", symType),
                                                     new XElement("HumanReadableText",
                                                                  (!String.IsNullOrEmpty(item.sSFormat))
                                                                      ? TranslateSpecialChars(item.sSValueMemo,
                                                                                              item.nBcSym)
                                                                      : string.Empty),
                                                     new XElement("EanUpcSupplement", supplementOption),
                                                     new XElement("DataMatrixModuleSize", "0.0417"),
                                                     new XElement("GuardBarHeight", guardBarHeight),
                                                     new XElement("PostnetHeightTallBar", "0.135"),
                                                     new XElement("PostnetHeightShortBar", "0.06"),
                                                     new XElement("Height", barcodeHeight),
                                                     new XElement("Width", barcodeWidth),
                                                     new XElement("QuietZoneLeft", "0.0208"),
                                                     new XElement("QuietZoneTop", "0.0208"),
                                                     new XElement("QuietZoneRight", "0.0208"),
                                                     new XElement("QuietZoneBottom", "0.0208"),
                                                     new XElement("DisplayLightMarginIndicator", "false"),
                                                     new XElement("UseQuietZoneForText", "true"),
                                                     new XElement("EanUpcSupplementSeparation", "0.15"),
                                                     new XElement("SpecifyBarHeight",
                                                                  (item.bBcSpecifyHeight) ? "true" : "false"),
                                                     new XElement("PercentOfNominal", item.fBcBarWidth_Percent),
                                                     new XElement("Appended", (item.bBcAppend) ? "true" : "false"),
                                                     new XElement("AddChecksum", addChecksum),
                                                     new XElement("DisplayChecksum", displayChecksum),
                                                     new XElement("ShowInCaption", showInCaption),
                                                     new XElement("Ratio", ((double) item.nBcRatio/10)),
                                                     new XElement("CodabarStartCharacter", strStartChar),
                                                     new XElement("CodabarStopCharacter", strStopChar),
                                                     new XElement("CodabarShowStopStart",
                                                                  (item.bBcShowStartStop) ? "true" : "false"),
                                                     new XElement("MappedColumn", mappedTo),
                                                     new XElement("BarcodeUnit", "Inch"),
                                                     new XElement("Pdf417CompactionType", "Auto"),
                                                     new XElement("Pdf417Columns", item.n2DCols),
                                                     new XElement("Pdf417Rows", item.n2DRows),
                                                     new XElement("Pdf417ErrorCorrectionLevel", strQRCodeErrorCorrectionLevel),
                                                     new XElement("Pdf417Truncated", (item.b2DTruncate) ? "true" : "false"),
                                                     new XElement("BearerBarStyle", bearerBarStyleOption),
                                                     new XElement("BearerBarWidth",
                                                                  (item.IsfBearerBarWidthNull())
                                                                      ? 0.05
                                                                      : item.fBearerBarWidth),
                                                     new XElement("MicroQRCodeVersion", "Auto"),
                                                     new XElement("QRCodeVersion", "Auto"),
                                                     new XElement("QRCodeErrorCorrectionLevel", "M"),
                                                     new XElement("QRCodeEncoding", "Auto"),
                                                     new XElement("QRCodeModuleSize", "0.0417"),
                                                     new XElement("Code128CharSet", code128CharSetOption),
                                                     new XElement("Extended", (item.nBcSym == (int)Symbologies.KBcSymStd39) ? "false" : "true"),
                                                     new XElement("MicroPdf417Version", strMicroPdf417Version),
                                                     new XElement("MaxiCodeMode", strMaxiCodeMode),
                                                     new XElement("CodeBK", TranslateSpecialChars(item.sSValueMemo, item.nBcSym)),
                                                     new XElement("PostalCode",
                                                                  GetMaxiCodeAttribute("PostalCode", protonList, item.nBcMaxiMode)),
                                                     new XElement("CountryCode",
                                                                  GetMaxiCodeAttribute("CountryCode", protonList, item.nBcMaxiMode)),
                                                     new XElement("ClassOfService",
                                                                  GetMaxiCodeAttribute("ClassOfService", protonList, item.nBcMaxiMode)),
                                                     new XElement("AztecCodeModuleSize", "0.0417"),
                                                     new XElement("AztecCodeFormat", "Auto"),
                                                     new XElement("AztecCodeErrorCorrection", "23"),
                                                     new XElement("AztecCodeRune", "-1"),
                                                     new XElement("GraphicForeground", ColorTranslator.ToHtml(foreColor)),
                                                     new XElement("GraphicBarColor", ColorTranslator.ToHtml(foreColor)),
                                                     new XElement("GraphicBackground", ColorTranslator.ToHtml(fillColor)),
                                                     new XElement("GraphicCodeAlignment", strCapAlign),
                                                     new XElement("GraphicFontFamily", item.sFontName),
                                                     new XElement("GraphicFontSize", TranslateFontSize(item.nFontSize)),
                                                     new XElement("GraphicFontWeight",
                                                                  TranslateTextWeight(item.bFontBold, item.sFontName)),
                                                     new XElement("GraphicFontStyle",
                                                                  TranslateTextStyle(item.bFontItalic, item.sFontName)),
                                                     new XElement("GraphicFontStretch", "Normal"),
                                                     new XElement("DynamicDataSource", datasource),
                                                     FormattingValueM, FormattingCaptionM,
                                                     new XElement("UccEan128", uccEanSym),
                                                     new XElement("MsiChecksum", MSIchecksumOption),
                                                     new XElement("Postal4StateTrackerBarWidth", .0208),
                                                     new XElement("Postal4StateTrackerBarHeight", .08),
                                                     new XElement("Postal4StateBarsSpacing", .0313)
                                        ));
            LogXElement("BARCODE", designerItem);
            return designerItem;
        }
    }
}
