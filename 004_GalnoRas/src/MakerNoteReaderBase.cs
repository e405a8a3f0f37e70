/*
 * Serves as the base for readers of a maker-note block held in a byte array. The constructor
 * records the byte order, the block and its base offset, then opens a memory stream and a codec
 * over it for subclasses. A subclass says whether a maker note exists and builds the package;
 * GetMakerNotePackage calls the builder only in that case. Dispose closes the stream.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Exif.MakerNote;

internal abstract class MakerNoteReaderBase : IMakerNoteReader, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Stream stream;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BinaryCodec reader;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool bigEndian;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] rawData;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private uint dataOffset;

    public abstract bool GetHasMakerNote();

    protected abstract MakerNotePackage CreateMakerNotePackage();

    protected MakerNoteReaderBase(bool bigEndian, byte[] data, uint baseOffset)
    {
        // Null data throws here, before the stream is created over it.
        Guard.ThrowIfNull(data, "data");
        SetBigEndian(bigEndian);
        SetRawData(data);
        SetDataOffset(baseOffset);
        SetStream(new MemoryStream(data));
        SetReader(new BinaryCodec(Encoding.UTF8, bigEndian));
    }

    protected Stream GetStream()
    {
        return stream;
    }

    private void SetStream(Stream a)
    {
        stream = a;
    }

    protected BinaryCodec GetReader()
    {
        return reader;
    }

    private void SetReader(BinaryCodec a)
    {
        reader = a;
    }

    public bool IsBigEndian()
    {
        return bigEndian;
    }

    private void SetBigEndian(bool a)
    {
        bigEndian = a;
    }

    public byte[] GetRawData()
    {
        return rawData;
    }

    private void SetRawData(byte[] a)
    {
        rawData = a;
    }

    public uint GetDataOffset()
    {
        return dataOffset;
    }

    private void SetDataOffset(uint a)
    {
        dataOffset = a;
    }

    protected ByteOrder GetByteOrder()
    {
        if (!IsBigEndian())
        {
            return ByteOrder.LittleEndian;
        }
        return ByteOrder.BigEndian;
    }

    public MakerNotePackage GetMakerNotePackage()
    {
        if (GetHasMakerNote())
        {
            return CreateMakerNotePackage();
        }
        // Null means the subclass reported no maker note; CreateMakerNotePackage is not called.
        return null;
    }

    public void Dispose()
    {
        DisposeCore(disposing: true);
        GC.SuppressFinalize(this);
    }

    protected TiffTag2[] ReadEntries(ICollection<TiffTag2> a, TiffReader b)
    {
        List<TiffTag2> list = new List<TiffTag2>();
        foreach (TiffTag2 item in a)
        {
            if (item.HasExternalData())
            {
                // Before the TiffReader loads the data, each tag with external data has its value
                // moved by the negated base offset. For example, with a base offset of 1000, a
                // stored 1200 is adjusted by −1000.
                TiffTagUtils.AddToValue(item, -(long)GetDataOffset(), (ByteConverter)GetReader());
                b.LoadTagData(item);
            }
            // Tags without external data are kept as they are, and the output keeps the input
            // order.
            list.Add(item);
        }
        return list.ToArray();
    }

    protected virtual void DisposeCore(bool disposing)
    {
        // Only managed disposal closes the stream, and a subclass override that skips this base
        // leaves the stream open.
        if (disposing)
        {
            GetStream().Dispose();
        }
    }
}
