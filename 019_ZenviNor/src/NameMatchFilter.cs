/// <summary>
/// Matches only when HasQualifiedMatch holds and ResolveQualifiedName equals GetSourceId by ordinal
/// comparison; the name argument is ignored. GetPattern puts a resource string in front of the
/// source id.
/// </summary>
internal sealed class NameMatchFilter : QualifiedTypeReference
{
	public override string GetPattern()
	{
		return ResourceStrings2.GetString(-923331296) + GetSourceId();
	}

	public override short __n2e881a43b62accc5958e93f8()
	{
		return 5;
	}

	public override int GetLength()
	{
		return 100;
	}

	public override bool Matches(IDrawingDocument document, string name)
	{
		if (!HasQualifiedMatch(document))
		{
			return false;
		}
		return System.String.Equals(ResolveQualifiedName(document), GetSourceId());
	}
}
