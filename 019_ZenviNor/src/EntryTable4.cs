/// <summary>
/// Holds an array of named blobs and a non-generic Hashtable of properties; both fields start null.
/// </summary>
internal sealed class EntryTable4
{
	public NamedBinaryBlob[] Items;

	public System.Collections.Hashtable Properties;
}
