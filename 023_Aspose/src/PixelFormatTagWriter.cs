/// <summary>
/// Writes the pixel format tags of an RGB image with 8 bits per channel by default.
/// </summary>
internal sealed class PixelFormatTagWriter : BitsPerSampleTagger
{
    /// <summary>
    /// Shared by every instance and handed to SetBitsPerSample when the source lacks the tag, so it
    /// must never be modified in place.
    /// </summary>
    private static readonly ushort[] DefaultBitsPerSample;

    #region Constructors Implementation

    /// <summary>
    /// One entry per RGB channel, giving three samples of 8 bits each by default.
    /// </summary>
    static PixelFormatTagWriter()
    {
        DefaultBitsPerSample = new ushort[] { 8, 8, 8 };
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PixelFormatTagWriter" /> class.
    /// </summary>
    /// <param name="source">The source image.</param>
    /// <param name="directory">The directory.</param>
    /// <param name="region">The image region.</param>
    public PixelFormatTagWriter(ImageSource2 source, TiffDirectory directory, ImageRegion region)
        : base(source, directory, region)
    {
        // Replaces the base tag set with an RGB24 directory; every Add method writes into this one
        // instance and reads its entries back.
        base.TagSet(new TiffDirectory(ImageKind.Rgb24));
    }

    #endregion

    #region BitsPerSampleTagger Members

    /// <summary>
    /// Adds the BitsPerSample tag.
    /// </summary>
    public override void AddBitsPerSample()
    {
        TiffDirectory directory = GetSourceDirectory();

        // Extracting the BitsPerSample entries

        IfdEntry[] entries = Enumerables.WhereToArray<IfdEntry>(CreateBitsPerSampleDirectory(directory).GetEntries(), entry => entry.GetFieldKind() == FieldKind2.BitsPerSample);

        // Adding Tag

        ((ITagCollector)this).GetTags().Add(entries[0]);
    }

    /// <summary>
    /// Adds the Photometric tag.
    /// </summary>
    public override void AddPhotometric()
    {
        TiffDirectory directory = GetSourceDirectory();
        PhotometricInterpretation photometric = PhotometricInterpretation.Rgb;
        // Falls back to RGB only when the source lacks the tag.
        if (directory.GetTag(FieldKind2.Photometric))
        {
            photometric = directory.GetPhotometric();
        }

        TiffDirectory tags = TagSet();
        tags.SetPhotometric(photometric);

        // Extracting the Photometric entries

        IfdEntry[] entries = Enumerables.WhereToArray<IfdEntry>(tags.GetEntries(), entry => entry.GetFieldKind() == FieldKind2.Photometric);

        // Adding Tag

        ((ITagCollector)this).GetTags().Add(entries[0]);
    }

    /// <summary>
    /// Adds the SamplesPerPixel tag.
    /// </summary>
    public override void AddSamplesPerPixelTag()
    {
        TiffDirectory directory = GetSourceDirectory();

        // Extracting the SamplesPerPixel entries

        IfdEntry[] entries = Enumerables.WhereToArray<IfdEntry>(CreateBitsPerSampleDirectory(directory).GetEntries(), entry => entry.GetFieldKind() == FieldKind2.SamplesPerPixel);

        // Adding Tag

        ((ITagCollector)this).GetTags().Add(entries[0]);
    }

    #endregion

    /// <summary>
    /// Source values win over the defaults, so a 16-bit source keeps its own bit depths.
    /// </summary>
    private TiffDirectory CreateBitsPerSampleDirectory(TiffDirectory directory)
    {
        ushort[] bits = DefaultBitsPerSample;
        if (directory.GetTag(FieldKind2.BitsPerSample))
        {
            bits = directory.GetBitsPerSample();
        }

        // Each call overwrites the same shared directory, so the last value set is the one later
        // reads see.
        TiffDirectory tags = TagSet();
        tags.SetBitsPerSample(bits);
        return tags;
    }
}
