/*
 * Reads and writes binary structures: an EMF multi-formats comment with its data blobs, a
 * fixed-layout header, and DICOM output. ReadMultiFormatsComment reads format descriptors first,
 * then seeks to each blob relative to the start of the record. DicomExporter keeps the bounds and
 * XMP tags from BeginSave. Its first ExportRaster call creates the writer, every call writes a
 * frame, and EndSave finishes the writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.ImageOptions;

internal sealed class EmfCommentReader2
{
    public EmfCommentReader2()
    {
    }

    public static EmfCommentMultiFormats ReadMultiFormatsComment(EmfRecord a, BinaryReader b, EmfCommentRecordType.CommentIdentifierEnum c, EmfEmrComment g)
    {
        // Format offsets are relative to the record start, which lies 8 bytes before the reader's
        // position on entry.
        long recordStart = b.BaseStream.Position - 8L;
        EmfCommentMultiFormats comment = new EmfCommentMultiFormats(a) { CommentIdentifier = c, PublicCommentIdentifier = g };
        comment.OutputRect = RectangleSerializer.ReadRectangle(b);
        int count = b.ReadInt32();
        // The count is checked against the bytes remaining, so a negative or impossible count
        // throws before the array is allocated.
        if (count < 0 || count > b.BaseStream.Length - b.BaseStream.Position)
        {
            throw new InvalidDataException();
        }

        EmfFormat[] formats = new EmfFormat[count];
        for (int i = 0; i < count; i++)
        {
            formats[i] = EmfFormatSerializer.ReadFormat(b);
        }

        Stream stream = b.BaseStream;
        byte[][] formatData = new byte[count][];
        for (int j = 0; j < count; j++)
        {
            long dataOffset = recordStart + (long)formats[j].OffData;
            long dataSize = (long)formats[j].SizeData;
            // Each blob must lie fully inside the stream. After the loop, the reader is left at
            // the end of the last blob read.
            if (dataOffset < 0L || dataOffset > stream.Length || dataSize < 0L || dataSize > stream.Length - dataOffset)
            {
                throw new InvalidDataException();
            }

            stream.Seek(dataOffset, SeekOrigin.Begin);
            formatData[j] = b.ReadBytes(formats[j].SizeData);
        }

        comment.AFormats = formats;
        comment.FormatData = formatData;
        return comment;
    }
}

internal sealed class TiffHeader
{
    private short byteOrder;
    private int firstIfdOffset;
    private short version;
    private short reserved;
    private int checksum;

    public TiffHeader()
    {
        // A new header starts with byte order 19778 and every other field at zero.
        this.ByteOrder2(19778);
    }

    public short ByteOrder2()
    {
        return this.byteOrder;
    }

    public void ByteOrder2(short a)
    {
        this.byteOrder = a;
    }

    public int FirstIfdOffset2()
    {
        return this.firstIfdOffset;
    }

    public void FirstIfdOffset2(int a)
    {
        this.firstIfdOffset = a;
    }

    public short Version2()
    {
        return this.version;
    }

    public void Version2(short a)
    {
        this.version = a;
    }

    public short Reserved()
    {
        return this.reserved;
    }

    public void Reserved(short a)
    {
        this.reserved = a;
    }

    public int Checksum2()
    {
        return this.checksum;
    }

    public void Checksum2(int a)
    {
        this.checksum = a;
    }

    internal void Write(BinaryWriter a)
    {
        // Fields are written as short, int, short, short, int, which is 14 bytes. The array
        // overload below writes them in the same order.
        a.Write(this.ByteOrder2());
        a.Write(this.FirstIfdOffset2());
        a.Write(this.Version2());
        a.Write(this.Reserved());
        a.Write(this.Checksum2());
    }

    internal void Write(byte[] a, ref int b)
    {
        // b is advanced past each field as it is written, so the caller's offset ends just after
        // the header.
        BmpCodec.WriteLittleEndian(a, ref b, this.ByteOrder2());
        BmpCodec.WriteLittleEndian(a, ref b, this.FirstIfdOffset2());
        BmpCodec.WriteLittleEndian(a, ref b, this.Version2());
        BmpCodec.WriteLittleEndian(a, ref b, this.Reserved());
        BmpCodec.WriteLittleEndian(a, ref b, this.Checksum2());
    }
}

internal sealed class UsageHolder2
{
    private IList<RequestLogEntry> usages;

    public UsageHolder2()
    {
        this.Usages = new List<RequestLogEntry>();
    }

    public UsageHolder2(List<RequestLogEntry> a)
    {
        // Stores the given list itself, so later changes to that list show through Usages.
        this.Usages = a;
    }

    public IList<RequestLogEntry> Usages
    {
        get
        {
            return this.usages;
        }

        set
        {
            this.usages = value;
        }
    }
}

internal sealed class DicomExporter : RasterizingExporter
{
    private DicomWriter writer;

    private Rectangle bounds;

    private List<ParameterBinding> tags;

    public DicomExporter()
    {
    }

    protected override string GetFormatName()
    {
        return StringTable.GetString(1522906976);
    }

    protected override bool CanSaveImage(Image a, ImageOptionsBase b)
    {
        // Direct image saving is refused, so all output goes through ExportRaster.
        return false;
    }

    protected override bool SupportsMultipleFrames()
    {
        return false;
    }

    protected override void WriteImage(Image a, Stream b, ImageOptionsBase c, Rectangle g)
    {
        throw new NotSupportedException();
    }

    protected override void BeginSave(Image a, Stream b, ImageOptionsBase c, RenderHost.ExportContext g, Rectangle l, bool n)
    {
        this.bounds = l;
        // tags stays unset when the options or their XMP data are null, and that value is then
        // passed to DicomWriter.
        if (c != null && c.XmpData != null)
        {
            this.tags = DicomOptionsHelper.ReadXmpDicomValues(c.XmpData);
        }
    }

    protected override void EndSave(bool a, RenderHost.ExportContext b)
    {
        this.writer.Finish();
    }

    protected override void ExportRaster(RenderHost.ExportContext a, RasterImage b, Stream c, ImageOptionsBase g, Rectangle l)
    {
        // Only the frame for which awyn returns 0 sets up the writer. Its rectangle is shifted by
        // the animation frame offset, and the bounds grow to include it. Example: bounds
        // 0,0,100,100 and a frame with right 120 and bottom 80 give a size of 120×100.
        if (a.awyn() == 0)
        {
            if (b is IAnimationFrame)
            {
                IAnimationFrame animationFrame = (IAnimationFrame)b;
                l = new Rectangle(l.Left + animationFrame.FrameLeft, l.Top + animationFrame.FrameTop, l.Width, l.Height);
            }

            if (l.Right > this.bounds.Right || l.Bottom > this.bounds.Bottom)
            {
                this.bounds = new Rectangle(this.bounds.Location, new Size(Math.Max(l.Right, this.bounds.Right) - this.bounds.Left, Math.Max(l.Bottom, this.bounds.Bottom) - this.bounds.Top));
            }

            DicomOptions options = DicomOptionsHelper.NormalizeDicomOptions(g as DicomOptions);
            this.writer = new DicomWriter(c, this.bounds, this.awxp().dobu(), options, a.awyj(), this.tags);
            this.writer.WriteElements(null);
        }

        // Every call writes its frame with the writer set up on the awyn 0 call.
        this.writer.WriteFrame(b);
    }
}
