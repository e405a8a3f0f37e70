/// <summary>
/// Overrides FrameRenderer's three writing methods with empty bodies, so all data passed in is
/// discarded.
/// </summary>
internal sealed class ImageDataSink2 : FrameRenderer
{
	/// <inherit />
	public override void WriteIndexedRow(int a, int b, byte[] c, short[] g)
	{
	}

	/// <inherit />
	public override void __ndfbe86356b5fa928ff5e9b26(int a, int b, int c)
	{
	}

	/// <inherit />
	public override void WriteSingle(int a, int b, int c, byte g)
	{
	}
}
