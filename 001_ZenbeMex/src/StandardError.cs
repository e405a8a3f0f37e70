/// <summary>
/// Archive entry whose base is given a fixed string from the string table.
/// </summary>
internal sealed class StandardError : ArchiveEntryBase
	{
		internal StandardError()
			: base(StringTable2.Lookup(-2076440133))
		{ }
	}
