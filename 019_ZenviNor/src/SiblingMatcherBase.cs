/// <summary>
/// Matches a node by its 1-based position among element siblings, counting either all elements or
/// only those with the same name. The count's direction depends on fromEnd, and ComponentSpec
/// decides whether the position matches. Only nodes whose parent is an element can match.
/// </summary>
internal abstract class SiblingMatcherBase : NamedObject
{
	private ComponentSpec spec;

	private bool fromEnd;

	private bool ignoreName;

	protected SiblingMatcherBase(ComponentSpec spec, string name, bool fromEnd, bool ignoreName)
		: base(name)
	{
		this.spec = spec;
		this.fromEnd = fromEnd;
		this.ignoreName = ignoreName;
	}

	protected ComponentSpec GetMatcher()
	{
		return spec;
	}

	public override string GetPattern()
	{
		// The pattern wraps the identifier and the spec's formatting between two resource strings.
		return ResourceStrings2.GetString(-923330392) + GetIdentifier() + spec.Format() + ResourceStrings2.GetString(-923333629);
	}

	protected int CountSiblings(IDrawingDocument document)
	{
		// When fromEnd is true, the count runs over the siblings after the node.
		if (fromEnd)
		{
			return CountPrecedingSiblings(document);
		}
		return CountFollowingSiblings(document);
	}

	/// <summary>
	/// Walks forward through NextSibling, starting at 1 for the node itself. Two same-named
	/// following elements plus a text node give 3.
	/// </summary>
	internal int CountPrecedingSiblings(IDrawingDocument document)
	{
		string name = document.GetName();
		int count = 1;
		for (IDocumentNode2 node = document.NextSibling(); node != null; node = node.NextSibling())
		{
			if (node.GetStyle() == NodeKind.Element)
			{
				if (ignoreName)
				{
					count++;
				}
				else if (((IDrawingDocument)node).GetName() == name)
				{
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Walks backward through PreviousSibling and counts the same way.
	/// </summary>
	internal int CountFollowingSiblings(IDrawingDocument document)
	{
		int count = 1;
		string name = document.GetName();
		for (IDocumentNode2 node = document.PreviousSibling(); node != null; node = node.PreviousSibling())
		{
			if (node.GetStyle() == NodeKind.Element)
			{
				if (ignoreName)
				{
					count++;
				}
				else if (((IDrawingDocument)node).GetName() == name)
				{
					count++;
				}
			}
		}
		return count;
	}

	public override bool Matches(IDrawingDocument document, string context)
	{
		// Root nodes and nodes with a non-element parent never match.
		if (document.GetParent() != null && document.GetParent().GetStyle() == NodeKind.Element)
		{
			return GetMatcher().Matches(CountSiblings(document));
		}
		return false;
	}
}
