/// <summary>
/// Holds a byte array that SetData stores and Data returns as the same reference.
/// </summary>
internal sealed class DataHolder2 : ShapeRecord5
{
	private byte[] data;

	internal byte[] Data()
	{
		DataHolder2 self = this;
		byte[] value = self.data;
		return value;
	}

	internal void SetData(byte[] value)
	{
		data = value;
	}
}
