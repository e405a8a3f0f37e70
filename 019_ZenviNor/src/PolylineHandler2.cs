/// <summary>
/// Reads and writes the body of a lightweight polyline: a flag word, optional scalar fields present
/// only when their bit is set, the point count and block sizes, then the bulge, vertex id and width
/// lists. HasExtendedData fills the CadLwPolyline from the stream, and HasExtraData emits the same
/// layout from it, so both must keep the same field order. Subclasses add vertex id counting and
/// extra data through virtual hooks that do nothing here.
/// </summary>
internal class PolylineHandler2 : CadEntityHandler2
{
    /// <summary>
    /// The polyline that both methods read into and write from; it is set in the constructor and
    /// replaced whenever the base assigns a new entity.
    /// </summary>
    private ZenviNor.FileFormats.Cad.CadObjects.CadLwPolyline polyline;
    public PolylineHandler2(ZenviNor.FileFormats.Cad.CadObjects.CadLwPolyline polyline, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData data) : base(polyline, objectType, data)
    {
        SetPolyline(polyline);
    }

    protected ZenviNor.FileFormats.Cad.CadObjects.CadLwPolyline GetPolyline()
    {
        {
            return polyline;
        }
    }

    protected void SetPolyline(ZenviNor.FileFormats.Cad.CadObjects.CadLwPolyline value)
    {
        polyline = value;
    }

    public override bool HasExtendedData()
    {
        // Bits of this short decide which later fields exist: 512 Closed, 256 Plinegen, 4 constant
        // width, 8 elevation, 2 thickness, 1 extrusion, 16 bulge block and 32 width block. Flags
        // are OR-ed in, so flags already set are never cleared, and fields whose bit is clear keep
        // their current values.
        short flags = ReadShort();
        if ((flags & 512) == 512)
            GetPolyline().Flag |= ZenviNor.FileFormats.Cad.CadConsts.CadLwPolylineFlag.Closed;
        if ((flags & 256) == 256)
            GetPolyline().Flag |= ZenviNor.FileFormats.Cad.CadConsts.CadLwPolylineFlag.Plinegen;
        if ((flags & 4) == 4)
            GetPolyline().ConstantWidth = ReadDoubleField();
        if ((flags & 8) == 8)
            GetPolyline().Elevation = ReadDoubleField();
        if ((flags & 2) == 2)
            GetPolyline().Thickness = ReadDoubleField();
        if ((flags & 1) == 1)
            Read3DPointInto(GetPolyline().ExtrusionDirection);
        // The point count is always present, after the optional scalars and before the block
        // sizes, in the same order HasExtraData writes them.
        GetPolyline().PointCount = ReadInt();
        int bugleCount = 0;
        int widthCount = 0;
        if ((flags & 16) == 16)
            bugleCount = ReadInt();
        // The base handler returns 0 here, so without a subclass no vertex ids are read.
        int vertexCount = ReadVertexCount(flags);
        if ((flags & 32) == 32)
            widthCount = ReadInt();
        // Both hooks run after all counts and before any list data, matching where the write side
        // calls its own hooks.
        ReadPreVertexData();
        ReadPostVertexData();
        for (int i = 0; i < bugleCount; i++)
            GetPolyline().Bugle.Add(ReadDoubleField());
        for (int i = 0; i < vertexCount; i++)
            GetPolyline().VertexIds.Add(ReadInt());
        // Widths are stored as interleaved start/end pairs, so widthCount doubles are added to
        // each of StartWidth and EndWidth.
        for (int i = 0; i < widthCount; i++)
        {
            GetPolyline().StartWidth.Add(ReadDoubleField());
            GetPolyline().EndWidth.Add(ReadDoubleField());
        }

        return true;
    }

    /// <summary>
    /// Builds the flag word from the polyline's current values rather than from stored bits, so a
    /// zero ConstantWidth, Elevation or Thickness and any empty list are left out. Example: a
    /// closed polyline with Elevation 2.5 and nothing else set writes Closed|HasElevation, then
    /// 2.5, then the point count.
    /// </summary>
    protected override bool HasExtraData(BitWriter5 handleWriter)
    {
        LwPolylineDataFlags _Flag = LwPolylineDataFlags.None;
        if ((GetPolyline().Flag & ZenviNor.FileFormats.Cad.CadConsts.CadLwPolylineFlag.Closed) == ZenviNor.FileFormats.Cad.CadConsts.CadLwPolylineFlag.Closed)
            _Flag |= LwPolylineDataFlags.Closed;
        if ((GetPolyline().Flag & ZenviNor.FileFormats.Cad.CadConsts.CadLwPolylineFlag.Plinegen) == ZenviNor.FileFormats.Cad.CadConsts.CadLwPolylineFlag.Plinegen)
            _Flag |= LwPolylineDataFlags.Plinegen;
        if (GetPolyline().ConstantWidth != 0.0)
            _Flag |= LwPolylineDataFlags.HasConstantWidth;
        if (GetPolyline().Elevation != 0.0)
            _Flag |= LwPolylineDataFlags.HasElevation;
        if (GetPolyline().Thickness != 0.0)
            _Flag |= LwPolylineDataFlags.HasThickness;
        // The extrusion is written only when it differs from the default (0, 0, 1).
        if (GetPolyline().ExtrusionDirection.X != 0.0 || GetPolyline().ExtrusionDirection.Y != 0.0 || GetPolyline().ExtrusionDirection.Z != 1.0)
            _Flag |= LwPolylineDataFlags.HasExtrusion;
        int _bugleSize = GetPolyline().Bugle.Count;
        if (_bugleSize != 0)
            _Flag |= LwPolylineDataFlags.HasBulges;
        int _startWidthSize = GetPolyline().StartWidth.Count;
        if (_startWidthSize != 0)
            _Flag |= LwPolylineDataFlags.HasWidths;
        // Bit 1024 marks a vertex id block, as ReadVertexCount of the subclasses expects.
        int _verticesCount = GetPolyline().VertexIds.Count;
        if (_verticesCount != 0)
            _Flag |= (LwPolylineDataFlags)1024;
        // The flag word goes first so the reading side knows which of the following fields to
        // expect.
        reader.WriteShort((short)_Flag);
        if ((_Flag & LwPolylineDataFlags.HasConstantWidth) == LwPolylineDataFlags.HasConstantWidth)
            reader.WriteDouble(GetPolyline().ConstantWidth);
        if ((_Flag & LwPolylineDataFlags.HasElevation) == LwPolylineDataFlags.HasElevation)
            reader.WriteDouble(GetPolyline().Elevation);
        if ((_Flag & LwPolylineDataFlags.HasThickness) == LwPolylineDataFlags.HasThickness)
            reader.WriteDouble(GetPolyline().Thickness);
        if ((_Flag & LwPolylineDataFlags.HasExtrusion) == LwPolylineDataFlags.HasExtrusion)
            reader.Write3DPoint(GetPolyline().ExtrusionDirection);
        reader.WriteInt(GetPolyline().PointCount);
        if ((_Flag & LwPolylineDataFlags.HasBulges) == LwPolylineDataFlags.HasBulges)
            reader.WriteInt(_bugleSize);
        // The vertex id count is passed to subclasses, which write it in their own format.
        WriteVertexCount((short)_Flag, _verticesCount);
        if ((_Flag & LwPolylineDataFlags.HasWidths) == LwPolylineDataFlags.HasWidths)
            reader.WriteInt(_startWidthSize);
        WritePreVertexData();
        WritePostVertexData();
        foreach (double _Bugle in GetPolyline().Bugle)
            reader.WriteDouble(_Bugle);
        for (int i = 0; i < _verticesCount; i++)
            reader.WriteInt(GetPolyline().VertexIds[i]);

        // EndWidth is indexed with the StartWidth count, so it must hold at least as many entries
        // as StartWidth.
        for (int i = 0; i < _startWidthSize; i++)
        {
            reader.WriteDouble(GetPolyline().StartWidth[i]);
            reader.WriteDouble(GetPolyline().EndWidth[i]);
        }

        return true;
    }

    /// <inheritdoc />
    internal override string ReadText()
    {
        return ReadLabel();
    }

    /// <inheritdoc />
    internal override void WriteText(string value)
    {
        WriteLabel(value);
    }

    protected override void OnEntityAssigned(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity)
    {
        // Keeps the typed polyline field pointing at the entity the base now holds; without this,
        // reads and writes would still target the previous object.
        SetPolyline((ZenviNor.FileFormats.Cad.CadObjects.CadLwPolyline)entity);
    }

    /// <summary>
    /// Returning 0 makes the reading side skip the vertex id block unless a subclass overrides this
    /// method.
    /// </summary>
    protected virtual int ReadVertexCount(short flags)
    {
        return 0;
    }


    protected virtual void ReadPreVertexData()
    {
    }


    protected virtual void ReadPostVertexData()
    {
    }


    protected virtual void WriteVertexCount(short flags, int vertexCount)
    {
    }


    protected virtual void WritePreVertexData()
    {
    }


    protected virtual void WritePostVertexData()
    {
    }
}
