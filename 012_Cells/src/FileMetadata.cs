/// <summary>
/// Plain holder for a default label, title, revision number and author.
/// </summary>
internal sealed class FileMetadata {
	internal string DefaultLabel = StringTable.buhs(-1669788233);
	internal string Title;
	internal int Revision;
	internal string Author;
}
