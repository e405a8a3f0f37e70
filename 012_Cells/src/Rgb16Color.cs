/// <summary>
/// Holds three ushort colour channels; CopyFrom overwrites all three from another instance.
/// </summary>
internal sealed class Rgb16Color
{
	internal ushort Red;

	internal ushort Green;

	internal ushort Blue;

	internal void CopyFrom(Rgb16Color other)
	{
		Red = other.Red;
		Green = other.Green;
		Blue = other.Blue;
	}
}
