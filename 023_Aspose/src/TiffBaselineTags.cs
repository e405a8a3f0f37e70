/// <summary>
/// Builds a new TIFF tag directory from a source directory, one baseline tag per Add method. Each
/// Add method reads its tag from the directory returned by isw() when that tag is present, and
/// otherwise uses a fixed default. It stores the value in the directory from TagSet, finds the
/// resulting entries with a cached predicate, and appends them to the list returned by JjiFd().
/// Width and length come from isx() instead of the source directory. The nested TagPredicates class
/// holds one tag test per method and builds each delegate lazily.
/// </summary>
internal class TiffBaselineTags : Jj {
    public TiffBaselineTags(ImageSource2 source, TiffDirectory directory, ImageRegion region) : base(source, directory, region) {
        // brt is set to a new TiffDirectory after the base constructor runs, so it replaces any
        // value the base gave it.
        brt = new TiffDirectory((ImageKind)16);
    }

    /// <summary>
    /// Gets the tiff image descriptor.
    /// </summary>
    public TiffDirectory TagSet() {
        // Every Add method writes through this getter, so a directory passed to TagSet(value)
        // receives all later tags.
        return brt;
    }
    /// <summary>
    /// Sets the tiff image descriptor.
    /// </summary>
    /// <param name="value">The descriptor.</param>
    public void TagSet(TiffDirectory value) {
        // Null is rejected so that the Add methods can use the directory without checking it.
        if (value == null) {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405874056));
        }

        brt = value;
    }

    public override void AddImageWidth() {
        TiffDirectory directory = this.TagSet();
        // The width comes from isx() rather than from the source directory, and the int is cast to
        // uint.
        directory.SetImageWidth((uint)isx().c());
        {
            // entries[0] relies on SetImageWidth having left a matching entry in the directory;
            // with none, the indexing throws IndexOutOfRangeException. The ?? assignment builds
            // the predicate delegate on first use and reuses it after that.
            IfdEntry[] entries = Enumerables.WhereToArray<IfdEntry>((System.Collections.Generic.IEnumerable<IfdEntry>)directory.GetEntries(), TiffBaselineTags.TagPredicates.ImageWidthCache ?? (TiffBaselineTags.TagPredicates.ImageWidthCache = new ItemPredicate<IfdEntry>(TiffBaselineTags.TagPredicates.Instance.IsImageWidth)));
            ((Jj)this).JjiFd().Add(entries[0]);
        }
    }

    public override void AddImageLength() {
        TiffDirectory directory = this.TagSet();
        // Same flow as AddImageWidth, with the length taken from isx().
        directory.SetImageLength((uint)isx().t());
        {
            IfdEntry[] entries = Enumerables.WhereToArray<IfdEntry>((System.Collections.Generic.IEnumerable<IfdEntry>)directory.GetEntries(), TiffBaselineTags.TagPredicates.ImageLengthCache ?? (TiffBaselineTags.TagPredicates.ImageLengthCache = new ItemPredicate<IfdEntry>(TiffBaselineTags.TagPredicates.Instance.IsImageLength)));
            ((Jj)this).JjiFd().Add(entries[0]);
        }
    }

    public override void AddBitsPerSample() {
        TiffDirectory source = isw();
        // One bit per sample is the fallback when the source has no BitsPerSample tag.
        ushort[] value = new ushort[] { 1 };
        if (source.GetTag(FieldKind2.BitsPerSample)) {
            value = source.GetBitsPerSample();
        }

        TiffDirectory directory = this.TagSet();
        directory.SetBitsPerSample(value);
        {
            // The predicate matches both BitsPerSample and SamplesPerPixel entries.
            IfdEntry[] entries = Enumerables.WhereToArray<IfdEntry>((System.Collections.Generic.IEnumerable<IfdEntry>)directory.GetEntries(), TiffBaselineTags.TagPredicates.BitsPerSampleCache ?? (TiffBaselineTags.TagPredicates.BitsPerSampleCache = new ItemPredicate<IfdEntry>(TiffBaselineTags.TagPredicates.Instance.IsBitsOrSamples)));
            // Every matching entry is appended, whereas the other methods take only the first
            // match.
            foreach (IfdEntry entry in entries) {
                ((Jj)this).JjiFd().Add(entry);
            }
        }
    }

    public override void AddCompression() {
        TiffDirectory source = isw();
        // No compression is used when the source does not carry the tag.
        TiffCompression value = TiffCompression.None;
        if (source.GetTag(FieldKind2.Compression)) {
            value = source.GetCompression();
        }

        TiffDirectory directory = this.TagSet();
        directory.SetCompression(value);
        IfdEntry[] entries = Enumerables.WhereToArray<IfdEntry>((System.Collections.Generic.IEnumerable<IfdEntry>)directory.GetEntries(), TiffBaselineTags.TagPredicates.CompressionCache ?? (TiffBaselineTags.TagPredicates.CompressionCache = new ItemPredicate<IfdEntry>(TiffBaselineTags.TagPredicates.Instance.IsCompression)));
        ((Jj)this).JjiFd().Add(entries[0]);
    }

    public override void AddPhotometric() {
        TiffDirectory source = isw();
        // MinIsWhite is the fallback when the source lacks a photometric tag.
        PhotometricInterpretation value = PhotometricInterpretation.MinIsWhite;
        if (source.GetTag(FieldKind2.Photometric)) {
            value = source.GetPhotometric();
        }

        TiffDirectory directory = this.TagSet();
        directory.SetPhotometric(value);
        IfdEntry[] entries = Enumerables.WhereToArray<IfdEntry>((System.Collections.Generic.IEnumerable<IfdEntry>)directory.GetEntries(), TiffBaselineTags.TagPredicates.PhotometricCache ?? (TiffBaselineTags.TagPredicates.PhotometricCache = new ItemPredicate<IfdEntry>(TiffBaselineTags.TagPredicates.Instance.IsPhotometric)));
        ((Jj)this).JjiFd().Add(entries[0]);
    }

    public override void AddStripOffsets() {
        TiffDirectory source = isw();
        // The fallback is a one-element array holding 0, so the stored offsets are never empty.
        ulong[] value = new ulong[1];
        if (source.GetTag(FieldKind2.StripOffsets)) {
            value = source.GetStripOffsets();
        }

        TiffDirectory directory = this.TagSet();
        directory.SetStripOffsets(value);
        IfdEntry[] entries = Enumerables.WhereToArray<IfdEntry>((System.Collections.Generic.IEnumerable<IfdEntry>)directory.GetEntries(), TiffBaselineTags.TagPredicates.StripOffsetsCache ?? (TiffBaselineTags.TagPredicates.StripOffsetsCache = new ItemPredicate<IfdEntry>(TiffBaselineTags.TagPredicates.Instance.IsStripOffsets)));
        ((Jj)this).JjiFd().Add(entries[0]);
    }

    public override void AddRowsPerStrip() {
        TiffDirectory source = isw();
        // uint.MaxValue is the fallback; in TIFF this value means the whole image is one strip.
        uint value = uint.MaxValue;
        if (source.GetTag(FieldKind2.RowsPerStrip)) {
            value = source.GetRowsPerStrip();
        }

        TiffDirectory directory = this.TagSet();
        directory.SetRowsPerStrip(value);
        IfdEntry[] entries = Enumerables.WhereToArray<IfdEntry>((System.Collections.Generic.IEnumerable<IfdEntry>)directory.GetEntries(), TiffBaselineTags.TagPredicates.RowsPerStripCache ?? (TiffBaselineTags.TagPredicates.RowsPerStripCache = new ItemPredicate<IfdEntry>(TiffBaselineTags.TagPredicates.Instance.IsRowsPerStrip)));
        ((Jj)this).JjiFd().Add(entries[0]);
    }

    public override void AddStripByteCounts() {
        TiffDirectory source = isw();
        // The fallback is a single zero byte count, which pairs with the single zero offset from
        // AddStripOffsets.
        ulong[] value = new ulong[1];
        if (source.GetTag(FieldKind2.StripByteCounts)) {
            value = source.GetStripByteCounts();
        }

        TiffDirectory directory = this.TagSet();
        directory.SetStripByteCounts(value);
        IfdEntry[] entries = Enumerables.WhereToArray<IfdEntry>((System.Collections.Generic.IEnumerable<IfdEntry>)directory.GetEntries(), TiffBaselineTags.TagPredicates.StripByteCountsCache ?? (TiffBaselineTags.TagPredicates.StripByteCountsCache = new ItemPredicate<IfdEntry>(TiffBaselineTags.TagPredicates.Instance.IsStripByteCounts)));
        ((Jj)this).JjiFd().Add(entries[0]);
    }

    public override void AddXResolution() {
        TiffDirectory source = isw();
        // 96 is used when the source has no XResolution tag, and the Rational is built from that
        // one value.
        Rational value = new Rational(96u);
        if (source.GetTag(FieldKind2.Xresolution)) {
            value = source.GetXResolution();
        }

        TiffDirectory directory = this.TagSet();
        directory.SetXResolution(value);
        IfdEntry[] entries = Enumerables.WhereToArray<IfdEntry>((System.Collections.Generic.IEnumerable<IfdEntry>)directory.GetEntries(), TiffBaselineTags.TagPredicates.XResolutionCache ?? (TiffBaselineTags.TagPredicates.XResolutionCache = new ItemPredicate<IfdEntry>(TiffBaselineTags.TagPredicates.Instance.IsXResolution)));
        ((Jj)this).JjiFd().Add(entries[0]);
    }

    public override void AddYResolution() {
        TiffDirectory source = isw();
        // Uses the same 96 fallback as AddXResolution, here for the vertical resolution.
        Rational value = new Rational(96u);
        if (source.GetTag(FieldKind2.Yresolution)) {
            value = source.GetYResolution();
        }

        TiffDirectory directory = this.TagSet();
        directory.SetYResolution(value);
        IfdEntry[] entries = Enumerables.WhereToArray<IfdEntry>((System.Collections.Generic.IEnumerable<IfdEntry>)directory.GetEntries(), TiffBaselineTags.TagPredicates.YResolutionCache ?? (TiffBaselineTags.TagPredicates.YResolutionCache = new ItemPredicate<IfdEntry>(TiffBaselineTags.TagPredicates.Instance.IsYResolution)));
        ((Jj)this).JjiFd().Add(entries[0]);
    }

    public override void AddResolutionUnit() {
        TiffDirectory source = isw();
        // BlendLayer.Secondary is stored as the fallback when the ResolutionUnit tag is missing.
        BlendLayer value = BlendLayer.Secondary;
        if (source.GetTag(FieldKind2.ResolutionUnit)) {
            value = source.GetResolutionUnit();
        }

        TiffDirectory directory = this.TagSet();
        directory.SetResolutionUnit(value);
        IfdEntry[] entries = Enumerables.WhereToArray<IfdEntry>((System.Collections.Generic.IEnumerable<IfdEntry>)directory.GetEntries(), TiffBaselineTags.TagPredicates.ResolutionUnitCache ?? (TiffBaselineTags.TagPredicates.ResolutionUnitCache = new ItemPredicate<IfdEntry>(TiffBaselineTags.TagPredicates.Instance.IsResolutionUnit)));
        ((Jj)this).JjiFd().Add(entries[0]);
    }

    [System.Serializable]
    private sealed class TagPredicates {
        /// <summary>
        /// The cache fields start null and are filled by the first call of the matching Add method.
        /// Two threads racing here may each build a delegate, but both delegates test the same tag.
        /// </summary>
        public static ItemPredicate<IfdEntry> ImageWidthCache;

        public static ItemPredicate<IfdEntry> ImageLengthCache;

        public static ItemPredicate<IfdEntry> BitsPerSampleCache;

        public static ItemPredicate<IfdEntry> CompressionCache;

        public static ItemPredicate<IfdEntry> PhotometricCache;

        public static ItemPredicate<IfdEntry> StripOffsetsCache;

        public static ItemPredicate<IfdEntry> RowsPerStripCache;

        public static ItemPredicate<IfdEntry> StripByteCountsCache;

        public static ItemPredicate<IfdEntry> XResolutionCache;

        public static ItemPredicate<IfdEntry> YResolutionCache;

        public static ItemPredicate<IfdEntry> ResolutionUnitCache;

        /// <summary>
        /// The single instance that all cached delegates bind to.
        /// </summary>
        public static readonly TiffBaselineTags.TagPredicates Instance = new TiffBaselineTags.TagPredicates();

        internal bool IsImageWidth(IfdEntry entry) {
            // Each predicate compares the entry's tag, read through lal(), with one FieldKind2
            // value.
            return entry.lal() == FieldKind2.ImageWidth;
        }

        internal bool IsImageLength(IfdEntry entry) {
            return entry.lal() == FieldKind2.ImageLength;
        }

        internal bool IsBitsOrSamples(IfdEntry entry) {
            // Accepts two tags, which is why AddBitsPerSample appends every match.
            return entry.lal() == FieldKind2.BitsPerSample || entry.lal() == FieldKind2.SamplesPerPixel;
        }

        internal bool IsCompression(IfdEntry entry) {
            return entry.lal() == FieldKind2.Compression;
        }

        internal bool IsPhotometric(IfdEntry entry) {
            return entry.lal() == FieldKind2.Photometric;
        }

        internal bool IsStripOffsets(IfdEntry entry) {
            return entry.lal() == FieldKind2.StripOffsets;
        }

        internal bool IsRowsPerStrip(IfdEntry entry) {
            return entry.lal() == FieldKind2.RowsPerStrip;
        }

        internal bool IsStripByteCounts(IfdEntry entry) {
            return entry.lal() == FieldKind2.StripByteCounts;
        }

        internal bool IsXResolution(IfdEntry entry) {
            return entry.lal() == FieldKind2.Xresolution;
        }

        internal bool IsYResolution(IfdEntry entry) {
            return entry.lal() == FieldKind2.Yresolution;
        }

        internal bool IsResolutionUnit(IfdEntry entry) {
            return entry.lal() == FieldKind2.ResolutionUnit;
        }
    }
}
