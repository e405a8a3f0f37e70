/// <summary>
/// Sealed exception type with only a parameterless constructor, adding no message, data or
/// behaviour of its own.
/// </summary>
internal sealed class ImageDecodeException : System.Exception
{
	public ImageDecodeException()
	{
	}
}
