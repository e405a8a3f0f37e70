/// <summary>
/// Holds one byte array; the getter returns the stored reference itself.
/// </summary>
internal sealed class ByteBuffer2 : RecordBase3
{
	private byte[] data;
	internal byte[] Data()
	{
		return this.data;
	}
	internal void SetData(byte[] value)
	{
		this.data = value;
	}
}
