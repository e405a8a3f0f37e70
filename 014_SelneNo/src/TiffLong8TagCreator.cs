/// <summary>
/// Creates TIFF LONG8 tag instances.
/// </summary>
internal sealed class TiffLong8TagCreator : SelneNo.FileFormats.Tiff.InstanceFactory.ITiffTagCreator
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TiffLong8TagCreator"/> class.
    /// </summary>
    public TiffLong8TagCreator()
    {          
    }

    /// <summary>
    /// Creates the instance.
    /// </summary>
    /// <returns>Instance of the tiff type</returns>
    /// <param name="tag">Tag value</param>
    public SelneNo.FileFormats.Tiff.TiffDataType CreateInstance(ushort tag)
    {
        // Each call returns a new tag object for the given tag number, with nothing shared between
        // calls.
        return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffLong8Type(tag);
    }
}
