/*
 * Layout node for a comment box. Its inset, page and font measures are converted to units once,
 * when the type initializes. Font info, top offset and baseline come from the story of the
 * BoxMetrics found as span parent, so that parent must be a BoxMetrics or the casts throw.
 */
using ZenbeMex.XAttr;

internal sealed class CommentFieldInfo : LayoutNode
{
	public CommentFieldInfo() { }

	private static readonly int SmallInset = UnitConverter.ToUnits(1.5);
	internal static readonly int DefaultInset = UnitConverter.ToUnits(4d);
	internal static readonly int BorderWidth = UnitConverter.ToUnits(1.2000000476837158);
	internal static readonly int PageHeight = UnitConverter.ToUnits(229.8800048828125);
	internal static readonly int FontSize = UnitConverter.ToUnits(7.599999904632568);
	internal static readonly int Indent = UnitConverter.ToUnits(23.520000457763672);
	internal static readonly int Gap = UnitConverter.ToUnits(3.440000057220459);
	internal static readonly int PageWidth = UnitConverter.ToUnits(256.1700134277344);

	internal override LayoutElementKinds GetKind()
	{
		return LayoutElementKinds.Comment;
	}

	internal override bool IsEmpty()
	{
		return false;
	}

	internal override CellItem GetFontInfo()
	{
		// Uses the story's next sibling when one exists, otherwise the story itself.
		CommentStory fd = GetDocumentNode().Story;
		CommentStory rf = fd.NextSibling4();
		return (rf != null ? rf : fd).AsPage();
	}

	[DisplayName]
	internal BoxMetrics GetDocumentNode() { return (BoxMetrics)GetSpanParent(); }

	internal override int GetHeight()
	{
		return PageHeight;
	}

	/// <summary>
	/// The first and third scales share DefaultInset; the second scale and the margin use
	/// SmallInset.
	/// </summary>
	internal override int FirstScale
	{
		get { return DefaultInset; }
	}

	internal override int SecondScale
	{
		get { return SmallInset; }
	}

	internal override int ThirdScale
	{
		get { return DefaultInset; }
	}

	internal override int GetMargin()
	{
		return SmallInset;
	}

	internal override void Reset()
	{
	}

	internal LayoutEntity2 GetShape()
	{
		return shape;
	}

	internal void SetShape(LayoutEntity2 d)
	{
		shape = d;
	}

	internal int GetTopOffset()
	{
		// The third part's line offset wins when that part exists; otherwise the first part's own
		// offset is used.
		if (GetParts().GetThirdPart() != null)
		{
			return GetParts().GetThirdPart().GetLine().GetOffset().Y;
		}

		return GetParts().GetFirstPart().GetOffset().Y;
	}

	internal int GetBaseline()
	{
		return GetParts().GetFirstPart().Index();
	}

	private CommentParts GetParts()
	{
		return ((BoxMetrics)GetSpanParent()).Story.GetOwner();
	}

	[Link]
	private LayoutEntity2 shape;
}
