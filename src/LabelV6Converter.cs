/*
 * Converts objects of an older label format, read as AtomBucketRow items, into XElement fragments
 * for a newer designer format. There is one builder per data source (database column, numeric or
 * alpha serial, user list, prompt at print, bound object, label number, static string), plus a
 * full DesignerItem builder for pictures. Every Translate method that returns an XElement builds
 * it inside try/catch, passes any exception to LogException and then returns null, so callers must
 * accept a null result. Small helpers map stored codes to strings (count direction, character-set
 * name, index to letter) and are called from the builders. Static fields hold conversion results
 * and errors shared by every call in the process.
 */
using System;

using System.Collections.Generic;

using System.Linq;



using System.Windows;


using System.Xml.Linq;


using LabelV6;

using Microsoft.Win32;


using System.Drawing;

using System.Drawing.Imaging;



namespace LabelV6Converter

{
    public partial class LabelV6Converter

    {

        //--- BARCODE RESOURCES ---

        const string CsContextBarcode = "<BarcodeDesignerItem DynamicContentGeneratorM=\"{x:Null}\" FormattingValueM=\"{x:Null}\" FormattingCaptionM=\"{x:Null}\" IsNew=\"True\" Left=\"NaN\" Top=\"NaN\" DragFileName=\"{x:Null}\" ItemType=\"Barcode\" ItemPosition=\"0,0\" MappedType=\"None\" ObjectName=\"{x:Null}\" DisplayOnPrint=\"True\" Degrees=\"0\" HasError=\"False\" Resizing=\"False\" PropertyObject=\"{x:Null}\" AutoSize=\"AllowResize\" ResizeMode=\"Center\" DragResizedOrRotated=\"False\" IsBaseItemtInGroup=\"True\" xmlns=\"clr-namespace:WASP.WPF.Controls;assembly=WASP.WPF.Controls\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" xmlns:av=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:dd=\"clr-namespace:DiagramDesigner;assembly=DiagramDesigner\" xmlns:s=\"clr-namespace:System;assembly=mscorlib\" xmlns:nwpf=\"clr-namespace:Neodynamic.WPF;assembly=Neodynamic.WPF.Barcode\"><BarcodeDesignerItem.Style><av:Style TargetType=\"dd:DesignerItem\"><av:Style.Resources><av:ResourceDictionary /></av:Style.Resources><av:Setter Property=\"av:Panel.Background\"><av:Setter.Value><av:SolidColorBrush>#FFFF0000</av:SolidColorBrush></av:Setter.Value></av:Setter><av:Setter Property=\"av:TextElement.Foreground\"><av:Setter.Value><av:SolidColorBrush>#FF008000</av:SolidColorBrush></av:Setter.Value></av:Setter><av:Setter Property=\"av:TextElement.FontSize\"><av:Setter.Value><s:Double>20</s:Double></av:Setter.Value></av:Setter><av:Setter Property=\"av:TextElement.FontWeight\"><av:Setter.Value><av:FontWeight>Bold</av:FontWeight></av:Setter.Value></av:Setter><av:Setter Property=\"av:UIElement.IsHitTestVisible\"><av:Setter.Value><s:Boolean>True</s:Boolean></av:Setter.Value></av:Setter><av:Setter Property=\"av:Control.Template\"><av:Setter.Value><av:ControlTemplate TargetType=\"dd:DesignerItem\"><WASPBarcode SpecifyBarHeight=\"False\" PercentOfNominal=\"0\" Symbology=\"Code128\" InvalidBarcodeErrorMessage=\"{x:Null}\" ActualCode=\"{x:Null}\" UCCEAN128=\"Code128\" Appended=\"False\" AppendString=\"ĭ\" DisplayChecksum=\"False\" PostalCode=\"{x:Null}\" CountryCode=\"{x:Null}\" ClassOfService=\"{x:Null}\" MappedColumn=\"None\" QuietZone=\"0.0208,0.0208,0.0208,0.0208\" TextAlignment=\"AboveLeft\" FontFamily=\"Arial\" FontSize=\"12\" FontUnit=\"Pixel\" UseQuietZoneForText=\"True\" Name=\"ObjectControl\" HorizontalAlignment=\"Left\" VerticalAlignment=\"Top\" AllowDrop=\"True\" /></av:ControlTemplate></av:Setter.Value></av:Setter></av:Style></BarcodeDesignerItem.Style></BarcodeDesignerItem>";



        //--- TEXT RESOURCES ---

        const string CsContextStaticText = "<StaticTextDesignerItem DynamicContentGeneratorM=\"{x:Null}\" FormattingValueM=\"{x:Null}\" IsNew=\"True\" Left=\"0\" Top=\"0\" DragFileName=\"{x:Null}\" ItemType=\"StaticText\" ItemPosition=\"0,0\" MappedType=\"None\" ObjectName=\"{x:Null}\" DisplayOnPrint=\"True\" Degrees=\"0\" HasError=\"False\" PropertyObject=\"{x:Null}\" AutoSize=\"AllowResize\" xmlns=\"clr-namespace:WASP.WPF.Controls;assembly=WASP.WPF.Controls\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" xmlns:av=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:dd=\"clr-namespace:DiagramDesigner;assembly=DiagramDesigner\"><StaticTextDesignerItem.Style><av:Style TargetType=\"dd:DesignerItem\"><av:Style.Resources><av:ResourceDictionary /></av:Style.Resources><av:Setter Property=\"av:Control.Template\"><av:Setter.Value><av:ControlTemplate TargetType=\"dd:DesignerItem\"><EditableTextBlock IsInEditMode=\"False\" MappedColumn=\"None\" Text=\"Sample 123\" FontFamily=\"Arial\" TextAlignment=\"Left\" Name=\"ObjectControl\" /></av:ControlTemplate></av:Setter.Value></av:Setter></av:Style></StaticTextDesignerItem.Style></StaticTextDesignerItem>";



        //--- RECTANGLE RESOURCES ---

        const string CsContextRectangle = "<RectangleDesignerItem BackColorBK=\"{x:Null}\" Left=\"0\" Top=\"0\" ItemType=\"Rectangle\" ItemPosition=\"0,0\" MappedType=\"None\" ObjectName=\"{x:Null}\" DisplayOnPrint=\"True\" Degrees=\"0\" HasError=\"False\" AutoSize=\"AllowResize\" xmlns=\"clr-namespace:WASP.WPF.Controls;assembly=WASP.WPF.Controls\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" xmlns:av=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:dd=\"clr-namespace:DiagramDesigner;assembly=DiagramDesigner\" xmlns:s=\"clr-namespace:System;assembly=mscorlib\"><RectangleDesignerItem.Style><av:Style TargetType=\"dd:DesignerItem\"><av:Style.Resources><av:ResourceDictionary /></av:Style.Resources><av:Setter Property=\"av:Panel.Background\"><av:Setter.Value><av:SolidColorBrush>#FFFF0000</av:SolidColorBrush></av:Setter.Value></av:Setter><av:Setter Property=\"av:TextElement.Foreground\"><av:Setter.Value><av:SolidColorBrush>#FF008000</av:SolidColorBrush></av:Setter.Value></av:Setter><av:Setter Property=\"av:TextElement.FontSize\"><av:Setter.Value><s:Double>20</s:Double></av:Setter.Value></av:Setter><av:Setter Property=\"av:TextElement.FontWeight\"><av:Setter.Value><av:FontWeight>Bold</av:FontWeight></av:Setter.Value></av:Setter><av:Setter Property=\"av:Control.Template\"><av:Setter.Value><av:ControlTemplate TargetType=\"dd:DesignerItem\"><av:Rectangle Stretch=\"Fill\" Stroke=\"#FF000000\" Name=\"ObjectControl\" Width=\"Auto\" Height=\"Auto\" HorizontalAlignment=\"Stretch\" VerticalAlignment=\"Stretch\" /></av:ControlTemplate></av:Setter.Value></av:Setter></av:Style></RectangleDesignerItem.Style></RectangleDesignerItem>";



        //--- LINE RESOURCES ---

        const string CsContextLine = "<LineDesignerItem Left=\"0\" Top=\"0\" ItemType=\"Line\" ItemPosition=\"0,0\" MappedType=\"None\" ObjectName=\"{x:Null}\" DisplayOnPrint=\"True\" Degrees=\"0\" HasError=\"False\" AutoSize=\"AllowResize\" xmlns=\"clr-namespace:WASP.WPF.Controls;assembly=WASP.WPF.Controls\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" xmlns:av=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:dd=\"clr-namespace:DiagramDesigner;assembly=DiagramDesigner\" xmlns:s=\"clr-namespace:System;assembly=mscorlib\"><LineDesignerItem.Style><av:Style TargetType=\"dd:DesignerItem\"><av:Style.Resources><av:ResourceDictionary /></av:Style.Resources><av:Setter Property=\"av:Panel.Background\"><av:Setter.Value><av:SolidColorBrush>#FFFF0000</av:SolidColorBrush></av:Setter.Value></av:Setter><av:Setter Property=\"av:TextElement.Foreground\"><av:Setter.Value><av:SolidColorBrush>#FF008000</av:SolidColorBrush></av:Setter.Value></av:Setter><av:Setter Property=\"av:TextElement.FontSize\"><av:Setter.Value><s:Double>20</s:Double></av:Setter.Value></av:Setter><av:Setter Property=\"av:TextElement.FontWeight\"><av:Setter.Value><av:FontWeight>Bold</av:FontWeight></av:Setter.Value></av:Setter><av:Setter Property=\"av:Control.Template\"><av:Setter.Value><av:ControlTemplate TargetType=\"dd:DesignerItem\"><av:Line X1=\"0\" Y1=\"0\" X2=\"1\" Y2=\"0\" Stretch=\"UniformToFill\" Stroke=\"#FF000000\" StrokeThickness=\"1\" StrokeStartLineCap=\"Square\" StrokeEndLineCap=\"Square\" Name=\"ObjectControl\" Margin=\"0,0,0,0\" HorizontalAlignment=\"Left\" VerticalAlignment=\"Top\" /></av:ControlTemplate></av:Setter.Value></av:Setter></av:Style></LineDesignerItem.Style></LineDesignerItem>";



        //--- ELLIPSE RESOURCES ---

        const string CsContextEllipse = "<OvalDesignerItem BackColorBK=\"{x:Null}\" Left=\"0\" Top=\"0\" ItemType=\"Ellipse\" ItemPosition=\"0,0\" MappedType=\"None\" ObjectName=\"{x:Null}\" DisplayOnPrint=\"True\" Degrees=\"0\" HasError=\"False\" AutoSize=\"AllowResize\" xmlns=\"clr-namespace:WASP.WPF.Controls;assembly=WASP.WPF.Controls\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" xmlns:av=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:dd=\"clr-namespace:DiagramDesigner;assembly=DiagramDesigner\" xmlns:s=\"clr-namespace:System;assembly=mscorlib\"><OvalDesignerItem.Style><av:Style TargetType=\"dd:DesignerItem\"><av:Style.Resources><av:ResourceDictionary /></av:Style.Resources><av:Setter Property=\"av:Panel.Background\"><av:Setter.Value><av:SolidColorBrush>#FFFF0000</av:SolidColorBrush></av:Setter.Value></av:Setter><av:Setter Property=\"av:TextElement.Foreground\"><av:Setter.Value><av:SolidColorBrush>#FF008000</av:SolidColorBrush></av:Setter.Value></av:Setter><av:Setter Property=\"av:TextElement.FontSize\"><av:Setter.Value><s:Double>20</s:Double></av:Setter.Value></av:Setter><av:Setter Property=\"av:TextElement.FontWeight\"><av:Setter.Value><av:FontWeight>Bold</av:FontWeight></av:Setter.Value></av:Setter><av:Setter Property=\"av:Control.Template\"><av:Setter.Value><av:ControlTemplate TargetType=\"dd:DesignerItem\"><av:Ellipse Stretch=\"Fill\" Stroke=\"#FF000000\" Name=\"ObjectControl\" Width=\"Auto\" Height=\"Auto\" HorizontalAlignment=\"Stretch\" VerticalAlignment=\"Stretch\" /></av:ControlTemplate></av:Setter.Value></av:Setter></av:Style></OvalDesignerItem.Style></OvalDesignerItem>";



        //--- PICTURE RESOURCES ---

        const string CsContextPicture = "<PictureDesignerItem LinkToFile=\"LinkToFile\" MappedColumn=\"None\" DynamicContentGeneratorM=\"{x:Null}\" Left=\"0\" Top=\"0\" ItemType=\"Picture\" ItemPosition=\"0,0\" MappedType=\"None\" ObjectName=\"{x:Null}\" DisplayOnPrint=\"True\" Degrees=\"0\" HasError=\"False\" AutoSize=\"AllowResize\" xmlns=\"clr-namespace:WASP.WPF.Controls;assembly=WASP.WPF.Controls\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" xmlns:av=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:dd=\"clr-namespace:DiagramDesigner;assembly=DiagramDesigner\"><PictureDesignerItem.Style><av:Style TargetType=\"dd:DesignerItem\"><av:Style.Resources><av:ResourceDictionary /></av:Style.Resources><av:Setter Property=\"av:Panel.Background\"><av:Setter.Value><av:SolidColorBrush>#00FFFFFF</av:SolidColorBrush></av:Setter.Value></av:Setter><av:Setter Property=\"av:Control.Template\"><av:Setter.Value><av:ControlTemplate TargetType=\"dd:DesignerItem\"><av:Image Stretch=\"Uniform\" Name=\"ObjectControl\" Width=\"Auto\" Height=\"Auto\" HorizontalAlignment=\"Stretch\" VerticalAlignment=\"Stretch\" /></av:ControlTemplate></av:Setter.Value></av:Setter></av:Style></PictureDesignerItem.Style></PictureDesignerItem>";



        //--- Default image placeholder ---

        const string CsImagePlaceHolder = "iVBORw0KGgoAAAANSUhEUgAAAJAAAAASCAYAAAC0PldrAAAABGdBTUEAALGPC/xhBQAAAatJREFUaEPtV1GuwzAI2/V6/wNte0+KxBjYBJqmk6i0j41CjDGQPZ79NAMFBh4F33ZtBp4toBZBiYEW0Ju+4zj+P6uf6jnMn9lX5JcS0AC6A3CGBI1X474qj+o5zJ/ZM9wxn5CALGA7wLJkPDvDf1Uu1XOYP7NH+ZuJAwWEAnldLLv9D7D+LpNAkyw6NVD8cVZGQDPYUE5yNUocHm4rby+PCkcWFi2wiJBMAUUc2RqI2C3ipeiy9ggRiEBZdI3HE+MMbiaqSN6VptCNzeqN7B8CYoG8xCzymIBQkavkVAU0i+2MSTcjwNl3LXwztUb5bRMQGr9RAaFxz9aKNwW87hzvI+K9nJAvWyWevcrREgEhpbGuZhMnS9QZ3cPIqmKL8hYt+qoVhjaIrm/03dMv0ezClxm/srM9//G7RcRqAbHpdMUEmuWIcYJ4lhyn/sbrUZ25A6EVptcIiq+JqwqIrTDLztZl9I7knc2a0hMoWvGRVYym0rCFBBQJtPqdSMesxtDxvxm4pYDkBTd6v+ji7mHglgJio3wPVX2qxcBtBdTl+g0GWkC/UafbonwBm1Aki7UD37cAAAAASUVORK5CYII=";



        //--- LV7 Page Layouts ---

        public const string default_PATH_TO_OLD_LABELER = @"C:\Program Files (x86)\Northwind Labelsoft\Labeler";

        /// <summary>
        /// Kept relative with forward slashes; nothing here joins it to a base directory.
        /// </summary>
        public const string LAB_V7_LAYOUT_XML = "Resources/PageLayouts.xml";

        /// <summary>
        /// Factor that scales stored geometry into designer units, so a stored 0.25 becomes 24 and
        /// 1 becomes 96.
        /// </summary>
        public const int DISPLAY_PPI = 96;

        /// <summary>
        /// Static and declared without an initializer, so it holds null until some code assigns a
        /// list, and every conversion in the process shares the same list.
        /// </summary>
        public static List<WaspConversionError> listConversionErrors;



        /// <summary>
        /// Starts false and, being static, keeps whatever value the last conversion left until
        /// something resets it.
        /// </summary>
        public static Boolean bConvertSuccess = false;

        public static String sConvertedFilePath = "";

        /// <summary>
        /// Null until assigned; like the path above, it holds one result for the whole process
        /// rather than one per call.
        /// </summary>
        public static XElement xmlConvertedLabx;

        public static bool filterPromptChecked = false;



        //--- TextObject ---

        public static XElement TranslateDatabaseColumn(AtomBucketRow item, string sDBcolumn)

        {

            // Stays null if construction throws, and that null is what the caller receives.
            XElement xmlColumnElement = null;

            try

            {

                // IsColumnSelected is always the literal text "false", and the item argument is
                // not read; only sDBcolumn comes from input.
                xmlColumnElement = new XElement("DynamicDatabaseColumn",

                        new XElement("IsColumnSelected", "false"),

                        new XElement("ColumnName", sDBcolumn)

                    );

            }

            catch (Exception ex)

            {

                // Logged and not rethrown, so a failure shows up only as the null return.
                LogException(ex);

            }

            return xmlColumnElement;

        }



        //--- SerialNumber (Numeric) ---

        public static XElement TranslateSerialNumeric(AtomBucketRow item)

        {

            XElement xmlSerialNumeric = null;

            try

            {

                // Booleans go through bool.ToString, giving "True" or "False". Doubles go through
                // ToString in the current culture, so 1.5 can come out as "1,5" where the decimal
                // separator is a comma. LastValueAsNextPrintNumber is fixed at "0" whatever the
                // row holds. Empty rollover and reset strings become "0": for example,
                // sAutoRollover "" gives "0", while "999" stays "999".
                xmlSerialNumeric = new XElement("SerialNumber",

                    new XElement("Fluctuation", TranslateFluctuation(item.nAutoDirection)),			// Incrementing | Decrementing

                    new XElement("RolloverAfter", item.bAutoRollover.ToString()),					// True | False

                    new XElement("ResetAfterRollover", item.bAutoReset.ToString()),					// True | False

                    new XElement("LastValueAsNextPrint", item.bAutoSaveSeed.ToString()),			// True | False

                    new XElement("LastValueAsNextPrintNumber", "0"),								// number

                    new XElement("StartAtSeed", item.dAutoSeed.ToString()),							// number										

                    new XElement("Step", item.dAutoStep.ToString()),								// number

                    new XElement("Every", item.dAutoEvery.ToString()),                              // number

                    new XElement("RolloverAfterNumber", DefaultIfEmpty(item.sAutoRollover, "0")),	// number

                    new XElement("ResetAfterRolloverNumber", DefaultIfEmpty(item.sAutoReset, "0"))	// number

                    );

            }

            catch (Exception ex)

            {

                LogException(ex);

            }

            // A null sAutoRollover or sAutoReset makes DefaultIfEmpty throw; the catch above turns
            // that into a null result.
            return xmlSerialNumeric;

        }



        /// <summary>
        /// Returns sDefaultValue only when sValue has length zero; a value made only of spaces,
        /// such as " ", counts as present and is returned unchanged. A null sValue throws
        /// NullReferenceException, because Length is read without a check.
        /// </summary>
        public static String DefaultIfEmpty(String sValue, String sDefaultValue)

        {

            if (sValue.Length < 1) return sDefaultValue;

            return sValue;

        }



        /// <summary>
        /// Only 0 maps to "Incrementing"; every other value, such as 1, -1 or 7, gives
        /// "Decrementing".
        /// </summary>
        public static String TranslateFluctuation(int nAutoDirection)

        {

            if (nAutoDirection == 0) return "Incrementing";

            else return "Decrementing";

        }



        /// <summary>
        /// The numeric codes match the stored nSerialAlphaCharSet values. Those values are cast to
        /// this enum in TranslateCharacterSet and compared with LowerThenUpper in
        /// TranslateNumberToAlpha.
        /// </summary>
        enum SerialAlphaCharSet

        {

            Undefined = 0,

            UpperCase = 1,  // A-Z

            LowerCase = 2,  // a-z

            UpperThenLower = 3,  // A-Z then a-z

            LowerThenUpper = 4	// a-z then A-Z

        }



        /// <summary>
        /// Maps a character-set code to its display name. Undefined (0) and any value outside 1..4
        /// match no case, so the empty string set at the start is returned and no exception is
        /// raised for unknown codes.
        /// </summary>
        public static String TranslateCharacterSet(int nCharSet)

        {

            String sCharacterSet = "";

            switch ((SerialAlphaCharSet)nCharSet)

            {

                case SerialAlphaCharSet.UpperCase:

                    sCharacterSet = "Upper case";

                    break;

                case SerialAlphaCharSet.LowerCase:

                    sCharacterSet = "Lower case";

                    break;

                case SerialAlphaCharSet.UpperThenLower:

                    sCharacterSet = "Upper then Lower case";

                    break;

                case SerialAlphaCharSet.LowerThenUpper:

                    sCharacterSet = "Lower then Upper case";

                    break;

            }

            return sCharacterSet;

        }



        /// <summary>
        /// Member names are the letters themselves, so casting an index to this enum and calling
        /// ToString gives the letter: 0..25 give A..Z and 26..51 give a..z.
        /// </summary>
        enum numeric_alpha

        {

            A = 0,

            B = 1,

            C = 2,

            D = 3,

            E = 4,

            F = 5,

            G = 6,

            H = 7,

            I = 8,

            J = 9,

            K = 10,

            L = 11,

            M = 12,

            N = 13,

            O = 14,

            P = 15,

            Q = 16,

            R = 17,

            S = 18,

            T = 19,

            U = 20,

            V = 21,

            W = 22,

            X = 23,

            Y = 24,

            Z = 25,

            a = 26,

            b = 27,

            c = 28,

            d = 29,

            e = 30,

            f = 31,

            g = 32,

            h = 33,

            i = 34,

            j = 35,

            k = 36,

            l = 37,

            m = 38,

            n = 39,

            o = 40,

            p = 41,

            q = 42,

            r = 43,

            s = 44,

            t = 45,

            u = 46,

            v = 47,

            w = 48,

            x = 49,

            y = 50,

            z = 51

        }



        /// <summary>
        /// Converts a zero-based index to a single letter through numeric_alpha. Enum ToString on
        /// an undefined value returns its digits, so an index outside 0..51 comes back as a number:
        /// 60 gives "60". With charset 4, 52 is first shifted to 26 and gives "a", and -1 is
        /// shifted to 25 and gives "Z".
        /// </summary>
        public static String TranslateNumberToAlpha(int nNumToTranslate, int nSerialAlphaCharSet)

        {

            // For charset 4 the index is shifted by 26 in either direction before lookup, so with
            // the same stored value the upper and lower halves swap: 0 becomes 26 ("a") and 30
            // becomes 4 ("E"). Every other charset value, including 3, uses the index as it
            // stands, where 0..25 are upper case and 26..51 lower case.
            if (nSerialAlphaCharSet == (int)SerialAlphaCharSet.LowerThenUpper)

            {

                // Indexes of 26 and above move down by 26; 0..25 and negative values move up by
                // 26.
                if (nNumToTranslate > 25)

                {

                    nNumToTranslate -= 26;

                }

                else

                {

                    nNumToTranslate += 26;

                }

            }



            return ((numeric_alpha)nNumToTranslate).ToString();

        }



        //--- SerialAlpha ---

        public static XElement TranslateSerialAlpha(AtomBucketRow item)

        {

            XElement xmlSerialAlpha = null;

            try

            {

                // Computed first so the name can be placed inside the element; an unknown code
                // gives an empty CharacterSet element rather than an error.
                String sCharacterSet = TranslateCharacterSet(item.nSerialAlphaCharSet);

                // Seed, rollover and reset are doubles truncated toward zero by the (int) cast
                // before the letter lookup, so 2.9 becomes 2 and gives "C", or "c" for charset 4.
                // Step and Every are passed as doubles, which XElement writes in XML's
                // culture-independent format, unlike the ToString calls in TranslateSerialNumeric.
                xmlSerialAlpha = new XElement("SerialAlpha",

                    new XElement("RolloverAfter", item.bSerialAlphaRollover.ToString()),					// True | False

                    new XElement("ResetAfterRollover", item.bSerialAlphaReset.ToString()),					// True | False

                    new XElement("LastValueAsNextPrint", item.bSerialAlphaSaveSeed.ToString()),				// True | False

                    new XElement("CharacterSet", sCharacterSet),											// string

                    new XElement("LastValueAsNextPrintNumber", "0"),										// number

                    new XElement("StartAtSeed", TranslateNumberToAlpha((int)item.dSerialAlphaSeed, item.nSerialAlphaCharSet)),			// string

                    new XElement("Step", item.dSerialAlphaStep),											// number

                    new XElement("Every", item.dSerialAlphaEvery),                                          // number

                    new XElement("RolloverAfterNumber", TranslateNumberToAlpha((int)item.dSerialAlphaRollover, item.nSerialAlphaCharSet)),		// string

                    new XElement("ResetAfterRolloverNumber", TranslateNumberToAlpha((int)item.dSerialAlphaReset, item.nSerialAlphaCharSet))		// string

                    );

            }

            catch (Exception ex)

            {

                LogException(ex);

            }

            // Null when a field read or a helper call above threw.
            return xmlSerialAlpha;

        }



        //--- UserDefinedList ---

        public static XElement TranslateUserDefinedList(AtomBucketRow item)

        {

            XElement xmlListElement = null;

            try

            {

                // The pick-list ID is written as ListFileName exactly as stored. Step and Every
                // are the loop-through values, written as doubles in XML format.
                xmlListElement = new XElement("UserDefinedList",

                    new XElement("ListFileName", item.sPickListID),						// filename

                    new XElement("Step", item.dLoopThruPickListStep),

                    new XElement("Every", item.dLoopThruPickListEvery)

                    );

            }

            catch (Exception ex)

            {

                LogException(ex);

            }

            return xmlListElement;

        }



        //--- PromptAtPrint ---

        public static XElement TranslatePromptAtPrint(AtomBucketRow item)

        {

            XElement xmlPromptElement = null;

            try

            {

                // ObjectName comes from the item's own name and Question from its prompt text. A
                // null for either is written as an empty child element, not skipped.
                xmlPromptElement = new XElement("PromptAtPrint",

                    new XElement("ObjectName", item.sName),

                    new XElement("Question", item.sSVPrompt)

                );

            }

            catch (Exception ex)

            {

                LogException(ex);

            }

            return xmlPromptElement;

        }



        //--- BindToObject ---

        public static XElement TranslateBindToObject(AtomBucketRow item, List<String> listItemNames)

        {

            XElement xmlBindToObjectElement = null;

            try

            {

                // Counts the names in listItemNames that equal sOOName and contain no '.', and
                // binds only when there is exactly one. With ["Text1", "Text1.2"], sOOName "Text1"
                // counts 1 and binds, while "Text1.2" counts 0 because the dot excludes it. A list
                // holding "Text1" twice counts 2 and also fails. A null listItemNames throws and
                // is caught below.
                bool bBoundToObjDefined = (listItemNames.Where(i => i.Equals(item.sOOName) && !i.Contains('.')).Count() == 1);

                if (bBoundToObjDefined) 

                {

                    // Within this branch the condition already holds, so sName is always
                    // item.sOOName.
                    String sName = (bBoundToObjDefined ? item.sOOName : "");

                    xmlBindToObjectElement = new XElement("BindToObject",

                        new XElement("ObjectNameToBindTo", sName)

                        );

                }

                else

                {

                    // Both zero and several matches land here. An Information-level entry naming
                    // the object is recorded, and the method returns null, so the caller gets no
                    // BindToObject element.
                    AddWaspConversionError(

                        WaspConversionError.WaspConversionErrorLevel.Information,

                        "The object " + item.sName + " was not completely converted. It's datasource was 'Bind to another Object'. This other object was a portion of a Substring object. The new Labeler product does not support this type of binding, you must bind to an entire object, not just a section of a substring.",

                        item.sName + ": 'Bind to Object' failed");

                }

            }

            catch (Exception ex)

            {

                LogException(ex);

            }

            return xmlBindToObjectElement;

        }



        //--- LabelNumber ---

        public static XElement TranslateLabelNumberN()

        {

            // Takes no input, so every call yields the same childless Enumerated element; a
            // failure still returns null.
            XElement xmlLabelNumberElement = null;

            try

            {

                xmlLabelNumberElement = new XElement("Enumerated");

            }

            catch (Exception ex)

            {

                LogException(ex);

            }

            return xmlLabelNumberElement;

        }



        //--- Static String ---

        public static XElement TranslateStaticString(AtomBucketRow item)

        {

            XElement xmlStaticStringElement = null;

            try

            {

                // ObjectName is always empty. The display text is sSValue passed through
                // TranslateSpecialChars together with item.nBcSym, so the same text may convert
                // differently depending on that value.
                xmlStaticStringElement = new XElement("StaticString",

                    new XElement("ObjectName", ""),										// always empty

                    new XElement("DisplayValue", TranslateSpecialChars(item.sSValue, item.nBcSym))

                    );

            }

            catch (Exception ex)

            {

                LogException(ex);

            }

            return xmlStaticStringElement;

        }



        /// <summary>
        /// Builds a complete picture DesignerItem. zIndex is passed by ref: the element gets the
        /// current value and the caller's counter is incremented, so calling with 3 writes zIndex 3
        /// and leaves 4 for the next object. Unlike the Translate builders there is no try/catch
        /// here, so exceptions from the helpers, including Boolean.Parse, reach the caller.
        /// </summary>
        public static XElement GetPictureXElement(AtomBucketRow item, ref int zIndex, string firstRowIsColHeader, List<FieldsRow> fieldRowsCo)

        {

            Color fg = GetVb6Color(item.lForeColor);

            Color rp = GetVb6Color(item.lFillColor);

            String ds = TranslateDrawingStyle(item.nDrawStyle);

            String fs = TranslateFillingStyle(item.nFillStyle);

            TranslateDrawingMode(item.nDrawMode, item.sName);

            // Rotation and resize mode feed the Degrees and Autosize children below.
            int R = TranslateRotationAngle(item.nRotation);

            String asz = TranslateAllowResize(item.bPicStretch);

            String pth = item.sPicFileName;

            // The mapped type is derived from nSVType alone, with both flag arguments false.
            String mt = TranslateMappedType(item.nSVType, false, false);

            // The column binding is "None" when sDBColName is null or empty. Otherwise it is
            // translated against fieldRowsCo using firstRowIsColHeader, and the result is used
            // both as GraphicMappedColumn and as input to the link-to-file decision.
            String cb = String.IsNullOrEmpty(item.sDBColName) ? "None" : TranslateTextMappedItem(item.sDBColName, firstRowIsColHeader, fieldRowsCo);

            // ltf must be text that Boolean.Parse accepts ("True" or "False" in any case), because
            // the next line parses it; anything else throws FormatException.
            String ltf = TranslatePictureLinkToFile(item.bPicLinkFile, cb, fieldRowsCo); // Link to file

            // A linked picture carries an empty encoded image and relies on GraphicLinkSource. An
            // unlinked one gets its image data from TranslateImageToString.
            String eig = Boolean.Parse(ltf) ? string.Empty : TranslateImageToString(item);

            // XElement skips null content, so when this is null the Picture element simply has no
            // PromptAtPrint child.
            var promptAtPrintElement = GetPicturePromptAtPrint(item);

            // Geometry is scaled by DISPLAY_PPI: fLeft 1.5 gives Left 144, and fWidth 2 gives
            // Width 192. Each call gets a fresh GUID as ID, so converting the same item twice
            // produces different IDs. The CsContextPicture markup is stored as the text of
            // Content.
            XElement voPicture = new XElement("DesignerItem",

                new XElement("ObjectName", item.sName),

                new XElement("Left", item.fLeft * DISPLAY_PPI),

                new XElement("Top", item.fTop * DISPLAY_PPI),

                new XElement("Width", item.fWidth * DISPLAY_PPI),

                new XElement("Height", item.fHeight * DISPLAY_PPI),

                new XElement("ID", Guid.NewGuid().ToString()),

                new XElement("zIndex", zIndex++),

                new XElement("IsGroup", false),

                new XElement("ParentID", "00000000-0000-0000-0000-000000000000"),

                new XElement("Degrees", R),

                new XElement("Autosize", asz),

                new XElement("Content", CsContextPicture),

                new XElement("DisplayOnPrint", "true"),

                new XElement("MappedType", mt),

                new XElement("ResizeMode", "Center"),

                new XElement("Picture",

                    new XElement("GraphicLinkToFile", ltf),

                    new XElement("GraphicLinkSource", pth),

                    new XElement("GraphicEncodedImage", eig),

                    new XElement("GraphicMappedColumn", cb),

                    new XElement("GraphicPictureSize", "Fill"),

                    promptAtPrintElement

                    )

            );



            // The finished element is passed to LogXElement under the tag "PICTURE" before it is
            // returned.
            LogXElement("PICTURE", voPicture);

            return voPicture;

        }



        /// <summary>
        /// Builds the prompt element only when nSVType is 2 and returns null for every other value.
        /// The null can be passed straight into an XElement constructor, as GetPictureXElement
        /// does.
        /// </summary>
        public static XElement GetPicturePromptAtPrint(AtomBucketRow item)

        {

            XElement promptElement = null;



            if (item.nSVType == 2)

            {

                promptElement = TranslatePromptAtPrint(item);

            }



            return promptElement;

        }

    }

}
