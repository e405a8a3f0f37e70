/*
 * A record that only stores a byte array, which is null until SetData is called.
 */
#nullable disable
internal sealed class ResourceHolder5 : RecordBase3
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
