/*
 * Converts label-file rows into XML elements for designer items: straight lines, static text, and
 * the string-builder items that split a text value into ordered pieces. GetLineXElement turns a
 * line's two end points into a length, a rotation angle and a centred left/top. It then emits a
 * thin rotated box. GetStaticTextXElementGroup first asks GetStringBuilderElement for a
 * StringBuilder element (prefix, sorted sub-items, postfix). It then hands that element, or null,
 * to GetStaticTextXElement. A zIndex counter passed by ref is shared by the element builders and
 * advances by one per designer item. Failures inside the helpers are sent to LogException and do
 * not stop the conversion.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Xml.Linq;
using System.Drawing;

namespace LabelV6Converter
{
    public partial class LabelV6Converter
    {
		/// <summary>
		/// Get data from a Line object in a label file and create XML for the
		/// corresponding CleanSheet2 object.
		/// </summary>
		/// <param name="item">an items row from the label file</param>
		/// <param name="zIndex">a count sequence of all objects in the document</param>
		/// <returns>XML for the CleanSheet class</returns>
		public static XElement GetLineXElement(LabelV6.AtomBucketRow item, ref int zIndex)
		{
			// The row's Left, Top, Width and Height fields are passed below as the two end points
			// (x1, y1, x2, y2), not as a box size.
			Color foreColor = GetVb6Color(item.lForeColor);
			string drawStyle = TranslateDrawingStyle(item.nDrawStyle);
			string autoSize = TranslateAllowResize(false);
			// The length is the straight distance between the end points, e.g. (0,0) to (3,4)
			// gives 5; it becomes the Width of the emitted box.
			double lineWidth = GetLineWidth(item.fLeft, item.fTop, item.fWidth, item.fHeight);
			int lineAngle = (int)GetLineAngle(item.fLeft, item.fTop, item.fWidth, item.fHeight);
			// Left is the midpoint X minus half the length and Top is the midpoint Y. An unrotated
			// bar of that length is therefore centred on the line's midpoint, and the Degrees
			// value turns it into place.
			double lineLeft = GetLineLeft(item.fLeft, item.fWidth, lineWidth);
			double lineTop = GetLineTop(item.fTop, item.fHeight);
			// The pen width is applied to both coordinates after centring, so this must come after
			// GetLineLeft and GetLineTop.
			lineTop = fixTopLeft(item.nDrawWidth, (float)lineTop);
			lineLeft = fixTopLeft(item.nDrawWidth, (float)lineLeft);

			LogAtomBucketProperties("LINE", item);
			// The box is as tall as the pen width and as long as the line length times 96 plus the
			// pen width. For a length of 2 and a pen width of 1, the Width is 193. Each call takes
			// the current zIndex and leaves the caller's counter one higher.
			XElement newElem =
				new XElement("DesignerItem",
					new XElement("ObjectName", item.sName),
					new XElement("Left", (float)lineLeft),
					new XElement("Top", (float)lineTop),
					new XElement("Width", ((float)lineWidth * 96f + item.nDrawWidth)),
					new XElement("Height", item.nDrawWidth),
					new XElement("ID", Guid.NewGuid().ToString()),
					new XElement("zIndex", zIndex++),
					new XElement("IsGroup", false),
					new XElement("ParentID", "00000000-0000-0000-0000-000000000000"),
					new XElement("Degrees", lineAngle),
					new XElement("Autosize", autoSize),
					new XElement("Content", CsContextLine),
					new XElement("DisplayOnPrint", "true"),
					new XElement("MappedType", "None"),
					new XElement("ResizeMode", "Center"),
					new XElement("Line",
						new XElement("X1", 0),
						new XElement("Y1", 0),
						new XElement("GraphicForecolor", ColorTranslator.ToHtml(foreColor)),
						new XElement("GraphicDrawStyle", drawStyle),
						new XElement("GraphicDrawWidth", item.nDrawWidth)
					)
				);
			LogXElement("LINE", newElem);
			return newElem;
		}

		/// <summary>
		/// Compute the width of a line given its end points in 6.5 inches.
		/// </summary>
		/// <param name="fx1">Point 1 X value</param>
		/// <param name="fy1">Point 1 Y value</param>
		/// <param name="fx2">Point 2 X value</param>
		/// <param name="fy2">Point 2 Y value</param>
		/// <returns>line width in 6.5 inches</returns>
		public static double GetLineWidth(float fx1, float fy1, float fx2, float fy2)
		{
			// Plain Euclidean distance; equal points give 0, and the result is never negative.
			double lineLengthSquared = ((fx2 - fx1) * (fx2 - fx1)) + ((fy2 - fy1) * (fy2 - fy1));
			return Math.Sqrt(lineLengthSquared);
		}

		/// <summary>
		/// Given the four 6.5inch rectangle points fx1,fy1,fx2,fy2; return the rotation angle to draw a line with the
		/// asymtope of the visual recatangle of the line with the given parameters.
		/// </summary>
		/// <returns>The degrees (0-360) of angle needed</returns>
		public static double GetLineAngle(float fx1, float fy1, float fx2, float fy2)
		{
			// Stays 0 when both points are equal, because the general branch then divides by
			// nothing and Asin(0) is 0.
			double dAngle = 0;
			// A vertical line is handled apart from the general case. If both points are equal,
			// the general branch runs with a zero length and gives an angle of 0.
			if ((fx1 == fx2) && (fy1 != fy2))
			{
				// A line going down (y grows) gets 270 and one going up gets 90, whichever point
				// is first.
				if (fy1 < fy2)
					dAngle = 270.0;
				else
					dAngle = 90.0;
			}
			else
			{
				double dInverseSin;
				double fLineWidth = GetLineWidth(fx1, fy1, fx2, fy2);
				double fAbsDeltaY = Math.Abs(fy2 - fy1);
				// The ratio of rise to length is the sine of the angle to the horizontal, always
				// between 0 and 1, so Asin yields 0 to 90 degrees.
				dInverseSin = (fLineWidth == 0 ? 0 : fAbsDeltaY / fLineWidth);
				dAngle = (Math.Asin(dInverseSin) * 180.0 / Math.PI);
				// Picks the quadrant. (0,1)→(1,0) gives 45 from Asin, then 180−45 = 135.
				// (1,0)→(0,1) gives 360−45 = 315. (0,0)→(1,1) and (1,1)→(0,0) both stay at 45.
				if ((fx1 < fx2) && (fy2 < fy1))
				{
					dAngle = (180.0 - dAngle);
				}
				else if ((fx1 > fx2) && (fy1 < fy2))
				{
					dAngle = (360.0 - dAngle);
				}
			}
			return dAngle;
		}

		/// <summary>
		/// This was done in the same style as the VB6 code for setLineLeftTop(). The result is something useable to center 
		/// the line correctly in the label.
		/// </summary>
		public static double GetLineLeft(float fx1, float fx2, double dWidth)
		{
			// Half the horizontal span added to the smaller X is the midpoint X, e.g. fx1=1, fx2=3
			// gives 2.
			float fDelta = Math.Abs((fx1 - fx2) / 2);
			float fLeft = (fx1 > fx2 ? fx2 + fDelta : fx1 + fDelta);
			double dLen = dWidth / 2;
			// Subtracting half the length puts the left edge of the unrotated bar. With midpoint 2
			// and length 2.828, the result is 0.586, which can be negative for steep lines near
			// the edge.
			return (fLeft - dLen);
		}
		/// <summary>
		/// This was done in the same style as the VB6 code for setLineLeftTop(). The result is something useable to center 
		/// the line correctly in the label.
		/// </summary>
		public static double GetLineTop(float fy1, float fy2)
		{
			// Returns the midpoint Y only; the bar's height is set from the pen width by the
			// caller, so no half-height is subtracted here.
			float fDelta = Math.Abs((fy1 - fy2) / 2);
			float fTop = (fy1 > fy2 ? fy2 + fDelta : fy1 + fDelta);
			return fTop;
		}

		/// <summary>
		/// Builds the StringBuilder element for a text row, ordering a prefix, the sub-item rows
		/// and a postfix by their Position values. It returns null only when there are no sub-items
		/// and neither a prefix nor a postfix string.
		/// </summary>
		public static XElement GetStringBuilderElement(LabelV6.AtomBucketRow singleRowItem,
													   List<LabelV6.AtomBucketRow> listStringBuilderItems,
													   string firstRowIsColHeader,
													   List<LabelV6.FieldsRow> fieldRowsCol,
						                               List<string> listItemNames)
		{
			// Counts the slots already used before the sub-items, so sub-item positions are
			// shifted past the prefix.
			int position = 0;
			XElement eleStringBuilderItems = new XElement("MyStringBuilderItems");

			if (!string.IsNullOrEmpty(singleRowItem.sPreString))
			{
				position++;
				TranslateSubStringType(singleRowItem.nSVType);
				// The prefix is always inserted first with Position 1, matching position being 1
				// here.
				eleStringBuilderItems = addPrefix(singleRowItem.sPreString, eleStringBuilderItems, singleRowItem.nType);
			}
			if (listStringBuilderItems.Count == 0)
			{
				// With no sub-items, the row itself becomes a middle piece. Its type name comes
				// from the row's source type, at position 2 after a prefix, or 1 without one.
				if (!string.IsNullOrEmpty(singleRowItem.sPreString) || !string.IsNullOrEmpty(singleRowItem.sPostString))
				{
					position++;
					string itemname = TranslateSubStringType(singleRowItem.nSVType);
					eleStringBuilderItems = addPostOrMidString(singleRowItem, eleStringBuilderItems, "", itemname, position, singleRowItem.nType, firstRowIsColHeader, fieldRowsCol, listItemNames);
				}
				if (!string.IsNullOrEmpty(singleRowItem.sPostString))
				{
                    position++;
					// Prefix "A" plus postfix "B" with no sub-items gives Positions 1 (prefix), 2
					// (the row) and 3 (postfix).
					eleStringBuilderItems = addPostOrMidString(singleRowItem, eleStringBuilderItems, "PostFix", "Static", position, singleRowItem.nType, firstRowIsColHeader, fieldRowsCol, listItemNames);
				}
				if (eleStringBuilderItems.HasElements)
				{
					XElement xele = new XElement("StringBuilder",
						new XElement("CurrentStringBuilderPostion", "-1"),
						eleStringBuilderItems
					);

					return xele;
				}
				else
				{
					// A null result makes GetStaticTextXElement fall back to the row's own dynamic
					// data source.
					return null;
				}
			}
			// Starts at the prefix slot so a postfix still follows correctly if the loop below
			// records nothing.
			int nLastPosition = position;

			// Sub-items are emitted in ascending nSubSMode order; the LINQ ordering is stable, so
			// equal modes keep their list order and receive the same Position.
			var listSortedStringBuilderItems = from i in listStringBuilderItems
											   orderby i.nSubSMode
											   ascending
											   select i;

			foreach(LabelV6.AtomBucketRow item in listSortedStringBuilderItems)
			{
				string columnName = TranslateTextMappedItem(item.sDBColName, firstRowIsColHeader, fieldRowsCol);
				XElement eleDynamicDataSource = TranslateDynamicDatasource(item, columnName, listItemNames);
				string strType = TranslateSubStringType(item.nSVType);
				string strSubString = TranslateSubStringName(item.nSVType, strType, columnName);
				XElement eleStringFormatting = TranslateSubStringDataFormatting(item);

				// Position is the zero-based mode plus one plus the prefix slot. With a prefix,
				// modes 0 and 1 become Positions 2 and 3; without one they become 1 and 2. Null
				// data-source or formatting elements are simply left out by XElement.
				XElement newElem = new XElement("MyStringBuilderItem",
					new XElement("Id", System.Guid.NewGuid().ToString()),
					new XElement("SubStringName", strSubString),
					new XElement("Position", item.nSubSMode + 1 + position),
					new XElement("SubStringType", strType),
					new XElement("PlaceHolder", item.sSPlaceHld),
					new XElement("AddBefore", (item.bSubSTxIncBefore ? "true" : "false")),
					new XElement("AddBeforeChar", (item.nSubSTxIncBefore)),
					new XElement("AddAfter", (item.bSubSTxIncAfter ? "true" : "false")),
					new XElement("AddAfterChar", item.nSubSTxIncAfter),
					new XElement("IgnoreIfPrevBlank", (item.bSubSTxIgPrevBlk ? "true" : "false")),
					new XElement("UseInBarcodeValue", (item.bSubSBCIncInBCV ? "true" : "false")),
					new XElement("UseInBarcodeCaption", (item.bSubSBCIncInCap ? "true" : "false")),
					new XElement("DataFormatString", ""),
					new XElement("ElementType", TranslateElementType(item.nType)),
					eleDynamicDataSource,
					eleStringFormatting
				);

				eleStringBuilderItems.Add(newElem);

				// Because of the ascending sort, this ends as the highest Position, which the
				// postfix follows.
				nLastPosition = item.nSubSMode + 1 + position;
			}

			if (!string.IsNullOrEmpty(singleRowItem.sPostString))
			{
				// The postfix takes the position after the last sub-item.
				eleStringBuilderItems = addPostOrMidString(singleRowItem, eleStringBuilderItems, "PostFix", "Static", nLastPosition + 1, singleRowItem.nType, firstRowIsColHeader, fieldRowsCol, listItemNames);
			}

			XElement xelemnt = new XElement("StringBuilder",
				new XElement("CurrentStringBuilderPostion", "-1"),
				eleStringBuilderItems
			);

			return xelemnt;
		}

		/// <summary>
		/// Adds a static "Prefix" piece holding the given text at the front of the items, with
		/// Position fixed at 1. It is used in both barcode value and caption. Exceptions are logged
		/// and the items element is returned as it stands.
		/// </summary>
		public static XElement addPrefix(string PrefixString, XElement xeleStringBuilderItems, short ntype)
		{
			try
			{
				xeleStringBuilderItems.AddFirst(
					new XElement("MyStringBuilderItem",
						new XElement("Id", System.Guid.NewGuid().ToString()),
						new XElement("SubStringName", "Static"),
						new XElement("Position", 1),
						new XElement("SubStringType", "Static"),
						new XElement("PlaceHolder"),
						new XElement("AddBefore", "false"),
						new XElement("AddBeforeChar"),
						new XElement("AddAfter", "false"),
						new XElement("AddAfterChar"),
						new XElement("IgnoreIfPrevBlank", "false"),
						new XElement("UseInBarcodeValue", "true"),
						new XElement("UseInBarcodeCaption", "true"),
						new XElement("DataFormatString"),
						new XElement("ElementType", TranslateElementType(ntype)),
						new XElement("StaticString",
							new XElement("ObjectName", "Prefix"),
							new XElement("DisplayValue", PrefixString))
						)
					);
			}
			catch (Exception ex)
			{
				LogException(ex);
			}
			return xeleStringBuilderItems;
		}

		/// <summary>
		/// Appends one piece at the given position. Passing "PostFix" as the object name makes it a
		/// static string holding the row's postfix text. Any other name uses the row's own dynamic
		/// data source and mapped column. Errors are logged and the items element is returned as it
		/// stands.
		/// </summary>
		public static XElement addPostOrMidString(LabelV6.AtomBucketRow singleRowItem,
													XElement xeleStringBuilderItems, 
													string ObjName, 
													string substrType, 
													int position, 
													short ntype,
													string firstRowIsColHeader,
													List<LabelV6.FieldsRow> fieldRowsCol,
						                            List<string> listItemNames)
		{
			string PostfixString = singleRowItem.sPostString;

			try
			{
				// Computed before the branch, so it runs for the postfix as well even though only
				// the other branch uses it.
				string schemaColumnName = TranslateTextMappedItem(singleRowItem.sDBColName, firstRowIsColHeader, fieldRowsCol);
				XElement eledDynDatSrc = null;
				if (ObjName == "PostFix")
				{
					eledDynDatSrc = new XElement("StaticString",
											new XElement("ObjectName", ObjName),
											new XElement("DisplayValue", PostfixString));
				}
				else
				{
					eledDynDatSrc = TranslateDynamicDatasource(singleRowItem, schemaColumnName, listItemNames);
				}
				xeleStringBuilderItems.Add(
					new XElement("MyStringBuilderItem",
						new XElement("Id", System.Guid.NewGuid().ToString()),
						new XElement("SubStringName", substrType),
						new XElement("Position", position.ToString()),
						new XElement("SubStringType", substrType),
						new XElement("PlaceHolder", singleRowItem.sSPlaceHld),
						new XElement("AddBefore", "false"),
						new XElement("AddBeforeChar"),
						new XElement("AddAfter", "false"),
						new XElement("AddAfterChar"),
						new XElement("IgnoreIfPrevBlank", "false"),
						new XElement("UseInBarcodeValue", "true"),
						new XElement("UseInBarcodeCaption", "true"),
						new XElement("DataFormatString"),
						new XElement("ElementType", TranslateElementType(ntype)),
						eledDynDatSrc
					)
				);
			}
			catch (Exception ex)
			{
				LogException(ex);
			}
			return xeleStringBuilderItems;
		}

		/// <summary>
		/// Only barcode and text shapes have names; every other shape type yields an empty
		/// ElementType.
		/// </summary>
		public static string TranslateElementType(int nType)
		{
			string elementType = "";
			switch ((ShapeTypes)nType)
			{
				case ShapeTypes.kAtomBarCode:
					elementType = "Barcode";
					break;
				case ShapeTypes.kAtomText:
					elementType = "StaticText";
					break;
			}
			
			return elementType;
		}

		/// <summary>
		/// Maps the row's source type to the designer's substring type name; any unlisted value
		/// gives "None".
		/// </summary>
		public static string TranslateSubStringType(int nSVType)
		{
			string substrType = string.Empty;
			try
			{
				switch ((BoundSourceType)nSVType)
				{
					case BoundSourceType.kSVTypeBindToObject:
						substrType = "BindToAnother";
						break;
					case BoundSourceType.kSVTypeDateTime:
						substrType = "DateTime";
						break;
					case BoundSourceType.kSVTypeEDF:
						substrType = "DatabaseColumn";
						break;
					case BoundSourceType.kSVTypePromptKeyboard:
						substrType = "PromptAtPrint";
						break;
					case BoundSourceType.kSVTypeSerialAlpha:
						substrType = "SerializedAlpha";
						break;
					case BoundSourceType.kSVTypeSerialNumeric:
						substrType = "SerializedNumber";
						break;
					case BoundSourceType.kSVTypeSerialUserDefList:
						substrType = "UserDefinedList";
						break;
					case BoundSourceType.kSVTypeStatic:
						substrType = "Static";
						break;
					case BoundSourceType.kSVTypeLabelNumberN:
						substrType = "LabelNumber";
						break;
					default:
						substrType = "None";
						break;
				}
			}
			catch (Exception ex)
			{
				LogException(ex);
			}
			
			return substrType;
		}

		/// <summary>
		/// Database-column pieces are named after their column, e.g. "Column: Price"; every other
		/// type keeps the type name passed in.
		/// </summary>
		public static string TranslateSubStringName(int nSVType, string sDefaultName, string sDbColName)
		{
			if (nSVType == (int)BoundSourceType.kSVTypeEDF)
			{
				return "Column: " + sDbColName;
			}
			else
			{
				return sDefaultName;
			}
		}

		/// <summary>
		/// Logs all properties of a label object to the console and the conversion log.
		/// </summary>
		/// <param name="sObjDesc">description of the object type</param>
		/// <param name="atomBucketRow">the label object row</param>
		public static void LogAtomBucketProperties(string sObjDesc, LabelV6.AtomBucketRow atomBucketRow)
		{
			// The log text is collected by concatenation with no separators between properties,
			// while the console gets one property per line.
			string logdata = "";

			Console.WriteLine();
			Console.WriteLine(string.Format("---------- {0} Properties ----------", sObjDesc));
			logdata += string.Format("---------- {0} Properties ----------", sObjDesc);
			// Reads every public property by reflection; a getter that throws is shown as "Cannot
			// display" so one bad field does not stop the dump.
			foreach (System.Reflection.PropertyInfo p in atomBucketRow.GetType().GetProperties())
			{
				Console.Write(string.Format("{0} = ", p.Name));
				logdata += string.Format("{0} = ", p.Name);
				try
				{
					Console.WriteLine(string.Format("{0}", p.GetGetMethod().Invoke(atomBucketRow, null)));
					logdata += string.Format("{0}", p.GetGetMethod().Invoke(atomBucketRow, null));
				}
				catch (Exception)
				{
					Console.WriteLine("Cannot display");
					logdata += "Cannot display";
				}
			}
			Console.WriteLine("--------------------------- END --------------------------");
			logdata += "--------------------------- END --------------------------";
			Console.WriteLine();

			// Sent at Verbose level, unlike LogException, which uses Error.
			AddWaspConversionError(WaspConversionError.WaspConversionErrorLevel.Verbose, logdata, string.Empty);
		}

		/// <summary>
		/// Only writes a header naming the object kind; the element content itself is not printed.
		/// </summary>
		public static void LogXElement(string sObjDesc, XElement elem)
		{
			Console.WriteLine();
			Console.WriteLine(string.Format("---------- {0} Converted ----------", sObjDesc));
			Console.WriteLine();
		}

		public static void LogException(Exception ex)
		{
			Console.WriteLine();
			Console.WriteLine("Exception occurred " + ex.Message);
			Console.WriteLine();

			// Only the message goes into the conversion log; the stack trace is not kept.
			AddWaspConversionError(WaspConversionError.WaspConversionErrorLevel.Error, ex.Message, string.Empty);
		}

		/// <summary>
		/// Builds the string builder from the sub-item rows first and passes it, or null, to
		/// GetStaticTextXElement, which chooses its data source and mapped type by that null check.
		/// </summary>
		public static XElement GetStaticTextXElementGroup(bool hasSTprefixOrPostfix,
														  List<LabelV6.AtomBucketRow> itemList,
														  LabelV6.AtomBucketRow item,
														  ref int zIndex,
														  string firstRowIsColHeader,
														  List<LabelV6.FieldsRow> fieldRowsCol,
						                                  List<string> listItemNames)
		{
			XElement xeleStringBuilder = GetStringBuilderElement(item, itemList, firstRowIsColHeader, fieldRowsCol, listItemNames);
			return GetStaticTextXElement(hasSTprefixOrPostfix, item, xeleStringBuilder, ref zIndex, firstRowIsColHeader, fieldRowsCol, listItemNames);
		}

		public static XElement GetStaticTextXElement(bool hasSTprefixOrPostfix,
													 LabelV6.AtomBucketRow item,
													 XElement eleStringBuilder,
													 ref int zIndex,
													 string firstRowIsColHeader,
													 List<LabelV6.FieldsRow> fieldRowsCol,
						                             List<string> listItemNames)
		{
			// Called before the row's coordinates are read for the element below.
			int angle = TranslateRotationAndFixCoordinates(item);
			string schemaColumnName = TranslateTextMappedItem(item.sDBColName, firstRowIsColHeader, fieldRowsCol);
			// With a string builder, it becomes the data source and the mapped type is
			// "StringBuilder". Otherwise the row's own data source is used, and the mapped type
			// also depends on the prefix/postfix flag and on whether that source is null.
			XElement dynDataSource = eleStringBuilder == null ? TranslateDynamicDatasource(item, schemaColumnName, listItemNames) : eleStringBuilder;
			string mappedType = eleStringBuilder == null ? TranslateMappedType(item.nSVType, hasSTprefixOrPostfix, dynDataSource == null) : "StringBuilder";
			// A zero text auto-size value in the row is passed on as true.
			string autoSize = TranslateAllowResize(item.nTxtAutoSize == 0 ? true : false);
			double fontSize = TranslateFontSize(item.nFontSize);
			XElement eleFormatting;
			// Whole-element formatting is omitted when a string builder exists, since each
			// sub-item carries its own, or when the row has no format string.
			if(eleStringBuilder != null || item.IssSFormatNull())
				eleFormatting = null;
			else
				eleFormatting = TranslateDataFormatting("FormattingValueM", item.sSFormat);

			// Unlike lines, position and size here come straight from the row's box fields, each
			// multiplied by 96. The zIndex counter advances by one.
			XElement newElem =
				new XElement("DesignerItem",
					new XElement("ObjectName", item.sName),
					new XElement("Left", (item.fLeft * 96f)),
					new XElement("Top", (item.fTop * 96f)),
					new XElement("Width", (item.fWidth * 96f)),
					new XElement("Height", (item.fHeight * 96f)),
					new XElement("ID", Guid.NewGuid().ToString()),
					new XElement("zIndex", zIndex++),
					new XElement("IsGroup", false),
					new XElement("ParentID", "00000000-0000-0000-0000-000000000000"),
					new XElement("Degrees", angle),
					new XElement("Autosize", autoSize),
					new XElement("Content", CsContextStaticText),
					new XElement("DisplayOnPrint", "true"),
					new XElement("MappedType", mappedType),
					new XElement("ResizeMode", "Center"),
					new XElement("StaticText",
						new XElement("GraphicText", getGraphicText(item.sSValue, item.nSVType, item.nDTVal, item.nDT4Mat_D, item.nDT4Mat_T, item.nDTOffsetYrs, item.nDTOffsetMns, item.nDTOffsetDays, item.sSPlaceHld)),
						new XElement("MappedColumn", schemaColumnName),
						new XElement("GraphicJustification", TranslateTextJustification(item.nTxtJustify)),
						new XElement("GraphicFontFamily", TranslateFontFamily(item.sFontName)),
						new XElement("GraphicFontSize", fontSize),
						new XElement("GraphicFontWeight", TranslateTextWeight(item.bFontBold, item.sFontName)),
						new XElement("GraphicFontStyle", TranslateTextStyle(item.bFontItalic, item.sFontName)),
						new XElement("GraphicFontStrikeout", item.bFontStrike.ToString()),
						new XElement("GraphicFontStretch", TranslateFontStretch(item.sFontName)),
						new XElement("GraphicFontUnderline", item.bFontUnder.ToString()),
						new XElement("GraphicFontBaseline", "False"),
						new XElement("GraphicFontColor", "#" + GetVb6Color(item.lForeColor).Name.ToUpper()),
						new XElement("DynamicDataSource", dynDataSource),
						eleFormatting
					)
				);
			LogXElement("STATIC TEXT", newElem);
			return newElem;
		}
		/// <summary>
		/// Replaces control characters 1–9, 11, 12, 14–31 and 127 with printable symbols so they
		/// can be shown and stored as text; 10 and 13 (line feed and carriage return) are left
		/// unchanged.
		/// </summary>
		public static string encodeSpecialCharacters(string _display_code)
		{
			try
			{
				_display_code = _display_code.Replace((char)(1), '☺');
				_display_code = _display_code.Replace((char)(2), '☻');
				_display_code = _display_code.Replace((char)(3), '♥');
				_display_code = _display_code.Replace((char)(4), '♦');
				_display_code = _display_code.Replace((char)(5), '♣');
				_display_code = _display_code.Replace((char)(6), '♠');
				_display_code = _display_code.Replace((char)(7), '•');
				_display_code = _display_code.Replace((char)(8), '◘');
				_display_code = _display_code.Replace((char)(9), '○');
				_display_code = _display_code.Replace((char)(11), '♂');
				_display_code = _display_code.Replace((char)(12), '♀');
				_display_code = _display_code.Replace((char)(14), '♫');
				_display_code = _display_code.Replace((char)(15), '☼');
				_display_code = _display_code.Replace((char)(16), '►');
				_display_code = _display_code.Replace((char)(17), '◄');
				_display_code = _display_code.Replace((char)(18), '↕');
				_display_code = _display_code.Replace((char)(19), '‼');
				_display_code = _display_code.Replace((char)(20), '¶');
				_display_code = _display_code.Replace((char)(21), '§');
				_display_code = _display_code.Replace((char)(22), '▬');
				_display_code = _display_code.Replace((char)(23), '↨');
				_display_code = _display_code.Replace((char)(24), '↑');
				_display_code = _display_code.Replace((char)(25), '↓');
				_display_code = _display_code.Replace((char)(26), '→');
				_display_code = _display_code.Replace((char)(27), '←');
				_display_code = _display_code.Replace((char)(28), '∟');
				_display_code = _display_code.Replace((char)(29), '↔');
				_display_code = _display_code.Replace((char)(30), '▲');
				_display_code = _display_code.Replace((char)(31), '▼');
				_display_code = _display_code.Replace((char)(127), '⌂');
			}
			catch (Exception ex)
			{
				// On failure, the string returned is whatever had been replaced up to that point.
				LogException(ex);
			}

			return _display_code;
		}
    }
}
