/// <summary>
/// Returns a byte array together with separate int offset and size values.
/// </summary>
internal interface IByteSource
{
	byte[] GetBytes();
	int GetOffset();
	int GetSize();
}
