/// <summary>
/// Byte sink with an ordinary Write and a separate WriteFinal call that both take a byte array.
/// </summary>
internal interface IByteSink2
{
	void Write(byte[] data);

	void WriteFinal(byte[] data);
}
