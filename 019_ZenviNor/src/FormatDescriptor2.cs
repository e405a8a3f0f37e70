/// <summary>
/// Describes a read-only entry with a fixed version of 9 and fixed flags of 1000. Its location is a
/// resource-string prefix followed by SecondName(). Verify accepts a name only when it equals
/// SecondName() under invariant-culture, case-insensitive comparison.
/// </summary>
internal sealed class FormatDescriptor2 : DualNameEntry
{
	[System.Runtime.CompilerServices.SpecialName]
	public override int GetVersion()
	{
		return 9;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetLocation()
	{
		string text = ResourceStrings2.GetString(-923330392);
		return text + SecondName();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetFlags()
	{
		return 1000;
	}

	public override bool Verify(IDrawingDocument document, string name)
	{
		string text = SecondName();
		return text.Equals(name, System.StringComparison.InvariantCultureIgnoreCase);
	}

	public override bool IsReadOnly()
	{
		return true;
	}
}
