/*
 * Holds a document reference, a name and an initially empty ArrayList; Reset's body is empty and
 * changes none of them.
 */
using System.Collections;

internal sealed class WorksheetSnapshot
{
	internal Document3 Document;
	internal ArrayList Items;
	internal string Name;
	internal WorksheetSnapshot(Document3 worksheet, string name)
	{
		Document = worksheet;
		Name = name;
		Items = new ArrayList();
	}
	internal void Reset()
	{
	}
}
