/// <summary>
/// Decodes each tag by returning a new Block2 built from it.
/// </summary>
internal sealed class BlockFactory2 : IEntryDecoder {
	public BlockFactory2() {
	}

	public IfdEntry Decode(ushort tag) {
		return new Block2(tag);
	}
}
