/*
 * Loads WMF images from a stream. Load validates the header, measures the drawing with a
 * rasterizer and fills in missing frame and canvas data. ReadRecords and ReadRecord read the
 * record list. All methods share one reader, and the saved position lets record reading leave the
 * stream where it found it. ReadRecord stops once the previous record had type 0 or too few bytes
 * remain.
 */
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.ImageOptions;

internal sealed class WmfImageLoader2 : ImageLoaderBase2
{
    private WmfRecord lastRecord;
    private readonly WmfReader reader;
    private long position;
    private bool endOfRecords;

    public WmfImageLoader2(System.IO.Stream stream)
        : base(stream)
    {
        this.reader = new WmfReader(stream);
    }

    public bool IsEndOfRecords()
    {
        return this.endOfRecords;
    }

    public void SetEndOfRecords(bool value)
    {
        this.endOfRecords = value;
    }

    public override MetaImage Load()
    {
        WmfReader reader = this.reader;
        WmfImage image = new WmfImage();
        image.SetSourceStream(reader.Stream());
        WmfHeader header = image.Header;
        if (!reader.ReadHeader(header, false))
        {
            throw new ImageLoadException(StringDecoder.DecodeString(312921248));
        }

        // The reader is reset before the rasterizer measures the drawing. The position after the
        // header is saved here and restored after RenderBounds.
        long headerEnd = reader.GetPosition();
        reader.Reset();
        WmfRasterizer2 rasterizer = new WmfRasterizer2(image, new BitmapRenderer(header, new VectorRasterizationOptions()));
        Rectangle bounds = rasterizer.RenderBounds();
        reader.Stream().Position = headerEnd;

        // A visible drawing without a special header takes its frame origin from the renderer's
        // window origin and keeps the old frame size.
        if (rasterizer.GetVisible() && !header.IsSpecialHeader)
        {
            bounds.Location = GeometryConverter2.FromDrawing(rasterizer.GetRenderer().CurrentState().OrgWindow);
            header.SpecialHeader.Frame = new Rectangle(bounds.Location, header.SpecialHeader.Frame.Size);
        }

        // With a zero width or height, frame and canvas come from the measured bounds and Inch is
        // set to 96. The canvas uses absolute values, so a bounds width of -200 gives 200.
        if (header.Width == 0 || header.Height == 0)
        {
            if (rasterizer.IsLocked())
            {
                bounds.Size = GeometryConverter2.FromDrawing(rasterizer.GetRenderer().CurrentState().ExtWindow);
            }

            header.SpecialHeader.Inch = (int)System.Math.Round(96d);
            header.SpecialHeader.Frame = bounds;
            image.Header.SpecialHeader.SetTextMapMode(rasterizer.GetRenderer().CurrentState().MapMode == EmfMapMode.MM_TEXT && !rasterizer.GetVisible());
            header.SpecialHeader.CanvasSize = new Size(System.Math.Abs(bounds.Width), System.Math.Abs(bounds.Height));
        }

        return image;
    }

    public void ReadRecords(WmfImage image)
    {
        this.position = this.reader.Stream().Position;
        WmfObject record = null;
        this.reader.Reset();
        // The loop ends after adding the WmfEof record or when ReadRecord returns null; the stream
        // position is restored afterwards.
        while (!(record is WmfEof))
        {
            record = this.ReadRecord();
            if (record == null)
            {
                break;
            }

            image.Records.Add(record);
        }

        this.reader.Stream().Position = this.position;
    }

    public void Reset()
    {
        this.reader.Reset();
        this.SetEndOfRecords(false);
        this.position = this.reader.Stream().Position;
    }

    public void RestorePosition()
    {
        this.reader.Stream().Position = this.position;
    }

    public WmfObject ReadRecord()
    {
        if (this.lastRecord != null && this.lastRecord.RecordType == 0)
        {
            this.SetEndOfRecords(true);
            return null;
        }

        WmfReader reader = this.reader;
        // Marks where this record starts so the bytes its reader consumes can be measured
        // afterwards.
        reader.SetOffset(reader.GetPosition());
        WmfRecord record = reader.ReadRecord();
        long size = RecordHelpers.GetRecordSize(record);
        if (!reader.CanReadBytes(size))
        {
            this.SetEndOfRecords(true);
            return null;
        }

        WmfObject wmfObject = WmfRecordRegistry.CreateRecordObject(record);
        WmfRecordFactory.CreateRecord(wmfObject).Read(wmfObject, reader, record);
        // Skips whatever the record reader left unread: with a record size of 20 and 14 bytes
        // consumed, the stream moves 6 bytes forward.
        long remaining = size - (reader.GetPosition() - reader.GetOffset());
        if (remaining != 0L)
        {
            reader.Stream().Seek(remaining, SelneNo.SeekOrigin.Current);
        }

        this.lastRecord = record;
        return wmfObject;
    }

    public override bool TryLoad(LoadOptions loadOptions)
    {
        // Null options keep the check non-strict, and only DataRecoveryMode.None makes it strict.
        // No header object is filled here.
        bool strict = false;
        if (loadOptions != null)
        {
            strict = loadOptions.DataRecoveryMode == DataRecoveryMode.None;
        }

        return this.reader.ReadHeader(null, strict);
    }
}
