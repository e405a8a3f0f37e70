/// <summary>
/// Passes VGa's constructor four values looked up through iEb.i by integer key.
/// </summary>
internal sealed class NamedEntryDefinition : VGa {
	internal NamedEntryDefinition() : base(iEb.i(-612478743), iEb.i(-612478718), iEb.i(-612478696), iEb.i(-612478612)) {
	}
}
