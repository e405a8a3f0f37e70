/// <summary>
/// Collects lists of names, paths, references, attributes and selections, and can pull out a
/// selection whose Company equals one pooled string. TakeMatch finds it with FindLastMatch and
/// removes it, so repeated calls remove matching selections one at a time.
/// </summary>
internal sealed class SelectionTracker
{
	public System.Collections.Generic.List<string> Names = new System.Collections.Generic.List<string>();

	public System.Collections.Generic.List<string> Paths = new System.Collections.Generic.List<string>();

	public System.Collections.Generic.List<string> Titles = new System.Collections.Generic.List<string>();

	public System.Collections.Generic.List<string> Sources = new System.Collections.Generic.List<string>();

	public System.Collections.Generic.List<FileReference> FileReferences = new System.Collections.Generic.List<FileReference>();

	public System.Collections.Generic.List<FileReference> ExternalFiles = new System.Collections.Generic.List<FileReference>();

	public System.Collections.Generic.List<EntryAttribute> Attributes = new System.Collections.Generic.List<EntryAttribute>();

	public System.Collections.Generic.List<string> Keys = new System.Collections.Generic.List<string>();

	public System.Collections.Generic.List<string> Values = new System.Collections.Generic.List<string>();

	public System.Collections.Generic.List<ExtensionItem> Extensions = new System.Collections.Generic.List<ExtensionItem>();

	public System.Collections.Generic.List<string> Tags = new System.Collections.Generic.List<string>();

	public System.Collections.Generic.List<string> Labels = new System.Collections.Generic.List<string>();

	public System.Collections.Generic.List<string> Comments = new System.Collections.Generic.List<string>();

	public System.Collections.Generic.List<string> Categories = new System.Collections.Generic.List<string>();

	public System.Collections.Generic.List<string> Scopes = new System.Collections.Generic.List<string>();

	/// <summary>
	/// Selections is the only list the methods here read or change.
	/// </summary>
	public System.Collections.Generic.List<Selection> Selections = new System.Collections.Generic.List<Selection>();

	public SelectionTracker()
	{
	}

	internal Selection FindLastMatch()
	{
		// Despite the method name, the loop returns the first matching selection in list order,
		// not the last.
		foreach (Selection selection in this.Selections)
		{
			// String == compares values ordinally, so a difference in case or spacing does not
			// match.
			if (selection.Company == StringPool.Lookup(-187814615))
			{
				return selection;
			}
		}
		return null;
	}

	internal Selection TakeMatch()
	{
		Selection selection = this.FindLastMatch();
		// No match leaves the list unchanged and returns null.
		if (selection == null)
		{
			return null;
		}
		this.Selections.Remove(selection);
		return selection;
	}
}
