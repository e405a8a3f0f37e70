/*
 * Holds an array of named blobs and a string-to-int lookup; both fields start null.
 */
using System.Collections.Generic;

internal sealed class ObjectTable2
{
	public NamedBlob[] Objects;
	public Dictionary<string, int> NameIndex;

	public ObjectTable2()
	{
	}
}
