/// <summary>
/// Adds Photometric and ColorMap entries on top of the bits-per-sample tagger. AddPhotometric
/// copies the source's value when it is tagged and uses Palette otherwise. AppendColorMapTag sets
/// the palette from k0.c() when the source's first BitsPerSample is 8, and from k0.v() otherwise,
/// including when that array is null. It then uses the source's color map if tagged, or else the
/// map read back from the tag set, and adds the first matching entry.
/// </summary>
internal sealed class PhotometricTagger : BitsPerSampleTagger
{
    public PhotometricTagger(ImageSource2 source, TiffDirectory directory, ImageRegion region) : base(source, directory, region) { }

    public override void AddPhotometric()
    {
        TiffDirectory source = isw();
        PhotometricInterpretation photometric = PhotometricInterpretation.Palette;

        if (source.GetTag(FieldKind2.Photometric))
            photometric = source.GetPhotometric();

        TiffDirectory tags = TagSet();
        tags.SetPhotometric(photometric);

        var entries = Enumerables.WhereToArray<IfdEntry>(tags.GetEntries(), entry => entry.lal() == FieldKind2.Photometric);
        JjiFd().Add(entries[0]);
    }

    public override void AppendColorMapTag()
    {
        TiffDirectory source = isw();

        var tags = TagSet();
        ushort[] bitsPerSample = source.GetBitsPerSample();
        tags.SetPalette(bitsPerSample != null && bitsPerSample[0] == 8 ? k0.c() : k0.v());

        ushort[] colorMap = tags.GetColorMap();
        if (source.GetTag(FieldKind2.ColorMap))
        {
            colorMap = source.GetColorMap();
        }
        tags.SetColorMap(colorMap);

        var entries = Enumerables.WhereToArray<IfdEntry>(tags.GetEntries(), entry => entry.lal() == FieldKind2.ColorMap);
        JjiFd().Add(entries[0]);
    }
}
