/*
 * Builds image encoding settings: one class copies a directory's bits-per-sample value (default
 * one 8-bit sample) into the target directory and records that entry, the other holds pixel depth,
 * bitfields and color table and turns them into a frame descriptor.
 */
#pragma warning disable CS0169, CS0649, CS1591, CS8618, CS0067

class SampleDepthReader : TiffTagBuilder
{
    public SampleDepthReader(TiffReadContext context, TiffDirectory directory, TiffFieldSet fields)
        : base(context, directory, fields)
    {
    }

    public override void WriteBitsPerSample()
    {
        TiffDirectory source = mbu();
        // Used when the source directory has no BitsPerSample tag.
        ushort[] bitsPerSample = new ushort[1] { 8 };
        if (source.ContainsTag(TiffTag.BitsPerSample))
        {
            bitsPerSample = source.GetBitsPerSample();
        }

        TiffDirectory directory = Directory();
        directory.SetBitsPerSample(bitsPerSample);
        TiffEntry[] entries = gV.v(directory.GetEntries(), (TiffEntry entry) => entry.leh() == TiffTag.BitsPerSample);
        // Only the first BitsPerSample entry found is added.
        jtiFd().Add(entries[0]);
    }
}

sealed partial class ImageFormatSettings : EncoderBase
{
    public ImageFormatSettings()
    {
        // Defaults are 32 bits per pixel and 96 by 96 resolution.
        hpi = 32;
        v = rF.Bitfields;
        wGiFd(new ResolutionPair(96.0, 96.0));
    }

    public ImageFormatSettings(ImageFormatSettings d)
        : base((EncoderBase)d)
    {
        hpi = d.BitsPerPixel();
        v = rF.Bitfields;
        SetBitfields(d.GetBitfields());
    }

    public int BitsPerPixel()
    {
        return hpi;
    }

    public void SetBitsPerPixel(int d)
    {
        hpi = d;
    }

    public rF GetBitfields()
    {
        return v;
    }

    public void SetBitfields(rF d)
    {
        v = d;
    }

    internal QF GetColorTable()
    {
        return c;
    }

    internal void SetColorTable(QF d)
    {
        c = d;
    }

    internal override FrameEncoder BuildDescriptor()
    {
        // Rounds bits up to whole bytes and splits them evenly: 24 bits gives three entries of 8,
        // while 4 bits gives one entry of 4.
        int num = (BitsPerPixel() + 7) / 8;
        int[] array = new int[num];
        for (int i = 0; i < num; i++)
        {
            array[i] = BitsPerPixel() / num;
        }

        ColorSpaceKind colorSpace = ColorSpaceKind.Bgr;
        // Depths of 1 to 3 bits are described as grayscale.
        if (BitsPerPixel() < 4)
        {
            colorSpace = ColorSpaceKind.Grayscale;
        }

        FrameEncoder encoder = new FrameEncoder();
        encoder.d(new TU(array, colorSpace, null, default(bool)));
        encoder.d(base.BuildDescriptor());
        return encoder;
    }
}
