/// <summary>
/// A WordSequenceMatcher whose only setup is one StringTable entry handed to the base constructor.
/// </summary>
internal sealed class DefaultIdentifierOid : WordSequenceMatcher {
	internal DefaultIdentifierOid()
		: base(StringTable.cgza(1247611185)) {
	}
}
