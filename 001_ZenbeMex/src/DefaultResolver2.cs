/// <summary>
/// Frame provider with nothing to supply: GetFrame always returns null.
/// </summary>
internal sealed class DefaultResolver2 : IFrameProvider {
	public DefaultResolver2() {
	}
	public Bitmap2 GetFrame() { return null; }
}
