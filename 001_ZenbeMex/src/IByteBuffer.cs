/// <summary>
/// Declares writing a byte range, reading bytes back, cloning and flushing.
/// </summary>
internal interface IByteBuffer
{
	void Write(byte[] buffer, int offset, int count);

	byte[] Read();

	IByteBuffer Clone();

	void Flush();
}
