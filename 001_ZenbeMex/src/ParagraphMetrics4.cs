/// <summary>
/// Reads seven paragraph measurements from a LayoutGraph once, in the constructor, and returns them
/// through plain getters. spaceAfter, lineSpacing and hangingIndent are read through
/// SizeHelpers.GetPositiveValue. The other four are read through GetFiniteValue. All fields are
/// readonly, so the values never change after construction and the graph is not read again.
/// </summary>
internal sealed class ParagraphMetrics4
{
	private readonly float leftIndent;

	private readonly float firstLineIndent;

	private readonly float spaceBefore;

	private readonly float spaceAfter;

	private readonly float rightIndent;

	private readonly float lineSpacing;

	private readonly float hangingIndent;

	public ParagraphMetrics4(LayoutGraph graph)
	{
		leftIndent = SizeHelpers.GetFiniteValue(graph.GetNode(OpCode3.dhnz));
		firstLineIndent = SizeHelpers.GetFiniteValue(graph.GetNode(OpCode3.dhxb));
		spaceBefore = SizeHelpers.GetFiniteValue(graph.GetNode(OpCode3.dior));
		spaceAfter = SizeHelpers.GetPositiveValue(graph.GetNode(OpCode3.dioa));
		rightIndent = SizeHelpers.GetFiniteValue(graph.GetNode(OpCode3.diov));
		lineSpacing = SizeHelpers.GetPositiveValue(graph.GetNode(OpCode3.dksm));
		hangingIndent = SizeHelpers.GetPositiveValue(graph.GetNode(OpCode3.dion));
	}

	public float GetLeftIndent()
	{
		return leftIndent;
	}

	public float GetFirstLineIndent()
	{
		return firstLineIndent;
	}

	public float GetSpaceBefore()
	{
		return spaceBefore;
	}

	public float GetSpaceAfter()
	{
		return spaceAfter;
	}

	public float GetRightIndent()
	{
		return rightIndent;
	}

	public float GetLineSpacing()
	{
		return lineSpacing;
	}

	public float GetHangingIndent()
	{
		return hangingIndent;
	}
}
