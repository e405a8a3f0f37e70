using System;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Represents a vertex entity record with optional fields selected by a bit mask.
/// </summary>
internal sealed class MeshVertexSource2 : EntityBaseHandler
{
    private Cad3DPoint position;
    private double elevation;
    private double startWidth;
    private double endWidth;
    private double thickness;

    private short colorIndex;
    private short lineTypeIndex;
    private short layerIndex;
    private short plotStyleIndex;

    /// <summary>
    /// Initializes a new instance of the <see cref="MeshVertexSource2"/> class.
    /// </summary>
    /// <param name="super">Cad entity base.</param>
    /// <param name="type">Cad entity type.</param>
    /// <param name="reader">Entity data.</param>
    /// <param name="thumbnail">Object reader factory.</param>
    public MeshVertexSource2(CadEntityBase super, AcDbObjectType type, DimensionData reader, DwgObjectReaderFactory thumbnail)
        : base(super, type, reader, thumbnail)
    {
        // This point exists from construction so ReadEntityData can fill it without a null check.
        this.SetPosition(new Cad3DPoint());
    }

    /// <summary>
    /// Gets the position.
    /// </summary>
    /// <returns>Position.</returns>
    public Cad3DPoint GetPosition()
    {
        return this.position;
    }

    /// <summary>
    /// Sets the position.
    /// </summary>
    /// <param name="value">Position.</param>
    public void SetPosition(Cad3DPoint value)
    {
        this.position = value;
    }

    /// <summary>
    /// Gets the elevation.
    /// </summary>
    /// <returns>The elevation value.</returns>
    public double GetElevation()
    {
        return this.elevation;
    }

    /// <summary>
    /// Sets the elevation.
    /// </summary>
    /// <param name="value">The elevation value.</param>
    public void SetElevation(double value)
    {
        this.elevation = value;
    }

    /// <summary>
    /// Gets the start width.
    /// </summary>
    /// <returns>The start width value.</returns>
    public double GetStartWidth()
    {
        return this.startWidth;
    }

    /// <summary>
    /// Sets the start width.
    /// </summary>
    /// <param name="value">The start width value.</param>
    public void SetStartWidth(double value)
    {
        this.startWidth = value;
    }

    /// <summary>
    /// Gets the end width.
    /// </summary>
    /// <returns>End width.</returns>
    public double GetEndWidth()
    {
        return this.endWidth;
    }

    /// <summary>
    /// Sets the end width.
    /// </summary>
    /// <param name="value">End width.</param>
    public void SetEndWidth(double value)
    {
        this.endWidth = value;
    }

    /// <summary>
    /// Gets the flags.
    /// </summary>
    /// <returns>The flags value.</returns>
    public byte GetFlags19()
    {
        // This reads the base flag storage, the same value that SetFlags6 and ReadEntityData
        // write.
        return this.GetFlags();
    }

    /// <summary>
    /// Sets the flags.
    /// </summary>
    /// <param name="value">The flags value.</param>
    public void SetFlags6(byte value)
    {
        this.SetFlags(value);
    }

    /// <summary>
    /// Gets the thickness.
    /// </summary>
    /// <returns>Thickness.</returns>
    public double GetThickness()
    {
        return this.thickness;
    }

    /// <summary>
    /// Sets the thickness.
    /// </summary>
    /// <param name="value">Thickness.</param>
    public void SetThickness(double value)
    {
        this.thickness = value;
    }

    /// <summary>
    /// Gets the color index.
    /// </summary>
    /// <returns>Color index.</returns>
    public short GetColorIndex()
    {
        return this.colorIndex;
    }

    /// <summary>
    /// Sets the color index.
    /// </summary>
    /// <param name="value">Color index.</param>
    public void SetColorIndex(short value)
    {
        this.colorIndex = value;
    }

    /// <summary>
    /// Gets the line type index.
    /// </summary>
    /// <returns>Line type index.</returns>
    public short GetLineTypeIndex()
    {
        return this.lineTypeIndex;
    }

    /// <summary>
    /// Sets the line type index.
    /// </summary>
    /// <param name="value">Line type index.</param>
    public void SetLineTypeIndex(short value)
    {
        this.lineTypeIndex = value;
    }

    /// <summary>
    /// Gets the layer index.
    /// </summary>
    /// <returns>Layer index.</returns>
    public short GetLayerIndex()
    {
        return this.layerIndex;
    }

    /// <summary>
    /// Sets the layer index.
    /// </summary>
    /// <param name="value">Layer index.</param>
    public void SetLayerIndex(short value)
    {
        this.layerIndex = value;
    }

    /// <summary>
    /// Gets the plot style index.
    /// </summary>
    /// <returns>Plot style index.</returns>
    public short GetPlotStyleIndex()
    {
        return this.plotStyleIndex;
    }

    /// <summary>
    /// Sets the plot style index.
    /// </summary>
    /// <param name="value">Plot style index.</param>
    public void SetPlotStyleIndex(short value)
    {
        this.plotStyleIndex = value;
    }

    /// <summary>
    /// Reads the entity.
    /// </summary>
    /// <param name="objectVersion">Object version.</param>
    /// <param name="nums">Bit mask of the fields present in the entity.</param>
    /// <param name="num">Z coordinate for entity.</param>
    /// <param name="num1">Additional coordinate for entity.</param>
    /// <returns>True if the entity is read.</returns>
    protected override bool ReadEntityData(byte objectVersion, short nums, double num, double num1)
    {
        // The position is read only when bit 0x4000 is clear, the reverse of every other bit
        // below. When it is set, the point keeps whatever value it already held.
        if ((nums & 0x4000) == 0)
        {
            base.ReadPoint2D((Cad2DPoint)this.GetPosition());
            // Z is not read from the stream. It comes from the num argument, so only X and Y are
            // consumed here.
            this.GetPosition().Z = num;
        }

        // The checks must stay in this order, because each field present is read straight from the
        // stream after the previous one. Reordering them or skipping a set bit would misalign
        // every later field.
        if ((nums & 1) > 0)
        {
            this.SetElevation(base.ReadDouble());
        }

        if ((nums & 2) > 0)
        {
            this.SetStartWidth(base.ReadDouble());
        }

        if ((nums & 4) > 0)
        {
            this.SetEndWidth(base.ReadDouble());
        }

        if ((nums & 8) > 0)
        {
            // This is the same flag byte that MapEntity and CreateTrailingRecord use to choose the
            // vertex kind, so it must be read before either is called.
            this.SetFlags(base.ReadByte());
        }

        if ((nums & 16) > 0)
        {
            this.SetThickness(base.ReadDouble());
        }

        if ((nums & 32) > 0)
        {
            this.SetColorIndex(base.ReadShort());
        }

        if ((nums & 64) > 0)
        {
            this.SetLineTypeIndex(base.ReadShort());
        }

        if ((nums & 128) > 0)
        {
            this.SetLayerIndex(base.ReadShort());
        }

        if ((nums & 256) > 0)
        {
            this.SetPlotStyleIndex(base.ReadShort());
        }

        // Always reports success. Fields whose bits are clear keep their earlier values, which are
        // zero unless set before.
        return true;
    }

    /// <summary>
    /// Creates the vertex object for the entity and subscribes it to this record.
    /// </summary>
    /// <returns>The vertex object for the entity.</returns>
    public override DwgObjectReader MapEntity()
    {
        DwgObjectReader baseEntity;

        // Bit 0x80 takes precedence over 0x20. Within it, 0x40 picks 13 over 14. For example,
        // flags 0xA0 yield 14 and 0x20 is ignored, 0xC0 yields 13, 0x20 yields 11, and 0x00 yields
        // 10.
        if ((this.GetFlags() & 0x80) > 0)
        {
            if ((this.GetFlags() & 0x40) > 0)
            {
                baseEntity = this.GetDataHolder().Create(13, this.GetObjectHandle());
            }
            else
            {
                baseEntity = this.GetDataHolder().Create(14, this.GetObjectHandle());
            }
        }
        else if ((this.GetFlags() & 0x20) > 0)
        {
            baseEntity = this.GetDataHolder().Create(11, this.GetObjectHandle());
        }
        else
        {
            baseEntity = this.GetDataHolder().Create(10, this.GetObjectHandle());
        }

        // The cast through object throws if the created object is not a CadEntityHandler2.
        this.CopyPropertiesFrom((CadEntityHandler2)(object)baseEntity);
        // Only objects implementing IEventRegistrar are linked to this record. Any other object is
        // returned without a subscription.
        if ((object)baseEntity is IEventRegistrar registrar)
        {
            registrar.Subscribe(this);
        }

        return baseEntity;
    }

    /// <summary>
    /// Creates the vertex object for the entity and unsubscribes it from this record.
    /// </summary>
    /// <returns>The vertex object for the entity.</returns>
    public override DwgObjectReader CreateTrailingRecord()
    {
        DwgObjectReader baseEntity;

        // This selection must match the one in MapEntity, so that linking and unlinking act on the
        // same kind of object.
        if ((this.GetFlags() & 0x80) > 0)
        {
            if ((this.GetFlags() & 0x40) > 0)
            {
                baseEntity = this.GetDataHolder().Create(13, this.GetObjectHandle());
            }
            else
            {
                baseEntity = this.GetDataHolder().Create(14, this.GetObjectHandle());
            }
        }
        else if ((this.GetFlags() & 0x20) > 0)
        {
            baseEntity = this.GetDataHolder().Create(11, this.GetObjectHandle());
        }
        else
        {
            baseEntity = this.GetDataHolder().Create(10, this.GetObjectHandle());
        }

        // The properties are copied the same way as in MapEntity, so the unlinked object carries
        // the same data.
        this.CopyPropertiesFrom((CadEntityHandler2)(object)baseEntity);
        if ((object)baseEntity is IEventRegistrar registrar)
        {
            registrar.Unsubscribe(this);
        }

        return baseEntity;
    }
}
