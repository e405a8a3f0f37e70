internal partial class TiffTagBuilder : jt {
    /// <summary>
    /// Starts with a fresh TiffDirectory of kind 16, which the Write methods fill; Directory(rule)
    /// can replace it.
    /// </summary>
    public TiffTagBuilder(TiffReadContext bf, TiffDirectory rule, TiffFieldSet appzSources) : base(bf, rule, appzSources) {
        this.directory = new TiffDirectory((ImageKind) 16);
    }

    public TiffDirectory Directory() => this.directory;

    /// <summary>
    /// Null is rejected, so later Write calls always have a directory to set tags on.
    /// </summary>
    public void Directory(TiffDirectory rule) {
        if (rule == null)
            throw new System.ArgumentNullException(ResourceDecoder.GetString(-1300503050));

        this.directory = rule;
    }

    /// <summary>
    /// Each Write method sets one tag on the local directory, then adds the first matching entry
    /// from GetEntries() to jtiFd(). needed[0] is read without a length check, so the setter must
    /// have created that entry. Width and length come from mbv(); every other tag is read from the
    /// source directory mbu().
    /// </summary>
    public override void WriteImageWidth() {
        TiffDirectory locDir = this.Directory();
        locDir.SetImageWidth((uint) base.mbv().c());

        TiffEntry[] needed = gV.v<TiffEntry>(locDir.GetEntries(), entry => entry.leh() == TiffTag.ImageWidth);
        base.jtiFd().Add(needed[0]);
    }

    /// <summary>
    /// Length is mbv().t() cast to uint, handled the same way as width.
    /// </summary>
    public override void WriteImageLength() {
        TiffDirectory locDir = this.Directory();
        locDir.SetImageLength((uint) base.mbv().t());

        TiffEntry[] needed = gV.v<TiffEntry>(locDir.GetEntries(), entry => entry.leh() == TiffTag.ImageLength);
        base.jtiFd().Add(needed[0]);
    }

    /// <summary>
    /// Defaults to a single 1-bit sample when the source lacks BitsPerSample. Each local entry
    /// tagged BitsPerSample or SamplesPerPixel is forwarded, not just the first, so a
    /// SamplesPerPixel entry in the local directory goes out too.
    /// </summary>
    public override void WriteBitsPerSample() {
        TiffDirectory ifdRule = base.mbu();

        ushort[] bitsPerChannels = {1};
        if (ifdRule.ContainsTag(TiffTag.BitsPerSample))
            bitsPerChannels = ifdRule.GetBitsPerSample();

        TiffDirectory locDir = this.Directory();
        locDir.SetBitsPerSample(bitsPerChannels);

        foreach (TiffEntry a in gV.v<TiffEntry>(locDir.GetEntries(),
                     entry => entry.leh() == TiffTag.BitsPerSample || entry.leh() == TiffTag.SamplesPerPixel))
            base.jtiFd().Add(a);
    }

    /// <summary>
    /// Compression defaults to None when the source has no such tag.
    /// </summary>
    public override void WriteCompression() {
        TiffDirectory ifdRule = base.mbu();

        CompressionType compression = CompressionType.None;
        if (ifdRule.ContainsTag(TiffTag.Compression))
            compression = ifdRule.GetCompression();

        TiffDirectory locDir = this.Directory();
        locDir.SetCompression(compression);

        TiffEntry[] needed = gV.v<TiffEntry>(locDir.GetEntries(), entry => entry.leh() == TiffTag.Compression);
        base.jtiFd().Add(needed[0]);
    }

    /// <summary>
    /// Photometric defaults to MinIsWhite here, whereas TiffColorMapFields defaults to Palette.
    /// </summary>
    public override void WritePhotometric() {
        TiffDirectory ifdRule = base.mbu();

        PhotometricInterpretation photometric = PhotometricInterpretation.MinIsWhite;
        if (ifdRule.ContainsTag(TiffTag.Photometric))
            photometric = ifdRule.GetPhotometric();

        TiffDirectory locDir = this.Directory();
        locDir.SetPhotometric(photometric);

        TiffEntry[] needed = gV.v<TiffEntry>(locDir.GetEntries(), entry => entry.leh() == TiffTag.Photometric);
        base.jtiFd().Add(needed[0]);
    }

    /// <summary>
    /// Without source offsets, a one-element array holding 0 is written.
    /// </summary>
    public override void WriteStripOffsets() {
        TiffDirectory ifdRule = base.mbu();

        ulong[] offsets = new ulong[1];
        if (ifdRule.ContainsTag(TiffTag.StripOffsets))
            offsets = ifdRule.GetStripOffsets();

        TiffDirectory locDir = this.Directory();
        locDir.SetStripOffsets(offsets);

        TiffEntry[] needed = gV.v<TiffEntry>(locDir.GetEntries(), entry => entry.leh() == TiffTag.StripOffsets);
        base.jtiFd().Add(needed[0]);
    }

    /// <summary>
    /// uint.MaxValue is the default, which is the TIFF default value for RowsPerStrip and places
    /// the whole image in one strip.
    /// </summary>
    public override void WriteRowsPerStrip() {
        TiffDirectory ifdRule = base.mbu();

        uint rowsPerStrip = uint.MaxValue;
        if (ifdRule.ContainsTag(TiffTag.RowsPerStrip))
            rowsPerStrip = ifdRule.GetRowsPerStrip();

        TiffDirectory locDir = this.Directory();
        locDir.SetRowsPerStrip(rowsPerStrip);

        TiffEntry[] needed = gV.v<TiffEntry>(locDir.GetEntries(), entry => entry.leh() == TiffTag.RowsPerStrip);
        base.jtiFd().Add(needed[0]);
    }

    /// <summary>
    /// Byte counts default to a single 0 entry, matching the one-element offsets default.
    /// </summary>
    public override void WriteStripByteCounts() {
        TiffDirectory ifdRule = base.mbu();

        ulong[] byteCounts = new ulong[1];
        if (ifdRule.ContainsTag(TiffTag.StripByteCounts))
            byteCounts = ifdRule.GetStripByteCounts();

        TiffDirectory locDir = this.Directory();
        locDir.SetStripByteCounts(byteCounts);

        TiffEntry[] needed = gV.v<TiffEntry>(locDir.GetEntries(), entry => entry.leh() == TiffTag.StripByteCounts);
        base.jtiFd().Add(needed[0]);
    }

    /// <summary>
    /// Resolution defaults to Rational(96u) when the source omits the tag.
    /// </summary>
    public override void WriteXResolution() {
        TiffDirectory ifdRule = base.mbu();

        Rational resol = new Rational(96u);
        if (ifdRule.ContainsTag(TiffTag.Xresolution))
            resol = ifdRule.GetXResolution();

        TiffDirectory locDir = this.Directory();
        locDir.SetXResolution(resol);

        TiffEntry[] needed = gV.v<TiffEntry>(locDir.GetEntries(), entry => entry.leh() == TiffTag.Xresolution);
        base.jtiFd().Add(needed[0]);
    }

    /// <summary>
    /// Same 96u default as the X axis.
    /// </summary>
    public override void WriteYResolution() {
        TiffDirectory ifdRule = base.mbu();

        Rational resol = new Rational(96u);
        if (ifdRule.ContainsTag(TiffTag.Yresolution))
            resol = ifdRule.GetYResolution();

        TiffDirectory locDir = this.Directory();
        locDir.SetYResolution(resol);

        TiffEntry[] needed = gV.v<TiffEntry>(locDir.GetEntries(), entry => entry.leh() == TiffTag.Yresolution);
        base.jtiFd().Add(needed[0]);
    }

    /// <summary>
    /// ResolutionUnitType.v is written when the source has no ResolutionUnit tag.
    /// </summary>
    public override void WriteResolutionUnit() {
        TiffDirectory ifdRule = base.mbu();

        ResolutionUnitType resol = ResolutionUnitType.v;
        if (ifdRule.ContainsTag(TiffTag.ResolutionUnit))
            resol = ifdRule.GetResolutionUnit();

        TiffDirectory locDir = this.Directory();
        locDir.SetResolutionUnit(resol);

        TiffEntry[] needed = gV.v<TiffEntry>(locDir.GetEntries(), entry => entry.leh() == TiffTag.ResolutionUnit);
        base.jtiFd().Add(needed[0]);
    }
}
