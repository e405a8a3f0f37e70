/// <summary>
/// Reads a one-byte group code, where byte 255 escapes to a following 16-bit code.
/// </summary>
internal sealed class ColorIndexReader : CadBinaryCodeReader
{
	protected override void ReadGroupCode()
	{
		this.CurrentGroupCode = this.ReadByteOrThrow();
		if (this.CurrentGroupCode == 255)
		{
			this.CurrentGroupCode = this.ReadInt16();
		}
	}
}
