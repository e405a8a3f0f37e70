using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Math;

/// <summary>
/// Helper class to process EQ fields and replace them with OfficeMath.
/// </summary>
internal sealed partial class MathFieldConverter
{
	/// <summary>
	/// Nodes inserted by Replace are kept here so that RemoveCollectedNodes can take them out again
	/// after saving.
	/// </summary>
	private readonly SaveContext2 mSaveContext;
	[ZenbeMex.XAttr.ExternalReference]
	private readonly VisitorContext mVisitor;
	private readonly List<Node> mReplaced = new List<Node>();

	internal MathFieldConverter(VisitorContext visitor, SaveContext2 saveContext)
	{
		mSaveContext = saveContext;
		mVisitor = visitor;
	}

	/// <summary>
	/// Group 1 is read as the alignment, group 3 as the spacing and group 5 (the number after \vs)
	/// as the font size; ParseField reads groups 6 and 7 as the top and bottom text.
	/// </summary>
	private static readonly Regex mTemplateRegex = new Regex(
		@"EQ\s+\\a(?:\((.*?)\))*" +
		@"\s+\\f(?:\((.*?)\))*" +
		@"\s+\\fo(?:" +
		@"(?: (\d+))|" +
		@"(?:\\(ai|ac|ar) \\vs(\d+)\\hs(\d+)" +
		@"(.*?)" +
		@"(.*?)" +
		@")" +
		@")", RegexOptions.Compiled);
	/// <summary>
	/// Matches any single one of the characters "/?(),;:&lt;&gt;|".
	/// </summary>
	private static readonly Regex mCharsTemplateRegex = new Regex(@"[\/\?\(\)\,\;\:\<\>\|]");

	/// <summary>
	/// Inserts the OfficeMath equivalent of the EQ field held by the run after the run, depending on the save format.
	/// </summary>
	internal void ConvertRun(Run run)
	{
		// Doc, Dot and Rtf always get one node per piece from ToMathNodes. The OOXML, WordML, HTML
		// and text formats get nothing inserted. Any other format gets a single stacked OfficeMath
		// unless the bottom text matches mCharsTemplateRegex.
		switch (mSaveContext.GetSaveFormat())
		{
			case SaveFormat.Doc:
			case SaveFormat.Dot:
			case SaveFormat.Rtf:
				Replace(ToMathNodes(run), run);
				break;
			case SaveFormat.Docx:
			case SaveFormat.Docm:
			case SaveFormat.Dotx:
			case SaveFormat.Dotm:
			case SaveFormat.FlatOpc:
			case SaveFormat.FlatOpcMacroEnabled:
			case SaveFormat.FlatOpcTemplate:
			case SaveFormat.FlatOpcTemplateMacroEnabled:
			case SaveFormat.WordML:
			case SaveFormat.Html:
			case SaveFormat.Mhtml:
			case SaveFormat.Text:
				break;
			default:
				RunInfo runInfo = (RunInfo)run.GetRunPr()[885];
				Node[] nodes = mCharsTemplateRegex.IsMatch(runInfo.GetBottomArgument().GetText()) ? ToMathNodes(run) : new Node[] { ToMath(run) };
				Replace(nodes, run);
				break;
		}
	}

	/// <summary>
	/// Removes the nodes inserted during conversion.
	/// </summary>
	internal void RemoveCollectedNodes()
	{
		foreach (Node node in mReplaced)
		{
			node.Remove();
		}
	}

	private static RunInfo ParseField(FieldBoundary boundary)
	{
		return ParseField(boundary.GetField());
	}

	internal static RunInfo ParseField(Field field)
	{
		string webCode = field.GetFieldCode();
		MatchCollection matches = mTemplateRegex.Matches(webCode);

		// Zero matches or several matches both mean the field is not handled, and the caller gets
		// null.
		if (matches.Count != 1)
		{
			return null;
		}

		GroupCollection groups = matches[0].Groups;

		// OfficeMath doesn't support nested fields.
		if (mCharsTemplateRegex.IsMatch(groups[7].Value))
			return null;

		RunInfo runInfo = new RunInfo();
		if (groups[1].Success)
		{
			runInfo.Alignment = (LineStyle2)FormatHelper.ParseIntInvariant(groups[1].Value);
		}

		if (groups[3].Success)
		{
			runInfo.Spacing = FormatHelper.ParseIntInvariant(groups[3].Value);
		}

		// The \vs number is doubled, so "\vs12" gives a FontSize of 24.
		runInfo.FontSize = FormatHelper.ParseIntInvariant(groups[5].Value) * 2;
		runInfo.RunFontSize = (int)RunFormatChecker.GetAttribute((IItemStore)field.Start, 190);
		runInfo.RunColor = (ColorValue3)RunFormatChecker.GetAttribute((IItemStore)field.Start, 390);
		NodeRange codeRange = field.GetCodeRange();
		// The group index is passed along so that the argument text can be mapped back to its
		// place inside the field code range.
		ToMath(groups[6].Value, groups[6].Index, codeRange, runInfo.GetTopArgument());
		ToMath(groups[7].Value, groups[7].Index, codeRange, runInfo.GetBottomArgument());
		return runInfo;
	}

	/// <summary>
	/// Creates an OfficeMath node with two stacked arguments from the EQ field data of the run.
	/// </summary>
	private static OfficeMath ToMath(Run run)
	{
		RunInfo runInfo = (RunInfo)run.GetRunPr()[885];
		var doc = run.Document;
		OfficeMath officeMathMain = new OfficeMath(doc, new MathTextNode(), run.GetRunPr());
		OfficeMath fractionMath = new OfficeMath(doc, new OMathObject(), run.GetRunPr());
		MatrixRowNode officeMathFraction = new MatrixRowNode();
		officeMathFraction.Justification(TextAlignment.Bottom);
		officeMathFraction.Alignment(GroupSize.Exactly);
		officeMathFraction.Indent(0);
		SetHorizontalAlignment(officeMathFraction, runInfo.Alignment);

		OfficeMath officeMathFraction2 = new OfficeMath(doc, officeMathFraction, run.GetRunPr());
		OfficeMath officeMathArgument1 = new OfficeMath(doc, new MatrixContent(), run.GetRunPr());
		OfficeMath officeMathArgument2 = new OfficeMath(doc, new MatrixContent(), run.GetRunPr());
		officeMathFraction2.AppendChild(officeMathArgument1);
		officeMathFraction2.AppendChild(officeMathArgument2);
		fractionMath.AppendChild(officeMathFraction2);
		officeMathMain.AppendChild(fractionMath);

		officeMathMain.SetDisplay(true);

		SetText2(doc, runInfo, officeMathArgument1, true);
		SetText2(doc, runInfo, officeMathArgument2, false);

		return officeMathMain;
	}

	private static void SetHorizontalAlignment(MatrixRowNode row, LineStyle2 eqFieldHorizontalAlignment)
	{
		AlignmentHolder alignmentHolder = new AlignmentHolder();
		alignmentHolder.SetAlignment(ConvertToHorizontalAlignment(eqFieldHorizontalAlignment));
		row.RowProperties().AppendElement(alignmentHolder);
	}

	/// <summary>
	/// LeftAligned maps to Left and both right-aligned values map to Right. Every other value,
	/// including unknown ones, falls back to Center.
	/// </summary>
	private static HorizontalAlignment ConvertToHorizontalAlignment(LineStyle2 eqFieldHorizontalAlignment)
	{
		switch (eqFieldHorizontalAlignment)
		{
			case LineStyle2.LeftAligned:
				return HorizontalAlignment.Left;
			case LineStyle2.RightAligned:
			case LineStyle2.RightAligned2:
				return HorizontalAlignment.Right;
			default:
				return HorizontalAlignment.Center;
		}
	}

	/// <summary>
	/// When the two arguments differ in length, the whole string goes into one argument, shifted by
	/// CalcOffset. When they are equal, each character gets its own argument. For the top argument,
	/// an alignment element is added again to the parent row for every character after the first.
	/// </summary>
	private static void SetText(DocumentBase doc, RunInfo runInfo, OfficeMath argument, bool top, string str, PropertyBag4 font)
	{
		int charsLength = runInfo.GetBottomArgument().GetText().Length;
		int strLength = runInfo.GetTopArgument().GetText().Length;

		if (strLength != charsLength)
		{
			font.SetPosition(CalcOffset(runInfo, top));
			SetText(str, doc, font, argument);
			return;
		}

		for (int i = 0; i < str.Length; i++)
		{
			if (i > 0 && top)
			{
				SetHorizontalAlignment((MatrixRowNode)((OfficeMath)argument.ParentNode).GetMathObject(), runInfo.Alignment);
			}

			SetText(str.Substring(i, 1), doc, font, argument);
		}
	}

	/// <summary>
	/// The width difference is split across the characters of the argument being placed. Example: 3
	/// bottom characters at RunFontSize 20 give 60, and 2 top characters at Spacing 10 give 20, so
	/// the difference is 40. The top argument gets 40 / 2 * 4 = 80, or * 5 = 100 for
	/// CenterAlignedTwoOffsets, while the bottom argument gets 0.
	/// </summary>
	private static int CalcOffset(RunInfo runInfo, bool top)
	{
		double charactersWidth = runInfo.GetBottomArgument().GetText().Length * runInfo.RunFontSize;
		double vectorWidth = runInfo.GetTopArgument().GetText().Length * runInfo.Spacing;
		double offsetWidth = charactersWidth - vectorWidth;
		bool allowToOffsets = runInfo.Alignment == LineStyle2.CenterAlignedTwoOffsets ? true :false;
		int divider = top ? runInfo.GetTopArgument().GetText().Length : runInfo.GetBottomArgument().GetText().Length;
		// The division is integer division. An empty argument used as the divider throws
		// DivideByZeroException.
		int result = (int)Math.Abs(offsetWidth) / divider * (allowToOffsets ? 5 : 4);

		return (offsetWidth > 0 && top) || (offsetWidth < 0 && top == false) ? result : 0;
	}

	/// <summary>
	/// Appends the text as a run inside a new argument of the specified math node.
	/// </summary>
	private static void SetText(string str, DocumentBase doc, PropertyBag4 font, OfficeMath argument)
	{
		Run run = new Run(doc, str, font);
		OfficeMath argumentType = new OfficeMath(doc, new MathObjectFilter(MathObjectType.Argument));
		argument.AppendChild(argumentType);
		argumentType.AppendChild(run);
	}

	/// <summary>
	/// Returns the first run that has its length greater than or equal to the specified position counting from
	/// the beginning of <paramref name="paraRuns"/>.
	/// </summary>
	/// <param name="paraRuns">Paragraph runs in which search is performed.</param>
	/// <param name="pos">The search position.</param>
	private static Run GetStartingRun(NodeRange paraRuns, int pos)
	{
		// A position is covered only while it is below the end of a run. Nodes that are not runs
		// still add their text length. If no run covers the position, the node at the end cursor
		// is returned, or null if that node is not a Run.
		int s = 0;
		foreach (Node node in paraRuns)
		{
			if ((s + node.GetTextLength()) > pos && node.NodeType == NodeType.Run)
				return (Run)node;

			s += node.GetTextLength();
		}

		return paraRuns.EndCursor().GetNode() as Run;
	}

	/// <summary>
	/// Gets the index of the specified run within paragraph runs.
	/// </summary>
	/// <param name="paraRuns">Paragraph runs in which search is performed.</param>
	/// <param name="run">The target of the search.</param>
	private static int GetRunIndex(NodeRange paraRuns, Run run)
	{
		// The result is a character offset, not a node ordinal. A run that is not found also gives
		// 0, which looks the same as the first run.
		int index = 0;

		foreach (Node paraRun in paraRuns)
		{
			if (paraRun == run)
				return index;
			index += paraRun.GetTextLength();
		}

		return 0;
	}

	/// <summary>
	/// Each node is inserted after the one placed before it, so the new nodes follow the original
	/// node in array order.
	/// </summary>
	private void Replace(Node[] nodes, Node node)
	{
		foreach (Node nextNode in nodes)
		{
			Replace(nextNode, node);
			node = (Node)nextNode;
		}
	}
	/// <summary>
	/// The node is recorded for later removal, then visited so that the visitor also handles the
	/// inserted content.
	/// </summary>
	private void Replace(Node node, Node nodeForReplaced)
	{
		nodeForReplaced.InsertAfterSelf(node);
		mReplaced.Add(node);
		node.Accept(mVisitor);
	}
}
