/// <summary>
/// Meets IByteWriter with a Write that ignores its buffer and index.
/// </summary>
internal sealed class DataReader : IByteWriter
{
	public void Write(byte[] buffer, int startIndex)
	{
	}
}
