/// <summary>
/// Adds no members; the constructor forwards source, directory and region to the base.
/// </summary>
internal sealed class StandardTagWriter : Jj
{
	public StandardTagWriter(ImageSource2 source, TiffDirectory directory, ImageRegion region) : base(source, directory, region) { }
}
