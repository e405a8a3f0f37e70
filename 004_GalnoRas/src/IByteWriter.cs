/// <summary>
/// Writer that adds byte arrays either after or before existing content.
/// </summary>
internal interface IByteWriter
{
	void Append(byte[] data);

	void Prepend(byte[] data);
}
