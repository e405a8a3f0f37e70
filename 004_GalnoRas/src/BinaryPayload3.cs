/// <summary>
/// Wraps a byte array and returns it through ArrayUtilities.CloneBytes on every ToBytes call.
/// </summary>
internal sealed class BinaryPayload3 : IBinarySource
{
	internal BinaryPayload3(byte[] data)
	{
		this.data = data;
	}

	public byte[] ToBytes()
	{
		return ArrayUtilities.CloneBytes(this.data);
	}

	private readonly byte[] data;
}
