/*
 * Writes the type-specific body of a lightweight polyline. HasExtraData first builds a flags word
 * that marks which optional properties differ from their defaults and which lists are non-empty.
 * It writes that word, then only the flagged scalars, the point count and the flagged counts, and
 * finally the bulge, vertex id and width arrays. Three empty virtual hooks let subclasses add
 * version-specific data at fixed points between the counts and the arrays.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Writes DWG LWPOLYLINE entity data.
/// </summary>
internal class LwPolylineWriter : EntityHandlerBase
{

    #region Fields

    /// <summary>
    /// Source entity, set once by the constructor and read on every write.
    /// </summary>
    private CadLwPolyline polyline;

    #endregion

    #region Constructors
    public LwPolylineWriter(BitWriter5 writer, CadLwPolyline polyline, DimensionData document) : base(writer, polyline, AcDbObjectType.LWPOLYLINE, document)
    {
        this.SetLwPolyline(polyline);
    }
    #endregion

    #region Properties
    protected CadLwPolyline GetLwPolyline()
    {
        return this.polyline;
    }

    protected void SetLwPolyline(CadLwPolyline value)
    {
        this.polyline = value;
    }
    #endregion

    #region Public Methods

    /// <inheritdoc />
    protected override bool HasExtraData()
    {
        // A property equal to its default gets no flag bit and is left out of the stream, so a
        // reader has to apply the defaults for any missing bits.
        LwPolylineDataFlags flag = 0;
        if((this.GetLwPolyline().Flag & CadLwPolylineFlag.Closed) == CadLwPolylineFlag.Closed)
            flag |= LwPolylineDataFlags.Closed; //Flag - 512
        if((this.GetLwPolyline().Flag & CadLwPolylineFlag.Plinegen) == CadLwPolylineFlag.Plinegen)
            flag |= LwPolylineDataFlags.Plinegen; //Flag - 256
        if(this.GetLwPolyline().ConstantWidth != 0)
            flag |= LwPolylineDataFlags.ConstantWidth; //Flag - 4
        if(this.GetLwPolyline().Elevation != 0)
            flag |= LwPolylineDataFlags.Elevation; //Flag - 8
        if(this.GetLwPolyline().Thickness != 0)
            flag |= LwPolylineDataFlags.Thickness; //Flag - 2
        // Extrusion is flagged only when it differs from the default (0, 0, 1). The default
        // vector is not written.
        if (this.GetLwPolyline().ExtrusionDirection.X != 0 || this.GetLwPolyline().ExtrusionDirection.Y != 0 || this.GetLwPolyline().ExtrusionDirection.Z != 1)
            flag |= LwPolylineDataFlags.Extrusion; //Flag - 1

        // A non-empty bulge list sets its flag; the values themselves are written later in the
        // same order.
        int bugles = this.GetLwPolyline().Bugle.Count;
        if(bugles != 0) 
            flag |= LwPolylineDataFlags.Bulges;//Flag - 16

        // The width pair count is taken from StartWidth alone. EndWidth is indexed with the same
        // counter below, so it must have at least as many entries.
        int width = this.GetLwPolyline().StartWidth.Count;
        if(width != 0)
            flag |= LwPolylineDataFlags.Widths;//Flag - 32

        // The flags word is narrowed to short here and again when it is passed to
        // WriteDataAfterPolylinePointCount.
        this.WriteSmallInt((short)flag);

        // The optional scalars follow in this order: constant width, elevation, thickness,
        // extrusion. For example, a closed polyline with constant width 0.5 and default extrusion
        // writes the flags word and then a single double, 0.5.
        if((flag & LwPolylineDataFlags.ConstantWidth) == LwPolylineDataFlags.ConstantWidth)
            this.WriteDouble(this.GetLwPolyline().ConstantWidth);
        if((flag & LwPolylineDataFlags.Elevation) == LwPolylineDataFlags.Elevation)
            this.WriteDouble(this.GetLwPolyline().Elevation);
        if((flag & LwPolylineDataFlags.Thickness) == LwPolylineDataFlags.Thickness)
            this.WriteDouble(this.GetLwPolyline().Thickness);
        if((flag & LwPolylineDataFlags.Extrusion) == LwPolylineDataFlags.Extrusion)
            this.WritePoint3D(this.GetLwPolyline().ExtrusionDirection);

        // The point count is written even when it is zero.
        this.WriteInteger(this.GetLwPolyline().PointCount);

        if((flag & LwPolylineDataFlags.Bulges) == LwPolylineDataFlags.Bulges)
            this.WriteInteger(bugles);

        int vertexIdCount = this.GetLwPolyline().VertexIds.Count;
        // The hook receives the vertex id count, which this class never writes itself.
        this.WriteDataAfterPolylinePointCount((short)flag, vertexIdCount);

        if((flag & LwPolylineDataFlags.Widths) == LwPolylineDataFlags.Widths)
            this.WriteInteger(width);

        this.OnWriteCounts();

        this.OnWriteTail();

        // Bulge values are written with no count of their own; the bulge count was written above
        // whenever this list is non-empty.
        foreach(var value in this.GetLwPolyline().Bugle)
        {
            this.WriteDouble(value);
        }
        // Vertex ids are written whenever the list has entries, with no flag bit of their own.
        foreach(var value in this.GetLwPolyline().VertexIds)
        {
            this.WriteInteger(value);
        }
        // Each index writes a start/end pair, so three widths produce six doubles: start0, end0,
        // start1, end1, start2, end2.
        for(int i = 0; i < width; i++)
        {
            this.WriteDouble(this.GetLwPolyline().StartWidth[i]);
            this.WriteDouble(this.GetLwPolyline().EndWidth[i]);
        }

        // Always reports true once the body has been written.
        return true;
    }       

    /// <inheritdoc />
    public override void WriteString(string value)
    {
        this.WriteStringField(value);
    }
    #endregion

    #region Private Methods

    protected virtual void WriteDataAfterPolylinePointCount(short flags, int vertexIdCount)
    {
        // Intended to be empty here
    }

    protected virtual void OnWriteCounts()
    {
        // Intended to be empty here
    }

    protected virtual void OnWriteTail()
    {
        // Intended to be empty here
    }
    #endregion

}
