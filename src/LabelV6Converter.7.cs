/*
 * Holds the numeric codes the label converter reads from stored layouts, an error record, and a
 * small parser that turns a textual filter into a tree of BooleanTreeNode objects and writes it as
 * FilterDescriptor XML. BooleanTreeNodeBuilder works in stages: Parse_1 replaces each {...}
 * condition with a numbered placeholder and a leaf node, then Reduce_2 repeatedly merges one AND
 * or OR pair of placeholders into a new node, while Reduce_1 strips parentheses left around a
 * single placeholder. The node added last is the root. FilterTreeNode and FilterTreeNodeCollection
 * wrap such roots with a name and serialize them recursively. Leaf parsing reads field types from
 * LabelV6Converter.rowsFromFieldsTable, which has to be filled before any expression is parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Xml.Linq;
using System.Data;


namespace LabelV6Converter {
	#region ENUMs





	public partial class LabelV6Converter {

		/// <summary>
		/// The Start and Last aliases bound the valid range, so code can loop from KRotateStart to
		/// KRotateLast over the four values 0 to 3.
		/// </summary>
		public enum RotationAngles {
			KRotateStart = 0,
			KRotate0 = KRotateStart,
			KRotate90 = 1,
			KRotate180,
			KRotate270,
			KRotateLast = KRotate270

		}

		/// <summary>
		/// KCapAlignOff is 0; the six placements run from 1 (below left) to 6 (above right).
		/// </summary>
		public enum CapAlignment {

			KCapAlignStart = 0,
			KCapAlignOff = KCapAlignStart,
			KCapAlignBelowLeft = 1,
			KCapAlignBelowCenter,
			KCapAlignBelowRight,
			KCapAlignAboveLeft,
			KCapAlignAboveCenter,
			KCapAlignAboveRight,
			KCapAlignLast = KCapAlignAboveRight
		}

		public enum StartStopCharacters {
			KCodabarSsStart = 0,
			KCodabarSsCalcAuto = KCodabarSsStart,
			KCodabarSsA = 1,
			KCodabarSsB,
			KCodabarSsC,
			KCodabarSsD,
			KCodabarSsNone,
			KCodabarSsLast = KCodabarSsD
		}

		public enum dateTime_Includes {
			kDTVal_Start = 0,
			kDTVal_Date = kDTVal_Start,
			kDTVal_Time = 1,
			kDTVal_DateTime,
			kDTVal_TimeDate,
			kDTVal_Last = kDTVal_TimeDate

		}

		public enum dateTime_Length {
			kDT4Mat_Start = 0,
			kDT4Mat_Long = kDT4Mat_Start,
			kDT4Mat_Medium = 1,
			kDT4Mat_Short,
			kDT4Mat_Last = kDT4Mat_Short
		}




		/// <summary>
		/// All five Maxicode variants share the value 13, so once stored as a number they cannot be
		/// told apart.
		/// </summary>
		public enum Symbologies {
			KBcSymInvalid = -1,
			KBcSym39 = 0,
			KBcSymI2Of5 = 1,
			KBcSymCodabar = 2,
			KBcSymMsi = 3,
			KBcSym93 = 4,
			KBcSymPostNet = 5,
			KBcSym128 = 6,
			KBcSymUpca = 7,
			KBcSymUpce = 8,
			KBcSymEan8 = 9,
			KBcSymEan13 = 10,
			KBcSymStd39 = 11,
			KBcSymPdf417 = 12,
			KBcSymMaxicode = 13,
			KBcSymMaxiA = KBcSymMaxicode,
			KBcSymMaxiB = KBcSymMaxicode,
			KBcSymMaxiC = KBcSymMaxicode,
			KBcSymMaxiDHL = KBcSymMaxicode,
			KBcSymMaxiSpecial = KBcSymMaxicode,
			KBcSymDataMatrix = 14,
			KBcSymRss14 = 15,
			KBcSymRss14T = 16,
			KBcSymRss14L = 17,
			KBcSymRss14E = 18,
			KBcSymMicroPdf417 = 19,
			KBcSymRss14S = 20,
			KBcSymRss14So = 21,
			KBcSym128A = 22,
			KBcSym128B = 23,
			KBcSym128C = 24,
			KBcSymUccean128 = 25,
			KBcSymItf14 = 26,
			KbcSymIsbn = 27,
			KBcSymVeriCode = 28,
			KBcSymLast = KbcSymIsbn
		}

		/// <summary>
		/// Values are assigned out of order: edsBTRIEVE is 1 and the implicit ones count up to
		/// edsPARADOX3X at 11, ACCESS_or_QB is 0, CSV_or_TXT is 12, edsODBC is 13, and from EDdsCT
		/// at 14 the rest count on to edsQUICKBOOKS2002 at 19.
		/// </summary>
		public enum DataSourceType
		{

			edsNONE = -1,
			edsBTRIEVE = 1,
			edsDBASEIV,
			edsDBASEIII,
			edsEXCEL5,
			edsEXCEL4,
			edsEXCEL3,
			edsFOXPRO26,
			edsFOXPRO25,
			edsFOXPRO20,
			edsPARADOX4X,
			edsPARADOX3X,
			ACCESS_or_QB = 0,
			edsODBC = 13,
			CSV_or_TXT = 12,
			EDdsCT = 14,
			edsDBASE5,
			edsPARADOX5X,
			edsEXCEL97,
			edsEXCEL2K,
			edsQUICKBOOKS2002
		}

		public enum BoundSourceType {

			kSVTypeStatic = 0,
			kSVTypeSerialNumeric = 1,
			kSVTypePromptKeyboard = 2,
			kSVTypeDateTime = 3,
			kSVTypeEDF = 4,
			kSVTypeBindToObject = 5,
			kSVTypeSerialAlpha = 6,
			kSVTypeSerialUserDefList = 7,
			kSVTypePromptUserDefList = 8,
			kSVTypeLabelNumberN = 9
		}

		/// <summary>
		/// Implicit numbering gives Millimeter 6 and Centimeter 7.
		/// </summary>
		public enum UnitTypes {
			Inch = 5,
			Millimeter,
			Centimeter
		}

		public enum StaticTextJustification {
			Left = 0,
			Center = 1,
			Right = 2
		}

		public enum BearerBarStyle {
			None = 0,
			TopAndBottom = 1,
			TopBottonAndSides = 2
		}

		/// <summary>
		/// The Start alias names a member declared after it, which C# allows, so Start is 0 and
		/// Last is 15.
		/// </summary>
		public enum DrawModes {

			KvbDrawModeStart = KvbDmBlack,
			KvbDmBlack = 0,
			KvbDmNotMerge = 1,
			KvbDmMaskNotPen = 2,
			KvbDmNotCopyPen = 3,
			KvbDmMaskPenNot = 4,
			KvbDmInvert = 5,
			KvbDmXorPen = 6,
			KvbDmNotMaskPen = 7,
			KvbDmMaskPen = 8,
			KvbDmNotXorPen = 9,
			KvbDmNop = 10,
			KvbDmMergeNotPen = 11,
			KvbDmCopyPen = 12,
			KvbDmMergePenNot = 13,
			KvbDmMergePen = 14,
			KvbDmWhiteness = 15,
			KvbDrawModeLast = KvbDmWhiteness
		}

		public enum DrawingStyles {
			KvbDrawStyleStart = KvbDsSolid,
			KvbDsSolid = 0,
			KvbDsDash = 1,
			KvbDsDot = 2,
			KvbDsDashDot = 3,
			KvbDsDashDotDot = 4,
			KvbDsTransparent = 5,
			KvbDsInsideSolid = 6,
			KvbDrawStyleLast = KvbDsInsideSolid


		}

		public enum FillingStyles {
			KvbFsSolid = 0,
			KvbFsTrans = 1,
			KvbFsHorLine = 2,
			KvbFsVertLine = 3,
			KvbFsUpDiag = 4,
			KvbFsDownDiag = 5,
			KvbFsCross = 6,
			KvbFsDiagCross = 7,
			KvbFillStyleLast = KvbFsDiagCross
		}

		public enum foundLayout {
			unknown = 0,
			notInMDB = 1,
			notAnywhere = 2,
			found = 3
		}

		/// <summary>
		/// Codes 1 to 21 for the data type stored with a field definition.
		/// </summary>
		public enum fields_dataType {
			_bool		= 1,
			_byte		= 2,
			_int		= 3,
			_long		= 4,
			_currency	= 5,
			_single		= 6,
			_double		= 7,
			_date		= 8,
			_binary		= 9,
			_text		= 10,
			_longBin	= 11,
			_memo		= 12,
			_guid		= 13,
			_bigInt		= 14,
			_varBinary	= 15,
			_char		= 16,
			_numeric	= 17,
			_decimal	= 18,
			_float		= 19,
			_time		= 20,
			_timeStamp	= 21
		}


		public enum ODBCbrackets
		{
			None = 0,
			SquareBrackets = 1,
			WhereTableName = 2
		}
		/// <summary>
		/// Line is 1 and the following shapes count up to kAtomPicture at 7; kProton stands apart
		/// at 1011.
		/// </summary>
		public enum ShapeTypes
		{
			kAtom_START = 0,
			kAtomLine = 1,
			kAtomRectangle,
			kAtomCircle,
			kAtomEllipse,
			kAtomText,
			kAtomBarCode,
			kAtomPicture,
			kProton = 1011
		}


		#endregion
	}
	#region XML Tree Nodes

	public class WaspConversionError
	{

        #region Enums
		public enum WaspConversionErrorLevel
		{
			Error, Information, Verbose
		}
        #endregion
		public WaspConversionErrorLevel ErrorLevel;
		public string ErrorMessage;
		public string ShortDescription;

		/// <summary>
		/// A default error is Verbose with empty texts.
		/// </summary>
		public WaspConversionError()
		{
			ErrorMessage = string.Empty;
			ShortDescription =string.Empty;
			ErrorLevel = WaspConversionErrorLevel.Verbose;
		}

		public WaspConversionError(WaspConversionErrorLevel errLevel, string sErrorMessage, string sShortDescription)
		{
			ErrorLevel = errLevel;
			ErrorMessage = sErrorMessage;
			ShortDescription = sShortDescription;
		}
	}





	/// <summary>
	/// Builds one filter tree per expression; each instance keeps parse state, so use a new builder
	/// for each expression.
	/// </summary>
	public class BooleanTreeNodeBuilder
	{

		private string m_exp=string.Empty;
		/// <summary>
		/// Symbolic form of the expression: placeholders such as {3} joined by * for AND and + for
		/// OR.
		/// </summary>
		private string m_symExp=string.Empty;
		/// <summary>
		/// Index n holds the node for placeholder {n}; entries are never removed, so placeholders
		/// keep pointing at the right node.
		/// </summary>
		private List<BooleanTreeNode> m_trees = new List<BooleanTreeNode>();

		public BooleanTreeNodeBuilder(string sExp)
		{
			m_exp = sExp;
		}

		public string GetExpression()
		{
			return m_exp;
		}

		/// <summary>
		/// Example: "{[A]=1}AND{[B]=2}" gives leaves 0 and 1 and "{0}*{1}"; Reduce_2 makes AND node
		/// 2 and the text "{2}"; the next pass finds no pair, the count stays 3 and node 2 is
		/// returned. An empty expression leaves the list empty and indexing it throws.
		/// </summary>
		public BooleanTreeNode ParseExpression()
		{
			Parse_1();
			Reduce_1();
			int nTreesPrev = m_trees.Count;
			int iterCutOff = Int32.MaxValue;
			int iForced=0;

			// Each pass merges at most one pair; the loop stops once a pass adds no node.
			do
			{
				nTreesPrev = m_trees.Count;
				Reduce_2();
				Reduce_1();
			} while ((m_trees.Count != nTreesPrev) && (iForced<iterCutOff));


			// A single condition with no operator returns its own leaf.
			return m_trees[m_trees.Count-1];
		}

		public void Reduce_1()
		{
			for (int i = 0; i < m_trees.Count; i++)
			{
				// Turns "({5})" into "{5}" so a parenthesised group that has collapsed to one
				// placeholder can be an operand of the next join.
				m_symExp = m_symExp.Replace("({"+i.ToString()+"})","{"+i.ToString()+"}");
			}
		}

		/// <summary>
		/// Trying "*" before "+" gives AND higher precedence than OR.
		/// </summary>
		public bool Reduce_2()
		{
			bool bFound=false;
			string sLhs="";
			string sRhs="";
			int iLhs=0;
			int iRhs=0;

			BooleanTreeNode.BooleanOperatorType bOpType = BooleanTreeNode.BooleanOperatorType.None;

			if (findJunction("*",ref sLhs,ref sRhs))
			{
				bOpType = BooleanTreeNode.BooleanOperatorType.And;
				bFound = Int32.TryParse(sLhs, out iLhs);
				bFound = bFound && Int32.TryParse(sRhs, out iRhs);
			}
			else if(findJunction("+",ref sLhs,ref sRhs))
			{
				bOpType = BooleanTreeNode.BooleanOperatorType.Or;
				bFound = Int32.TryParse(sLhs, out iLhs);
				bFound = bFound && Int32.TryParse(sRhs, out iRhs);
			}

			if (bFound)
			{
				// Both placeholders must parse as integers; otherwise nothing is merged and false
				// is returned.
				List<BooleanTreeNode> arrAndChildren = new List<BooleanTreeNode>();
				arrAndChildren.Add(m_trees[iLhs]);
				arrAndChildren.Add(m_trees[iRhs]);
				BooleanTreeNode btAnd = new BooleanTreeNode(bOpType,arrAndChildren);

				// Consumed entries become empty nodes instead of being removed, so the indices of
				// all other placeholders stay valid.
				List<BooleanTreeNode> tempNodes = new List<BooleanTreeNode>();
				for (int i = 0; i < m_trees.Count; i++)
				{
					if ((i == iLhs) || (i == iRhs))
					{
						tempNodes.Add(new BooleanTreeNode());
					}
					else
					{
						tempNodes.Add(m_trees[i]);
					}
				}
				tempNodes.Add(btAnd);
				m_trees = tempNodes;
			}
			return bFound;
		}

		public bool findJunction(string op, ref string lhs, ref string rhs)
		{
			char[] sA = m_symExp.ToCharArray();

			// Only one match is taken: the first, or for OR the first that no AND binds (below).
			// A match at index 0 is impossible because a "}" there would need a "{" before it.
			int c = m_symExp.IndexOf("}" + op + "{");
			// An OR pair whose outer token is also an AND operand waits for that AND, so
			// "{0}+{1}*({2}+{3})" joins 2 and 3 first and then 1 with them.
			while (c > 0 && op == "+")
			{
				// Position just before the "{" that opens the left operand, and just after the "}"
				// that closes the right one.
				int before = m_symExp.LastIndexOf('{', c) - 1;
				int after = m_symExp.IndexOf('}', c + 2) + 1;
				// The OR pair is taken only if neither neighbour is "*"; otherwise the search
				// moves to the next "}+{".
				if ((before < 0 || sA[before] != '*') && (after >= sA.Length || sA[after] != '*'))
				{
					break;
				}
				c = m_symExp.IndexOf("}" + op + "{", c + 1);
			}
			if (c > 0)
			{

				int l = c;
				int r = c;

				// Walks back from the "}" to the "{" that opens the left placeholder.
				for (int i = c; i >= 0; i--)
				{
					if (sA[i]=='{')
					{
						l = i ;
						break;
					}
				}

				// Keeps only the digits of the left placeholder, for example "12" from "{12}".
				lhs = m_symExp.Substring(l, c - l+1).Replace("{","").Replace("}","");

				for (int i = c+1; i < m_symExp.Length; i++)
				{
					if (sA[i] == '}')
					{
						r = i;
						break;
					}
				}

				// The right placeholder starts at c + 2, just past the "}" and the one-character
				// operator.
				rhs = m_symExp.Substring(c + 2, r - (c + 2) + 1).Replace("{", "").Replace("}", "");

				// The new placeholder number is the current tree count, which is exactly the index
				// Reduce_2 gives the node it appends next.
				m_symExp = m_symExp.Replace("{" + lhs + "}" + op + "{" + rhs + "}", "{"+m_trees.Count.ToString()+"}");

			}
			return c>0;
		}

		/// <summary>
		/// Operators are only recognised when written directly between braces, as "}AND{" or
		/// "}OR{", because findJunction searches for "}*{" and "}+{" with nothing in between.
		/// </summary>
		public void Parse_1()
		{
			char[] sA = m_exp.ToCharArray();

			string sSub = string.Empty;
			string newExp = string.Empty;

			for (int i = 0; i < sA.Length; i++)
			{
				newExp = newExp + sA[i];
			}
			m_exp = newExp;
			bool collecting = false;
			newExp = "";

			// Text inside braces is gathered and parsed as one leaf; text outside is copied, with
			// parentheses kept for Reduce_1.
			for(int i=0;i<sA.Length;i++)
			{
				if (sA[i]=='{')
				{
					sSub = ""+sA[i];
					collecting=true;
				}
				else if (sA[i]=='}')
				{
					sSub = sSub + sA[i];
					sSub = sSub.Replace("{","").Replace("}","");
					newExp = newExp + "{"+m_trees.Count.ToString()+"}";
					BooleanTreeNode tempNode = Parse_sub(sSub);
					m_trees.Add(tempNode);
					sSub = "";
					collecting = false;
				}
				else if (collecting)
				{
					sSub=sSub+sA[i];
				}
				else if (!collecting)
				{
					newExp = newExp + sA[i];
					// The replacement runs after every appended character, so "AND" becomes "*" as
					// soon as its last letter arrives.
					newExp = newExp.Replace("AND","*");
					newExp = newExp.Replace("OR","+");
				}


			}

			m_symExp = newExp;
		}

		/// <summary>
		/// Reads one condition such as "[Qty]&gt;=5" or "[Name] IsNull" into a leaf holding field,
		/// operator, value and field type.
		/// </summary>
		public BooleanTreeNode Parse_sub(string sub)
		{

            // The null keywords are swapped for single-character markers so the character loop
            // below can treat them like one-character operators.
            string sIsNull = string.Empty;
			sIsNull = sIsNull + (char)226;
			string sIsNotNull = string.Empty;
			sIsNotNull = sIsNotNull + (char)227;

			sub = sub.Replace("IsNotNull", sIsNotNull);
			sub = sub.Replace("IsNull", sIsNull);

			BooleanTreeNode temptempTree = new BooleanTreeNode();
			char[] sA = sub.ToCharArray();
			temptempTree.Field = string.Empty;
			temptempTree.Value = string.Empty;

			bool collectingVals=false;
			bool collectingField=false;
			bool bNull = false;
			bool inQuotes = false;
			for (int j = 0; j < sA.Length; j++)
			{
				// Square brackets delimit the field name; the brackets are stripped once the
				// closing one is seen.
				if (sA[j]=='[')
				{
					temptempTree.Field = temptempTree.Field + sA[j];
					collectingField = true;
				}
				else if (sA[j]==']')
				{
					temptempTree.Field = temptempTree.Field + sA[j];
					temptempTree.Field = temptempTree.Field.Replace("[", "").Replace("]", "");

					// OK -- so here we look for the correct data/field type for each of the filters.
                    

						string sTempField;
						int iTempType;
						// The first field row whose name matches supplies the type; with no match
						// actualFieldType stays null.
						foreach (LabelV6.FieldsRow temp in LabelV6Converter.rowsFromFieldsTable)
						{
							sTempField = temptempTree.Field;
							// A name ending in "_CUST" is compared without those five characters.
							if (temptempTree.Field.EndsWith("_CUST"))
							{
								sTempField = sTempField.Substring(0, sTempField.Length - 5);
							}
							if (temp.FieldName==sTempField)
							{
								iTempType = 0;
								// A DataType that is not an integer is translated as 0.
								Int32.TryParse(temp.DataType,out iTempType);
								temptempTree.actualFieldType = LabelV6Converter.TranslateFilterDataType(iTempType);
							break;
							}
						}


					collectingField = false;
				}
				else if (collectingField)
				{
					temptempTree.Field = temptempTree.Field + sA[j];
				}



				// Operators build up one character at a time: "<" then ">" gives IsNotEqualTo, and
				// "<" or ">" followed by "=" gives the or-equal forms.
				if (sA[j]=='<')
				{
					temptempTree.Operator = BooleanTreeNode.OperatorTypes.IsLessThan;
					collectingVals = true;
				}
				else if (sA[j]=='>')
				{
					if (temptempTree.Operator == BooleanTreeNode.OperatorTypes.IsLessThan)
					{
						temptempTree.Operator = BooleanTreeNode.OperatorTypes.IsNotEqualTo;
					}
					else
					{
						temptempTree.Operator = BooleanTreeNode.OperatorTypes.IsGreaterThan;
					}
					collectingVals = true;
				}
				else if (sA[j]=='=')
				{
					if (temptempTree.Operator == BooleanTreeNode.OperatorTypes.None)
					{
						temptempTree.Operator = BooleanTreeNode.OperatorTypes.IsEqualTo;
					}
					else if (temptempTree.Operator == BooleanTreeNode.OperatorTypes.IsLessThan)
					{
						temptempTree.Operator = BooleanTreeNode.OperatorTypes.IsLessThanOrEqualTo;
					}
					else if (temptempTree.Operator == BooleanTreeNode.OperatorTypes.IsGreaterThan)
					{
						temptempTree.Operator = BooleanTreeNode.OperatorTypes.IsGreaterThanOrEqualTo;
					}
					collectingVals = true;
				}
				else if (sA[j] == 226)
				{
					temptempTree.Operator = BooleanTreeNode.OperatorTypes.IsEqualTo;
					temptempTree.actualFieldType = "System.String";
					bNull = true;
					collectingVals = true;
				}
				else if (sA[j] == 227)
				{
					temptempTree.Operator = BooleanTreeNode.OperatorTypes.IsNotEqualTo;
					temptempTree.actualFieldType = "System.String";
					bNull = true;
					collectingVals = true;
				}
				else if (collectingVals && ((sA[j] == '\'') || (sA[j] == '\"')))
				{
					// Quotes are dropped, but the spaces between them belong to the value.
					inQuotes = !inQuotes;
				}
				else if (collectingVals && (inQuotes || !Char.IsWhiteSpace(sA[j])))
				{
				    // For a null test Value becomes "NULL" only if some non-space character
				    // follows the keyword; otherwise it stays empty.
				    if (bNull==false){
					temptempTree.Value = temptempTree.Value + sA[j];
				    } else {
					temptempTree.Value = "NULL";
				    }

				}
			}

			return temptempTree;
		}

	}
	/// <summary>
	/// Holds the named filters and writes them all under one "Filters" element.
	/// </summary>
	public class FilterTreeNodeCollection
	{
		public List<FilterTreeNode> Filters { get; set; }
			
		public FilterTreeNodeCollection()
		{
			Filters = new List<FilterTreeNode>();
		}

		public FilterTreeNodeCollection(List<FilterTreeNode> list)
		{
			Filters = list;
		}


		/// <summary>
		/// Null results are skipped, so the element may be empty.
		/// </summary>
		public XElement ToXElement()
		{
			XElement elem = new XElement("Filters"
				, (from f in Filters select f.ToXElement()).Where(i => i != null)
			);
			return elem;
		}
	}

	public class FilterTreeNode
	{
		public string FilterName { get; set; }
		public BooleanTreeNode FilterDescriptors { get; set; }
		public FilterTreeNode()
		{
			FilterName = String.Empty;
			FilterDescriptors = new BooleanTreeNode();
		}

		public FilterTreeNode(string sFilterName, BooleanTreeNode btFilterDescriptors)
		{
			FilterName = sFilterName;
			FilterDescriptors = btFilterDescriptors;
		}


		/// <summary>
		/// The nesting is Filter, then Key and Values, then FilterDescriptors holding the root
		/// descriptor of the tree.
		/// </summary>
		public XElement ToXElement()
		{
			XElement elem = new XElement("Filter"
				,new XElement("Key", FilterName)
				,new XElement("Values", new XElement("FilterDescriptors",FilterDescriptors.ToXElement()))
			);
			return elem;
		}
	}

	/// <summary>
	/// A leaf when LogicalOperator is None, otherwise an AND or OR node over Children.
	/// </summary>
	public class BooleanTreeNode
	{

		#region Enums
		public enum BooleanOperatorType
		{
			None,
			And,
			Or
		}
		public enum BooleanTreeNodeType
		{
			Leaf,
			Operator
		}
		public enum OperatorTypes
		{
			None,
			IsEqualTo,
			IsNotEqualTo,
			IsLessThan,
			IsLessThanOrEqualTo,
			IsGreaterThan,
			IsGreaterThanOrEqualTo
		}
		#endregion


		/// <summary>
		/// None and unknown values give an empty string.
		/// </summary>
		public string ToBooleanOperatorTypeString(BooleanOperatorType opType)
		{
			string ret = string.Empty;
			switch (opType)
			{
				case BooleanOperatorType.And:
					ret = "And";
					break;
				case BooleanOperatorType.Or:
					ret = "Or";
					break;
				case BooleanOperatorType.None:
				default:
					break;
			}
			return ret;
		}

		/// <summary>
		/// None gives an empty string, which becomes an empty Operator element.
		/// </summary>
		public string ToOperatorTypeString(OperatorTypes opType)
		{
			string ret = string.Empty;
			switch (opType)
			{
				case OperatorTypes.IsEqualTo:
					ret = "IsEqualTo";
					break;
				case OperatorTypes.IsNotEqualTo:
					ret = "IsNotEqualTo";
					break;
				case OperatorTypes.IsLessThan:
					ret = "IsLessThan";
					break;
				case OperatorTypes.IsLessThanOrEqualTo:
					ret = "IsLessThanOrEqualTo";
					break;
				case OperatorTypes.IsGreaterThan:
					ret = "IsGreaterThan";
					break;
				case OperatorTypes.IsGreaterThanOrEqualTo:
					ret = "IsGreaterThanOrEqualTo";
					break;
				case OperatorTypes.None:
				default:
					break;
			}
			return ret;
		}
		/// <summary>
		/// Decides the node kind: None means a leaf condition.
		/// </summary>
		public BooleanOperatorType LogicalOperator { get; set; }
		public string Field { get; set; }
		public string Value { get; set; }
		public OperatorTypes Operator { get; set; }
		/// <summary>
		/// Type name written as MemberType; left null by the constructors and set only while
		/// parsing a leaf.
		/// </summary>
		public string actualFieldType { get; set; }
		public List<BooleanTreeNode> Children { get; set; }
		public BooleanTreeNode()
		{
			LogicalOperator = BooleanOperatorType.None;
			Field = String.Empty;
			Value = String.Empty;
			Operator = OperatorTypes.None;
			Children = new List<BooleanTreeNode>();
		}

		public BooleanTreeNode(BooleanOperatorType bOpType, List<BooleanTreeNode> arrChildren)
		{
			LogicalOperator = bOpType;
			Field = String.Empty;
			Value = String.Empty;
			Operator = OperatorTypes.None;
			Children = arrChildren;
		}
		
		public BooleanTreeNode(BooleanOperatorType bOpType, string sField, string sVal, OperatorTypes opType)
		{
			LogicalOperator = bOpType;
			Field = sField;
			Value = sVal;
			Operator = opType;
			Children = new List<BooleanTreeNode>();
		}


		/// <summary>
		/// Recursive: a composite writes its children through this same method, so a tree's depth
		/// matches its XML nesting.
		/// </summary>
		public XElement ToXElement()
		{
			XElement elem = null;
			// Leaves produce a single-condition descriptor with case-insensitive matching and the
			// member type taken from the core library.
			if (LogicalOperator==BooleanOperatorType.None)
			{
				elem = new XElement("FilterDescriptor", new XAttribute("FilterType", "Telerik.Windows.Data.FilterDescriptor"), new XAttribute("FilterTypeAssembly", "Telerik.Windows.Data"));
				elem.Add(new XElement("IsCaseSensitive", "false"));
				elem.Add(new XElement("Member", Field));
				elem.Add(new XElement("MemberType", actualFieldType));
				elem.Add(new XElement("MemberTypeAssembly", "mscorlib"));
				elem.Add(new XElement("Operator", ToOperatorTypeString(Operator)));
				elem.Add(new XElement("Value", Value));
			}
			else
			{
				// Operator nodes produce a composite descriptor with the logical operator and the
				// child descriptors in list order.
				elem = new XElement("FilterDescriptor", new XAttribute("FilterType", "Telerik.Windows.Data.CompositeFilterDescriptor"), new XAttribute("FilterTypeAssembly", "Telerik.Windows.Data")
					, new XElement("LogicalOperator", ToBooleanOperatorTypeString(LogicalOperator))
					, new XElement("FilterDescriptors", (from f in Children select f.ToXElement()).Where(i => i != null))
				);
			}

			return elem;
		}

	}
	#endregion
}
