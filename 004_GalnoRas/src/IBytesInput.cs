/// <summary>
/// Byte input that accepts data either in sequence or at an explicit long position.
/// </summary>
internal interface IBytesInput
{
	void Write(byte[] data);

	void WriteAt(long position, byte[] data);
}
