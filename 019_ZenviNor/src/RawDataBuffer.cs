/// <summary>
/// Holds a byte array; the setter stores the given array itself, without copying it.
/// </summary>
internal sealed class RawDataBuffer : RecordBase3
{
	private byte[] data;

	internal byte[] GetData()
	{
		return data;
	}

	internal void SetData(byte[] value)
	{
		data = value;
	}
}
