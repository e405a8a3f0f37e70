using System;
using System.IO;
using System.Text;

/// <summary>
/// Represents an EMF image that is stored in memory.
/// </summary>
internal sealed class EmfDocument : DocumentFile
{
    private LabeledDataEntry metafile;
    private DocumentObjectStore displayContext;

    /// <summary>
    /// Initializes a new instance of the <see cref="EmfDocument"/> class.
    /// Default ratio is (width X 100) / (horizontal resolution of drawing)
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    public EmfDocument(int width, int height)
        : base(width, height)
    {
        // The header record is created and added first, so it always sits at index zero of the
        // record list.
        this.metafile = new LabeledDataEntry(this);
        this.metafile.SetBounds(EmfRecordType.EmfHeader);
        this.metafile.SetRevision(88);
        this.metafile.SetMetadata(new PageSetup());

        this.metafile.GetMetadata().SetHeader(new GridBox());
        this.metafile.GetMetadata().SetOrientation(MetafileSignature.ENHMETA_SIGNATURE);
        this.metafile.GetMetadata().SetScale(65536u);
        this.metafile.GetMetadata().SetDpi(88u);
        this.metafile.GetMetadata().SetOffset(1u);
        this.metafile.GetMetadata().SetFlags(1);
        this.metafile.GetMetadata().SetLevel(0);
        this.metafile.GetMetadata().SetLeft(0u);
        this.metafile.GetMetadata().SetRight(0u);
        this.metafile.GetMetadata().SetTop(0u);
        this.metafile.GetMetadata().SetOrigin(new PairSize(1600u, 900u));
        this.metafile.GetMetadata().SetExtent(TextLayout2.PointsToMillimeters(this.metafile.GetMetadata().GetOrigin()));
        // Footer holds the frame in hundredths of a millimetre, scaled from the pixel size by
        // extent over origin, minus 35 on each axis.
        this.metafile.GetMetadata().SetFooter(new GridBox(0, 0, Convert.ToInt32((100 * (float)this.metafile.GetMetadata().GetExtent().GetWidth() * width / (float)this.metafile.GetMetadata().GetOrigin().GetWidth()) - 35),
            Convert.ToInt32((100 * (float)this.metafile.GetMetadata().GetExtent().GetHeight() * height / (float)this.metafile.GetMetadata().GetOrigin().GetHeight())) - 35));
        // Each record is followed by an UpdateHeader call so that its offset and the running
        // totals are current before the next one is added.
        this.GetState().Add(this.metafile);

        // After the first update the header's offset holds one record and its dpi field holds 88.
        this.UpdateHeader();

        // This comment record carries the extended-format header as its single item.
        EntityListRecord record = new EntityListRecord();
        record.SetRevision(44);
        record.SetCommentIdentifier(32u);

        record.SetKind(EmfCommentRecord.EmfCommentType.EMR_COMMENT_EMFPLUS);

        EmfPlusHeaderState plusHeader = new EmfPlusHeaderState();
        PacketHeader3 plusHeaderPacket = plusHeader;

        plusHeaderPacket.SetRecordFlags(0);
        // The header packet declares 28 bytes, with its data starting 16 bytes in.
        plusHeaderPacket.SetSize(28);
        plusHeaderPacket.SetOffset(16);
        // Not persistent here, so CreateMetadata reports plain EmfPlus rather than EmfPlusDual
        // when this header is the first display object.
        plusHeader.SetPersistent(false);
        plusHeader.SetEmbedded(true);
        plusHeader.SetFlags(1u);
        plusHeader.SetKind(96);
        plusHeader.SetSize(96);

        plusHeader.SetPayload(new EmfPlusHeaderRecord());
        record.SetItems(new PacketHeader3[] { plusHeader });

        this.GetState().Add(record);
        this.UpdateHeader();

        // The second comment record carries the extended-format end-of-file packet, declared at 12
        // bytes.
        record = new EntityListRecord();
        record.SetRevision(28);
        record.SetCommentIdentifier(16u);
        record.SetKind(EmfCommentRecord.EmfCommentType.EMR_COMMENT_EMFPLUS);

        EndOfFileRecord eofRecord = new EndOfFileRecord();

        eofRecord.SetRecordFlags(0);
        eofRecord.SetSize(12);

        record.SetItems(new PacketHeader3[] { eofRecord });

        this.GetState().Add(record);
        this.UpdateHeader();

        // The standard end-of-file record must be last; its revision and flags are both set to 20.
        RasterData emfEof = new RasterData(this);
        emfEof.SetBounds(EmfRecordType.EmfEof);
        emfEof.SetRevision(20);
        emfEof.SetWidth(0u);
        emfEof.SetHeight(0u);
        emfEof.SetFlags(20u);

        this.GetState().Add(emfEof);

        // With all four records added, the revisions sum to 88 + 44 + 28 + 20 = 180, which becomes
        // the header total.
        this.UpdateHeader();
    }

    /// <summary>
    /// Returns a object that can be used to draw and modify images.
    /// </summary>
    /// <returns></returns>
    /// <exception cref="ArgumentException">Thrown when the document holds more than four records.</exception>
    public override Canvas3 GetMatrix()
    {
        // A freshly built document holds exactly four records; any more means drawing has already
        // been recorded, and a second canvas is refused.
        if (this.GetState().Count > 4)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923735975));
        }
        return new RecordingGraphicsContext(this);
    }

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    /// <returns>
    /// The bounds.
    /// </returns>
    public override IntRectangle GetBounds()
    {
        return this.metafile.GetMetadata().GetHeader().ToRectangle();
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <returns>
    /// The width.
    /// </returns>
    public override int GetWidth()
    {
        // int.MinValue marks the case where there is no header or no metadata to read the size
        // from.
        int width = int.MinValue;
        if (this.GetMetafile() != null)
        {
            if (this.GetMetafile().GetMetadata() != null)
            {
                width = this.GetMetafile().GetMetadata().GetBounds().GetWidth();
            }
        }
        return width;
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    /// <returns>
    /// The height.
    /// </returns>
    public override int GetHeight()
    {
        int height = int.MinValue;
        if (this.GetMetafile() != null)
        {
            if (this.GetMetafile().GetMetadata() != null)
            {
                height = this.GetMetafile().GetMetadata().GetBounds().GetHeight();
            }
        }
        return height;
    }

    /// <summary>
    /// Gets the left.
    /// </summary>
    /// <returns>
    /// The left.
    /// </returns>
    public override int GetX()
    {
        int left = int.MinValue;
        if (this.GetMetafile() != null)
        {
            if (this.GetMetafile().GetMetadata() != null)
            {
                left = this.GetMetafile().GetMetadata().GetBounds().GetX();
            }
        }
        return left;
    }

    /// <summary>
    /// Gets the top.
    /// </summary>
    /// <returns>
    /// The top.
    /// </returns>
    public override int GetY()
    {
        int top = int.MinValue;
        if (this.GetMetafile() != null)
        {
            if (this.GetMetafile().GetMetadata() != null)
            {
                top = this.GetMetafile().GetMetadata().GetBounds().GetY();
            }
        }
        return top;
    }

    /// <summary>
    /// Gets the dpi x.
    /// </summary>
    /// <returns>
    /// The dpi x.
    /// </returns>
    public override float GetAngle()
    {
        // Origin is in points and extent in millimetres, so 25.4 × origin / extent gives dots per
        // inch; for example 25.4 × 1600 / extent width.
        float dpi = 25.4F * (float)this.metafile.GetMetadata().GetOrigin().GetWidth();
        dpi = dpi / (float)this.metafile.GetMetadata().GetExtent().GetWidth();
        return dpi;
    }

    /// <summary>
    /// Gets the dpi y.
    /// </summary>
    /// <returns>
    /// The dpi y.
    /// </returns>
    public override float GetOpacity()
    {
        float dpi = 25.4F * (float)this.metafile.GetMetadata().GetOrigin().GetHeight();
        dpi = dpi / (float)this.metafile.GetMetadata().GetExtent().GetHeight();
        return dpi;
    }

    /// <summary>
    /// Gets the type of the metafile.
    /// </summary>
    /// <returns>
    /// The type of the metafile.
    /// </returns>
    public override ColorMode8 CreateMetadata()
    {
        // With no display context, or one without a first object, the document counts as a plain
        // metafile.
        if (this.GetDisplayContext() != null)
        {
            if (this.GetDisplayContext().GetFirstObject() != null)
            {
                if (this.GetDisplayContext().GetFirstObject().IsPersistent())
                {
                    return ColorMode8.EmfPlusDual;
                }

                return ColorMode8.EmfPlus;
            }
        }

        return ColorMode8.Emf;
    }

    /// <summary>
    /// Gets the header.
    /// </summary>
    /// <returns>
    /// The header.
    /// </returns>
    public LabeledDataEntry GetMetafile()
    {
        return this.metafile;
    }

    /// <summary>
    /// Sets the header.
    /// </summary>
    /// <param name="value">The header.</param>
    public void SetMetafile(LabeledDataEntry value)
    {
        this.metafile = value;
    }

    internal DocumentObjectStore GetDisplayContext()
    {
        return this.displayContext;
    }

    internal void SetDisplayContext(DocumentObjectStore value)
    {
        this.displayContext = value;
    }

    /// <summary>
    /// Saves this image to the specified stream.
    /// </summary>
    /// <param name="stream">A <see cref="T:System.IO.Stream"/> used to store the image data.</param>
    public override void LoadStream(Stream stream)
    {
        // Offsets and totals are refreshed before writing so the saved header matches the current
        // record list.
        this.UpdateHeader();

        RecordListWriter writer = new RecordListWriter(stream);
        writer.Save(this);
    }

    /// <summary>
    /// Updates the record count, the record offsets and the total size in the header.
    /// </summary>
    internal void UpdateHeader()
    {
        int counter = 0;
        // The offset field in the metadata holds the record count, not a byte position.
        this.GetMetafile().GetMetadata().SetOffset((uint)this.GetState().Count);

        // Each record's timestamp is set to the running sum of the revisions before it; for
        // revisions 88, 44, 28, 20 the offsets are 0, 88, 132, 160.
        for (int i = 0; i < this.GetState().Count; i++)
        {
            // Every entry in the record list must be a FileCacheKey, or this cast throws.
            FileCacheKey rec = (FileCacheKey)this.GetState()[i];
            rec.SetTimestamp(counter);
            counter += rec.GetRevision();
        }

        // The dpi field receives the total of all record revisions.
        this.GetMetafile().GetMetadata().SetDpi((uint)counter);
    }

    /// <summary>
    /// Renders the document to a raster image.
    /// </summary>
    /// <returns></returns>
    public override RasterImage3 GetDocument()
    {
        return new MetafileRasterizer(this, RenderSettings10.GetInstance()).Render();
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();

        foreach (FileCacheKey record in this.GetState())
        {
            stringBuilder.AppendLine(record.ToString());
        }

        return stringBuilder.ToString();
    }
}
