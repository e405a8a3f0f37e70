/*
 * Collects unrelated pieces of format handling. A TIFF image class picks a loader for its layout
 * and hands it to TileProcessor for the requested rectangle, as ARGB or raw data. A decoder
 * subclass walks a directory cursor, decoding rows and reporting header errors. A helper reads and
 * writes a pixel format descriptor field by field, and a static class holds two decoded labels.
 */
using System.IO;
using Newtonsoft.Json;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Tiff.FileManagement;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class TiffRasterLoader : TiffImageBase
{
    public byte[] GetOptionBytes() => Options.GetExportOptionsData();

    public override void ReadPartialArgb32(TiffStreamReader actStreamContainer, Rectangle destRect, IPartialArgb32PixelLoader partialArgb32PixelLoader)
    {
        IRegionInvalidator readOptions;
        // A non-tiled TIFF is stored in strips, so the two branches choose a loader for strip or
        // tile layout. Everything after the branch works through the shared IRegionInvalidator
        // interface.
        if (!IsTiled)
        {
            var spp = new TiffTileLoader6(this, actStreamContainer, partialArgb32PixelLoader, GetOptionBytes());
            readOptions = spp;
        }
        else
        {
            var spp = new TiffTileReader3(this, actStreamContainer, partialArgb32PixelLoader, GetOptionBytes());
            readOptions = spp;
        }
        // The memory manager is attached only when the chosen loader implements IPixelSource; the
        // raw-data path passes it to the loader constructors instead.
        if (readOptions is IPixelSource cacheManageable)
        {
            cacheManageable.MemoryMgr = Frame.GetMemoryManager();
        }
        // The explicit cast throws InvalidCastException if the load options object does not
        // implement IProgressSource2.
        TileProcessor.Process(destRect, readOptions, (IProgressSource2)GetLoadOptions());
    }

    public override void ReadPartialRawData(TiffStreamReader actStreamContainer, Rectangle destRect, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader)
    {
        IRegionInvalidator readOptions;
        if (!IsTiled)
        {
            var spp = new TiffTileLoader4(this, actStreamContainer, GetOptionBytes(), rawDataSettings, rawDataLoader, Frame.GetMemoryManager());
            readOptions = spp;
        }
        else
        {
            // Only the tiled raw loader also receives the image's own SelfRawDataSettings next to
            // the caller's settings.
            var spp = new TiffTileLoader2(this, actStreamContainer, GetOptionBytes(), SelfRawDataSettings, rawDataSettings, rawDataLoader, Frame.GetMemoryManager());
            readOptions = spp;
        }
        TileProcessor.Process(destRect, readOptions, (IProgressSource2)GetLoadOptions());
    }
}

internal sealed class PendingOperationProcessor : CcittDecoderBase
{
    /// <summary>
    /// The valid and IFD-loaded flags are read once before the loop, so changes to them while rows
    /// are decoded are not seen.
    /// </summary>
    protected override void FinishRead()
    {
        ChangeCursor cursor = GetDirectory();
        bool isValid = GetValid();
        bool isIfdLoaded = GetIsIfdLoaded();
        while (cursor.MoveNext())
        {
            // A pending entry is released and TryAdvance is called, but the entry then falls
            // through to the checks below and can still reach DecodeRow.
            if (cursor.IsPending())
            {
                cursor.Release();
                TryAdvance();
            }

            // When a code header is not set, its text is reported and continue skips DecodeRow for
            // this entry only; the loop goes on.
            if (isIfdLoaded && cursor.IsRegular() && !isValid)
            {
                TextSetting errorValue = TileReader.ReadCodeHeader(ThreadHelper);
                if (!errorValue.IsSet)
                {
                    ReportError(errorValue.Text);
                    continue;
                }
            }

            DecodeRow();
        }
    }
}

internal sealed class EmfPixelFormatIO
{
    /// <summary>
    /// Reads a fixed 40-byte layout in order: two 16-bit values, one 32-bit flag word, twenty
    /// single bytes, then three 32-bit masks, all little-endian as BinaryReader always reads.
    /// </summary>
    public static EmfPixelFormatDescriptor ReadPixelFormatDescriptor(BinaryReader reader)
    {
        var dfd = new EmfPixelFormatDescriptor();
        dfd.NSize = reader.ReadInt16();
        dfd.NVersion = reader.ReadInt16();
        dfd.DwFlags = reader.ReadInt32();
        dfd.IPixelType = reader.ReadByte();
        dfd.CColorBits = reader.ReadByte();
        dfd.CRedBits = reader.ReadByte();
        dfd.CRedShift = reader.ReadByte();
        dfd.CGreenBits = reader.ReadByte();
        dfd.CGreenShift = reader.ReadByte();
        dfd.CBlueBits = reader.ReadByte();
        dfd.CBlueShift = reader.ReadByte();
        dfd.CAlphaBits = reader.ReadByte();
        dfd.CAlphaShift = reader.ReadByte();
        dfd.CAccumBits = reader.ReadByte();
        dfd.CAccumRedBits = reader.ReadByte();
        dfd.CAccumGreenBits = reader.ReadByte();
        dfd.CAccumBlueBits = reader.ReadByte();
        dfd.CAccumAlphaBits = reader.ReadByte();
        dfd.CDepthBits = reader.ReadByte();
        dfd.CStencilBits = reader.ReadByte();
        dfd.CAuxBuffers = reader.ReadByte();
        dfd.ILayerType = reader.ReadByte();
        dfd.BReserved = reader.ReadByte();
        dfd.DwLayerMask = reader.ReadInt32();
        dfd.DwVisibleMask = reader.ReadInt32();
        dfd.DwDamageMask = reader.ReadInt32();

        return dfd;
    }

    /// <summary>
    /// Writes the fields in the reader's order. The byte widths match only if each property's
    /// declared type selects the matching Write overload.
    /// </summary>
    public static void WritePixelFormatDescriptor(BinaryWriter writer, EmfPixelFormatDescriptor d)
    {
        writer.Write(d.NSize);
        writer.Write(d.NVersion);
        writer.Write(d.DwFlags);
        writer.Write(d.IPixelType);
        writer.Write(d.CColorBits);
        writer.Write(d.CRedBits);
        writer.Write(d.CRedShift);
        writer.Write(d.CGreenBits);
        writer.Write(d.CGreenShift);
        writer.Write(d.CBlueBits);
        writer.Write(d.CBlueShift);
        writer.Write(d.CAlphaBits);
        writer.Write(d.CAlphaShift);
        writer.Write(d.CAccumBits);
        writer.Write(d.CAccumRedBits);
        writer.Write(d.CAccumGreenBits);
        writer.Write(d.CAccumBlueBits);
        writer.Write(d.CAccumAlphaBits);
        writer.Write(d.CDepthBits);
        writer.Write(d.CStencilBits);
        writer.Write(d.CAuxBuffers);
        writer.Write(d.ILayerType);
        writer.Write(d.BReserved);
        writer.Write(d.DwLayerMask);
        writer.Write(d.DwVisibleMask);
        writer.Write(d.DwDamageMask);
    }
}

/// <summary>
/// Both labels are decoded once, during type initialization.
/// </summary>
internal static class ResourceLabels
{
    public static string PrimaryLabel = StringDecoder.DecodeString(312691829);
    public static string SecondaryLabel = StringDecoder.DecodeString(312691721);
}
