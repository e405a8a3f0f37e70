/// <summary>
/// Returns raw image bytes as an array.
/// </summary>
internal interface ImageElement
{
	byte[] Bytes();
}
