/*
 * Reads a block stream one record at a time through a single BinaryStreamReader2. Each record
 * becomes an element from TypeRegistry and is filled by its serializer. The stream's format header
 * is reported as a CachedRasterImage. GetFormatInfo reads that header, and when it has no width or
 * height, derives bounds with a ViewportRenderer2. ReadAllObjects saves the container position
 * before resetting and restores it afterwards. Initialize resets first and saves the position it
 * lands on, for RestorePosition to return to.
 */
using System.IO;

/// <summary>Reads the drawing objects of a block stream one by one.</summary>
internal sealed class CadBlockStreamReader : StreamHandlerBase
{
    /// <summary>
    /// The record read last. ReadNextObject checks its block value to decide whether another record
    /// follows, and ReadAllObjects clears it to start over.
    /// </summary>
    private PositionedRecord lastRecord;
    private readonly BinaryStreamReader2 reader;
    private long savedPosition;
    private bool endReached;

    public CadBlockStreamReader(Stream stream)
        : base(stream)
    {
        this.reader = new BinaryStreamReader2(stream);
    }

    public bool GetEndReached()
    {
        return this.endReached;
    }

    public void SetEndReached(bool value)
    {
        this.endReached = value;
    }

    public override DrawableElement GetFormatInfo()
    {
        CachedRasterImage image = new CachedRasterImage();
        image.DataStreamContainer = this.reader.GetContainer();
        if (!this.reader.ReadHeader(image.GetInnerImage(), false))
        {
            throw new ZenviNor.CadExceptions.ImageLoadException(ResourceStrings2.GetString(-923761169));
        }

        if (image.GetInnerImage().GetWidth() == 0 || image.GetInnerImage().GetHeight() == 0)
        {
            // The reader is reset before the renderer computes bounds. The position reached after
            // the header is kept here and restored at the end, so later reads continue after the
            // header.
            long position = this.reader.GetPosition();
            this.reader.Reset();
            ViewportRenderer2 renderer = new ViewportRenderer2(image, new DrawingCanvas(image.GetInnerImage()));
            ZenviNor.Rectangle bounds = renderer.ComputeBounds();
            if (renderer.GetAntialias())
            {
                bounds.Location = GeometryConverter3.ToAspose(renderer.GetBrush().GetRenderContext().GetOrigin());
            }

            if (renderer.GetClipEnabled())
            {
                bounds.Size = GeometryConverter3.ToAspose(renderer.GetBrush().GetRenderContext().GetExtent());
            }

            // A negative width is made positive and the left edge is moved by Width + 1: X 50 with
            // Width −100 becomes X −49 with Width 100. Height below follows the same rule.
            if (bounds.Width < 0)
            {
                bounds.Offset(bounds.Width + 1, 0);
                bounds.Width = -bounds.Width;
            }

            if (bounds.Height < 0)
            {
                bounds.Offset(0, bounds.Height + 1);
                bounds.Height = -bounds.Height;
            }

            image.GetInnerImage().GetHeader().SetResolution(96);
            image.GetInnerImage().GetHeader().SetBounds(bounds);
            image.GetInnerImage().GetHeader().SetSize(new ZenviNor.Size(bounds.Width, bounds.Height));
            this.reader.GetContainer().Position = position;
        }

        return image;
    }

    public void ReadAllObjects(CachedRasterImage image)
    {
        this.savedPosition = this.reader.GetContainer().Position;
        Element5 element = null;
        this.reader.Reset();
        this.lastRecord = null;
        while (!(element is EndMarker))
        {
            element = this.ReadNextObject();
            image.GetSettings().Add(element);
        }

        this.reader.GetContainer().Position = this.savedPosition;
    }

    public void Initialize()
    {
        this.reader.Reset();
        this.SetEndReached(false);
        this.savedPosition = this.reader.GetContainer().Position;
    }

    public void RestorePosition()
    {
        this.reader.GetContainer().Position = this.savedPosition;
    }

    public Element5 ReadNextObject()
    {
        // Once the previous record's block value, cast to short, is zero, no more records are
        // read: the call sets endReached and returns null.
        if (this.lastRecord == null || (short)this.lastRecord.GetBlock() != 0)
        {
            this.reader.SetMarker(this.reader.GetPosition());
            PositionedRecord record = this.reader.ReadMetadata();
            Element5 element = TypeRegistry.Create(record);
            SerializerMap.CreateSerializer(element).Load(element, this.reader, record);
            // The serializer may read fewer or more bytes than RecordSizeHelper.GetDoubleLength
            // gives for the record, so the stream is moved by the difference from the marker. If
            // 32 of 40 bytes were read, it skips 8; a negative difference seeks back.
            int remaining = (int)(RecordSizeHelper.GetDoubleLength(record) - (this.reader.GetPosition() - this.reader.GetMarker()));
            if (remaining != 0)
            {
                this.reader.GetContainer().Seek(remaining, ZenviNor.SeekOrigin.Current);
            }

            this.lastRecord = record;
            return element;
        }

        this.SetEndReached(true);
        return null;
    }

    public override bool CanHandle(EntityAppearance appearance)
    {
        bool useDefault = false;
        if (appearance != null)
        {
            // A null appearance passes false. Otherwise true is passed only when the line weight
            // equals PhotometricType.Default. No image is given, so only the header check runs.
            useDefault = appearance.GetLineWeight() == PhotometricType.Default;
        }

        return this.reader.ReadHeader(null, useDefault);
    }
}
