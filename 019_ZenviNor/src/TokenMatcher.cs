/// <summary>
/// Matches an identifier against the qualified names of a document.
/// </summary>
internal sealed class TokenMatcher : QualifiedTypeReference
{
	/// <summary>
	/// Gets the string representation of the pattern.
	/// </summary>
	/// <returns>String representation of the pattern.</returns>
	[System.Runtime.CompilerServices.SpecialName]
	public override string GetPattern()
	{
		// With path "a" and id "b" this gives " (a(b))".
		string[] s = { " (", GetSourcePath(), "(", GetSourceId(), "))" };
		return string.Concat(s);
	}

	/// <summary>
	/// Determines whether the source id is one of the document's qualified names.
	/// </summary>
	/// <param name="factory">The document.</param>
	/// <param name="entityId">The entity id.</param>
	/// <returns></returns>
	public override bool Matches(IDrawingDocument factory, string entityId)
	{
		// An empty id or one containing a space can never equal a single space-separated token, so
		// it fails early.
		if (System.String.IsNullOrEmpty(GetSourceId()) || GetSourceId().IndexOf(' ') != -1)
			return false;

		if (!HasQualifiedMatch(factory))
			return false;

		// Tokens are split on spaces with empties dropped, and compared with ordinal,
		// case-sensitive equality.
		foreach (string p in ResolveQualifiedName(factory).Split(new char[] {' '}, System.StringSplitOptions.RemoveEmptyEntries))
			if (p.Equals(GetSourceId()))
				return true;
		return false;
	}
}
