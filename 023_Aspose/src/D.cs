/*
 * Wraps a tagged entry store as an image file directory with typed getter and setter pairs, each
 * keyed by a fixed numeric tag, and turns it into bytes. A record writer and a set of static
 * helpers also emit entries to a BinaryWriter. Serialize copies the main and exif groups and
 * appends default entries for tags the store's d check reports as absent. It then hands all three
 * groups to the base d overload for encoding. FromBase adapts any EntryGroups to this type, and
 * the helper writers pass every array element, in index order, to one sub-writer.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Each value is a method pair rather than a C# property. The getter reads its tag through a
/// type-specific base call (lsi, lsj, gardanix, lsh, lsg or d), and the setter stores through d
/// with -1 as the last argument. If a tag number changes in one half but not the other, the pair
/// reads and writes different entries.
/// </summary>
[Category(CategoryKind.Internal)]
internal sealed class ImageFileDirectory : EntryGroups
{
    [ConstructorMarker]
    public ImageFileDirectory() { }

    public ImageFileDirectory(IfdEntry[] mainEntries) : base(mainEntries) { }
    public ImageFileDirectory(IfdEntry[] mainEntries, IfdEntry[] exifEntries, IfdEntry[] otherEntries) : base(mainEntries, exifEntries, otherEntries) { }
    /// <summary>
    /// These overloads copy no data themselves; each forwards to the EntryGroups constructor with
    /// the same parameters.
    /// </summary>
    public ImageFileDirectory(EntryGroups source) : base(source) { }

    // ── string props ──────────────────────────────────────────────────────

    public string Artist() { return this.lsi(0x013B); }
    public void Artist(string value) { this.d(0x013B, value, -1); }

    public string Copyright() { return this.lsi(0x8298); }
    public void Copyright(string value) { this.d(0x8298, value, -1); }

    public string DateTime() { return this.lsi(0x0132); }
    public void DateTime(string value) { this.d(0x0132, value, -1); }

    public string ImageDescription() { return this.lsi(0x010E); }
    public void ImageDescription(string value) { this.d(0x010E, value, -1); }

    public string Model() { return this.lsi(0x0110); }
    public void Model(string value) { this.d(0x0110, value, -1); }

    public string Software() { return this.lsi(0x0131); }
    public void Software(string value) { this.d(0x0131, value, -1); }

    // ── ushort[] props ────────────────────────────────────────────────────

    public ushort[] BitsPerSample() { return this.lsj(0x0102); }
    public void BitsPerSample(ushort[] value) { this.d(0x0102, value, -1); }

    public ushort[] TransferFunction() { return this.lsj(0x012D); }
    public void TransferFunction(ushort[] value) { this.d(0x012D, value, -1); }

    public ushort[] YCbCrSubSampling() { return this.lsj(0x0212); }
    public void YCbCrSubSampling(ushort[] value) { this.d(0x0212, value, -1); }

    // ── uint props ────────────────────────────────────────────────────────

    public uint ImageLength() { return this.gardanix(0x0101); }
    public void ImageLength(uint value) { this.d(0x0101, value, -1); }

    public uint ImageWidth() { return this.gardanix(0x0100); }
    public void ImageWidth(uint value) { this.d(0x0100, value, -1); }

    // ── ushort props with fallback ────────────────────────────────────────

    public ushort Compression() { return this.d(0x0103, (ushort)0); }
    /// <summary>
    /// Calling d through EntryStore means the overload is resolved against EntryStore's members,
    /// not those declared on this class.
    /// </summary>
    public void Compression(ushort value) { ((EntryStore)this).d(0x0103, value, -1); }

    public ushort PhotometricInterpretation() { return this.d(0x0106, (ushort)0); }
    public void PhotometricInterpretation(ushort value) { ((EntryStore)this).d(0x0106, value, -1); }

    public ushort PlanarConfiguration() { return this.d(0x011C, (ushort)0); }
    public void PlanarConfiguration(ushort value) { ((EntryStore)this).d(0x011C, value, -1); }

    public ushort SamplesPerPixel() { return this.d(0x0115, (ushort)0); }
    public void SamplesPerPixel(ushort value) { ((EntryStore)this).d(0x0115, value, -1); }

    // ── Rational[] props ──────────────────────────────────────────────────

    public Rational[] PrimaryChromaticities() { return this.lsg(0x013F); }
    public void PrimaryChromaticities(Rational[] value) { this.d(0x013F, value, -1); }

    public Rational[] ReferenceBlackWhite() { return this.lsg(0x0214); }
    public void ReferenceBlackWhite(Rational[] value) { this.d(0x0214, value, -1); }

    // ── Rational props ────────────────────────────────────────────────────

    public Rational XResolution() { return this.lsh(0x011A); }
    public void XResolution(Rational value) { this.d(0x011A, value, -1); }

    /// <summary>
    /// Unlike its neighbours XResolution and YResolution, this getter returns an array through lsg,
    /// so the setter takes Rational[].
    /// </summary>
    public Rational[] YCbCrCoefficients() { return this.lsg(0x0211); }
    public void YCbCrCoefficients(Rational[] value) { this.d(0x0211, value, -1); }

    public Rational YResolution() { return this.lsh(0x011B); }
    public void YResolution(Rational value) { this.d(0x011B, value, -1); }

    // ── enum props ────────────────────────────────────────────────────────

    public ResolutionUnitType ResolutionUnit() { return (ResolutionUnitType)this.d(0x0128, (ushort)2); }
    public void ResolutionUnit(ResolutionUnitType value) { ((EntryStore)this).d(0x0128, (ushort)value, -1); }

    public YCbCrPositioningType YCbCrPositioning() { return (YCbCrPositioningType)this.d(0x0213, (ushort)1); }
    public void YCbCrPositioning(YCbCrPositioningType value) { ((EntryStore)this).d(0x0213, (ushort)value, -1); }

    /// <summary>
    /// Goes through the overridden Serialize, so the bytes include the default entries added there.
    /// </summary>
    public byte[] ToBytes() { return this.Serialize(); }

    // ── factory ───────────────────────────────────────────────────────────

    internal static ImageFileDirectory FromBase(EntryGroups source)
    {
        // A null source yields null even though the return type is non-nullable; the ! only
        // silences the warning.
        if (source == null) return null!;
        // An instance that already is an ImageFileDirectory is returned as the same object, so
        // changes made through the result also show in the source.
        ImageFileDirectory existing = source as ImageFileDirectory;
        if (existing == null)
        {
            // Otherwise a new directory is built from the khd, khj and kho groups, and the
            // source's kgl() result is then passed to d on it before it is returned.
            ImageFileDirectory created = new ImageFileDirectory(source.khd(), source.khj(), source.kho());
            created.d(source.kgl());
            return created;
        }
        return existing;
    }

    internal override byte[] Serialize()
    {
        // The groups go into new lists, so AddDefaultEntries appends only to these copies. The
        // directory's own groups never gain the defaults, and every Serialize call checks for them
        // and adds them again.
        List<IfdEntry> mainEntries  = new List<IfdEntry>(this.khd());
        List<IfdEntry> exifEntries  = new List<IfdEntry>(this.khj());
        // This group is passed through as is; no defaults are ever added to it.
        IfdEntry[] otherEntries     = this.kho();
        this.AddDefaultEntries(mainEntries, exifEntries);
        return this.d((IList<IfdEntry>)mainEntries, (IList<IfdEntry>)exifEntries, (IList<IfdEntry>)otherEntries);
    }

    private void AddDefaultEntries(List<IfdEntry> mainEntries, List<IfdEntry> exifEntries)
    {
        // Each block adds an entry only when d(tag) returns false, so a value that is already set
        // is never replaced. Example: with only XResolution set, the main list gains three entries
        // (YResolution 96, ResolutionUnit 2, YCbCrPositioning 1), and the exif list gains up to
        // three.
        if (!((EntryStore)this).d(0x011A))
        {
            RationalEntry xResolution = new RationalEntry(0x011A);
            xResolution.bt_ = new Rational[] { new Rational(96u) };
            mainEntries.Add(xResolution);
        }
        if (!((EntryStore)this).d(0x011B))
        {
            RationalEntry yResolution = new RationalEntry(0x011B);
            yResolution.bt_ = new Rational[] { new Rational(96u) };
            mainEntries.Add(yResolution);
        }
        if (!((EntryStore)this).d(0x0128))
        {
            ShortEntry resolutionUnit = new ShortEntry(0x0128);
            resolutionUnit.Values = new ushort[] { 2 };
            mainEntries.Add(resolutionUnit);
        }
        if (!((EntryStore)this).d(0x0213))
        {
            ShortEntry positioning = new ShortEntry(0x0213);
            positioning.Values = new ushort[] { 1 };
            mainEntries.Add(positioning);
        }
        if (!((EntryStore)this).d(0x9000))
        {
            ByteEntry2 exifVersion = new ByteEntry2(0x9000);
            // The byte values are the character codes of '0', '2', '3' and '0', in that order.
            exifVersion.d = new byte[] { (byte)'0', (byte)'2', (byte)'3', (byte)'0' };
            exifEntries.Add(exifVersion);
        }
        if (!((EntryStore)this).d(0x9101))
        {
            ByteEntry2 componentsConfiguration = new ByteEntry2(0x9101);
            componentsConfiguration.d = new byte[] { 1, 2, 3, 0 };
            exifEntries.Add(componentsConfiguration);
        }
        if (!((EntryStore)this).d(0xA001))
        {
            ShortEntry colorSpace = new ShortEntry(0xA001);
            colorSpace.Values = new ushort[] { 1 };
            exifEntries.Add(colorSpace);
        }
    }
}


// ---------------------------------------------------------------------------
// ExifEntryWriter : RecordWriterBase
// ---------------------------------------------------------------------------

internal sealed class ExifEntryWriter : RecordWriterBase
{
    public ExifEntryWriter() { }

    internal override void WriteEntry(Record3 record, BinaryWriter writer)
    {
        // The cast throws InvalidCastException for any Record3 that is not an ExifEntry.
        ExifEntry entry = (ExifEntry)record;
        // jtv() is written first and the encoded d() payload follows, so that order fixes the byte
        // layout. A new BlockEncoder is created for each entry.
        writer.Write(entry.jtv());
        new BlockEncoder().vUYiFd(entry.d(), writer);
    }
}


// ---------------------------------------------------------------------------
// BinaryWriteHelpers2  — static writer helpers
// ---------------------------------------------------------------------------

internal static class BinaryWriteHelpers2
{
    // Write array of records via a shared writer.
    internal static void WriteEntries(ColorBrushSource[] records, BinaryWriter writer)
    {
        // One DirectoryWriter serves every record. An empty array writes nothing, and a null array
        // throws when Length is read.
        DirectoryWriter recordWriter = new DirectoryWriter();
        for (int i = 0; i < records.Length; i++)
            recordWriter.vUYiFd(records[i], writer);
    }

    // Write one header packed as Int32.
    internal static void WriteTagHeader(Header3 header, BinaryWriter writer)
    {
        // Shift binds tighter than |, so this is (d() << 12) | mdi(). Example: d()=3 and mdi()=5
        // give 12288 | 5 = 12293. The two values stay separable only while mdi() is below 4096.
        // BinaryWriter writes the int as four little-endian bytes.
        int packed = header.d() << 12 | (int)header.mdi();
        writer.Write(packed);
    }

    // Write each pair.
    internal static void WriteUnsignedRationals(Int16Pair[] pairs, BinaryWriter writer)
    {
        for (int i = 0; i < pairs.Length; i++)
        {
            // This helper writes d() before v(), while the two helpers below write v() first, so
            // the pair layouts differ.
            writer.Write(pairs[i].d());
            writer.Write(pairs[i].v());
        }
    }

    // Write each pair.
    internal static void WriteSignedRationals(Int32Pair[] pairs, BinaryWriter writer)
    {
        for (int i = 0; i < pairs.Length; i++)
        {
            writer.Write(pairs[i].v());
            writer.Write(pairs[i].d());
        }
    }

    // Write each pair.
    internal static void WriteRationalPairs(RationalPairEntry[] pairs, BinaryWriter writer)
    {
        for (int i = 0; i < pairs.Length; i++)
        {
            writer.Write(pairs[i].v());
            writer.Write(pairs[i].d());
        }
    }

    // Write array of records via a shared writer.
    internal static void WriteLongEntries(ExtendedPayload[] records, BinaryWriter writer)
    {
        // A single LongEntryWriter is reused for all records, in index order.
        LongEntryWriter recordWriter = new LongEntryWriter();
        for (int i = 0; i < records.Length; i++)
            recordWriter.vUYiFd(records[i], writer);
    }

    // Write array of records via a shared writer.
    internal static void WriteOffsetEntries(ByteArray[] records, BinaryWriter writer)
    {
        // Unlike the other array helpers, this one calls WriteFields on its writer rather than
        // vUYiFd.
        HeaderWriter3 recordWriter = new HeaderWriter3();
        for (int i = 0; i < records.Length; i++)
            recordWriter.WriteFields(records[i], writer);
    }
}
