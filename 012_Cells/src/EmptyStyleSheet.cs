/// <summary>
/// Parsed node holding a list of names; NameList returns the live list, so changes callers make to
/// it are kept.
/// </summary>
internal class EmptyStyleSheet : ParsedNode
{
	protected System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();

	public EmptyStyleSheet()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual System.Collections.IList NameList()
	{
		return names;
	}
}
