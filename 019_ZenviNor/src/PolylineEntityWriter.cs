/*
 * Keeps a polyline's header fields and moves them through an optional-field block guarded by a bit
 * mask. The bits are 1 flags byte, 2 constant width, 4 elevation, 8 bulge flag, 16 width flag, 32
 * vertex id flag, 64 point flag and 128 extrusion flag. ComputeHeaderFlags sets a bit for each
 * nonzero field, WriteHeader writes the flagged fields in that bit order, and OnReadHeader reads
 * them back in the same order, so the three methods must stay in step. CreateEntityReader picks a
 * concrete reader from the stored flags, and LinkOwnerEntity feeds the entities that follow the
 * polyline into it.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;

/// <summary>
/// Represents DWG polyline entity data.
/// </summary>
internal sealed class PolylineEntityWriter : EntityBaseHandler
{

    #region Fields

    /// <summary>
    /// Typed copy of the flags byte; OnReadHeader sets it together with the base flags value.
    /// </summary>
    private CadPolylineFlag flags;
    private double constantWidth;
    private double elevation;
    private byte bugleFlag;
    private byte widthFlag;
    private byte vertexIdFlag;
    private byte pointFlag;
    private byte extrusionFlag;
    /// <summary>
    /// Filled from the extend argument when the header is read, and handed back through extend when
    /// flags are computed.
    /// </summary>
    private double thickness;

    #endregion

    public CadPolylineFlag GetFlag()
    {
        return this.flags;
    }

    public void SetFlag(CadPolylineFlag value)
    {
        this.flags = value;
    }

    public double GetConstantWidth()
    {
        return this.constantWidth;
    }

    public void SetConstantWidth(double value)
    {
        this.constantWidth = value;
    }

    public double GetElevation()
    {
        return this.elevation;
    }

    public void SetElevation(double value)
    {
        this.elevation = value;
    }

    public byte GetBugleFlag()
    {
        return this.bugleFlag;
    }

    public void SetBugleFlag(byte value)
    {
        this.bugleFlag = value;
    }

    public byte GetWidthFlag()
    {
        return this.widthFlag;
    }

    public void SetWidthFlag(byte value)
    {
        this.widthFlag = value;
    }

    public byte GetVertexIdFlag()
    {
        return this.vertexIdFlag;
    }

    public void SetVertexIdFlag(byte value)
    {
        this.vertexIdFlag = value;
    }

    public byte GetPointFlag()
    {
        return this.pointFlag;
    }

    public void SetPointFlag(byte value)
    {
        this.pointFlag = value;
    }

    public byte GetExtrusionFlag()
    {
        return this.extrusionFlag;
    }

    public void SetExtrusionFlag(byte value)
    {
        this.extrusionFlag = value;
    }

    public double GetThickness()
    {
        return this.thickness;
    }

    public void SetThickness(double value)
    {
        this.thickness = value;
    }

    #region Public Methods

    /// <inheritdoc />
    public override DwgObjectReader CreateEntityReader()
    {
        // Branches are tested in priority order: bit 64, then either bit of 48, then bit 8, then
        // the default. Flags of 72 (64 + 8) therefore take the first branch, and flags of 40 (32 +
        // 8) take the second.
        DwgObjectReader entityReader;
        if ((this.GetFlags() & 64) > 0)
        {
            entityReader = this.GetDataHolder().Create(29, this.GetEncoding());
        }
        else if ((this.GetFlags() & 48) > 0)
        {
            entityReader = this.GetDataHolder().Create(30, this.GetEncoding());
        }
        else if ((this.GetFlags() & 8) > 0)
        {
            entityReader = this.GetDataHolder().Create(16, this.GetEncoding());
        }
        else
        {
            entityReader = this.GetDataHolder().Create(15, this.GetEncoding());
        }

        // Copies this handler's state into the new reader before the reader is used.
        this.CopyPropertiesFrom((CadEntityHandler2)(object)entityReader);

        var registrar = entityReader as IEventRegistrar;
        if (registrar != null)
        {
            registrar.Subscribe(this);
        }

        // The new reader shares this handler's buffer, so it reads from the same data instead of
        // starting a separate stream.
        entityReader.reader.ReplaceBuffer(this.reader.GetBuffer());

        return entityReader;
    }

    /// <summary>
    /// Walks entities in order and skips entries until one has the owner's handle. Each later entry
    /// is read into the owner's polyline, and the walk stops after the first SeqendEntityWrapper;
    /// that wrapper is read too, because the read comes before the check. If the owner is not
    /// found, nothing is read. The owner's entity must be a CadPolylineBase, or the cast throws.
    /// </summary>
    public static void LinkOwnerEntity(CadEntityHandler2 owner, EntityCollection entities)
    {
        DwgObjectReader current = null;
        bool ownerFound = false;
        foreach (DwgObjectReader entry in entities)
        {
            current = entry;
            if (ownerFound)
            {
                current.ReadPolylineBase((CadPolylineBase)owner.GetEntity());
                if (current is SeqendEntityWrapper)
                {
                    return;
                }
            }
            else if (current.GetHandle2() == owner.GetHandle2())
            {
                ownerFound = true;
            }
        }
    }

    /// <inheritdoc />
    protected override bool OnReadHeader(byte flag, short bitFlag, double thickness, double extend)
    {
        // Each field is present only when its bit is set, and a missing field keeps its previous
        // value. The read order must match WriteHeader.
        if ((bitFlag & 1) > 0)
        {
            this.SetFlags(this.ReadByteValue());
            this.SetFlag((CadPolylineFlag)this.GetFlags());
        }

        if ((bitFlag & 2) > 0)
        {
            this.SetConstantWidth(this.ReadDouble());
        }

        if ((bitFlag & 4) > 0)
        {
            this.SetElevation(this.ReadDouble());
        }

        if ((bitFlag & 8) > 0)
        {
            this.SetBugleFlag(this.ReadByteValue());
        }

        if ((bitFlag & 16) > 0)
        {
            this.SetWidthFlag(this.ReadByteValue());
        }

        if ((bitFlag & 32) > 0)
        {
            this.SetVertexIdFlag(this.ReadByteValue());
        }

        if ((bitFlag & 64) > 0)
        {
            this.SetPointFlag(this.ReadByteValue());
        }

        if ((bitFlag & 128) > 0)
        {
            this.SetExtrusionFlag(this.ReadByteValue());
        }

        // The thickness argument is not used; the stored thickness comes from extend.
        this.SetThickness(extend);

        return true;
    }

    /// <inheritdoc />
    protected override void ComputeHeaderFlags(ref byte flag, ref short bitFlag, ref double? thickness, ref double? extend)
    {
        // A zero field sets no bit, so it is neither written nor read back. For example, elevation
        // 2.0 with every other field zero gives a bitFlag of 4.
        if (this.GetFlags() != 0)
            bitFlag |= (short)1;
        if (this.GetConstantWidth() != 0.0)
            bitFlag |= (short)2;
        if (this.GetElevation() != 0.0)
            bitFlag |= (short)4;
        if (this.GetBugleFlag() != 0)
            bitFlag |= (short)8;
        if (this.GetWidthFlag() != 0)
            bitFlag |= (short)16;
        if (this.GetVertexIdFlag() != 0)
            bitFlag |= (short)32;
        if (this.GetPointFlag() != 0)
            bitFlag |= (short)64;
        if (this.GetExtrusionFlag() != 0)
            bitFlag |= (short)128;
        // Thickness is passed out through extend instead of through the thickness argument.
        extend = this.GetThickness();
    }

    /// <inheritdoc />
    protected override bool WriteHeader(BitWriter5 writer, byte flag, short bitFlag, double thickness, double extend)
    {
        // Writes go through this.reader, not the writer argument; each value is written only when
        // its bit is set, in the same order as OnReadHeader.
        short flags = bitFlag;
        if ((flags & 1) > 0)
        {
            this.reader.WriteByte(this.GetFlags());
        }

        if ((bitFlag & 2) > 0)
        {
            this.reader.WriteReal(this.GetConstantWidth());
        }

        if ((bitFlag & 4) > 0)
        {
            this.reader.WriteReal(this.GetElevation());
        }

        if ((bitFlag & 8) > 0)
        {
            this.reader.WriteByte(this.GetBugleFlag());
        }

        if ((bitFlag & 16) > 0)
        {
            this.reader.WriteByte(this.GetWidthFlag());
        }

        if ((bitFlag & 32) > 0)
        {
            this.reader.WriteByte(this.GetVertexIdFlag());
        }

        if ((bitFlag & 64) > 0)
        {
            this.reader.WriteByte(this.GetPointFlag());
        }

        if ((bitFlag & 128) > 0)
        {
            this.reader.WriteByte(this.GetExtrusionFlag());
        }

        // Always returns true.
        return true;
    }
    #endregion
}
