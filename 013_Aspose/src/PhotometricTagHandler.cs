/// <summary>
/// Copies photometric and color-map settings from a parent frame into a working directory frame,
/// then adds the matching directory entry to this handler's tag-entry list. Each method writes the
/// value first and then searches the directory for that tag's entry, taking the first match.
/// </summary>
internal sealed class PhotometricTagHandler : ImageTagHandler
{
    public PhotometricTagHandler(IHost host, ImageFrame frame, ReaderOptions options)
        : base(host, frame, options)
    {
    }

    public override void AddPalette()
    {
        ImageFrame parent = GetParent();
        // Palette is the default when the parent has no Photometric tag.
        PhotometricInterpretation photometric = PhotometricInterpretation.Palette;
        if (parent.IsTagPresent(TagId.Photometric))
        {
            photometric = parent.GetPhotometricInterpretation();
        }

        ImageFrame directory = GetDirectory();
        directory.Add(photometric);

        var photometricTags = EnumerableHelper.Filter<DirectoryEntry>(directory.GetEntries(), tag => tag.GetTag() == TagId.Photometric);
        ((IEntryList)this).GetTagEntries().Add(photometricTags[0]);
    }

    public override void AddColorMap()
    {
        ImageFrame parent = GetParent();

        ImageFrame directory = GetDirectory();
        ushort[] temporary = parent.GetBitsPerSample();
        // Only a first bits-per-sample value of 8 selects 8-bit samples; a null array or any other
        // value, such as 4 or 16, selects 16-bit.
        directory.BitsPerSample(temporary != null && temporary[0] == 8 ? SampleFormat.Bpp8() : SampleFormat.Bpp16());
        ushort[] maxSampleValue = directory.GetMaxSampleValue();
        // The parent's max sample value replaces the directory's own only when the parent carries
        // a ColorMap tag.
        if (parent.IsTagPresent(TagId.ColorMap))
        {
            maxSampleValue = parent.GetMaxSampleValue();
        }

        directory.MaxSampleValue(maxSampleValue);

        var colorMapTags = EnumerableHelper.Filter<DirectoryEntry>(directory.GetEntries(), tag => tag.GetTag() == TagId.ColorMap);
        ((IEntryList)this).GetTagEntries().Add(colorMapTags[0]);
    }
}
