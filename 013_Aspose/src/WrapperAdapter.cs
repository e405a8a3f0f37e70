/// <summary>
/// Wraps another IEntryStore, handing it to the base constructor.
/// </summary>
internal sealed class WrapperAdapter : IEntryStore {
	internal WrapperAdapter(IEntryStore inner) : base(inner) {
	}
}
