/// <summary>
/// Maps a string name to an IOptionSet through a single Lookup call.
/// </summary>
internal interface IEntryLookup
{
	IOptionSet Lookup(string name);
}
