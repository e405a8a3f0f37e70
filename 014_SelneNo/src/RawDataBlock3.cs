/// <summary>
/// RenderState subtype that carries only a public byte-array payload.
/// </summary>
internal sealed class RawDataBlock3 : RenderState
{
	public byte[] Payload;
}
