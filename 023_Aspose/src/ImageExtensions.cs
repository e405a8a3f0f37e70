/// <summary>
/// Returns the given image unchanged and ignores the flag.
/// </summary>
[MarkerAttribute2]
internal static class ImageExtensions
{
	[MarkerAttribute2]
	internal static ImageBase Passthrough(ImageBase d, bool v)
	{
		return d;
	}
}
