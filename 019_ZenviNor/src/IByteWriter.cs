/// <summary>
/// Sink that takes a byte buffer together with a count.
/// </summary>
internal interface IByteWriter
{
	void Write(byte[] buffer, int count);
}
