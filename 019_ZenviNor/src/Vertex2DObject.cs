/*
 * Writes a 2D polyline vertex as an entity of type VERTEX_2D. HasExtraData emits the flag byte,
 * location, widths, the Bugle value, a hook for subclasses and the tangent direction.
 * CollectReferences turns the vertex's hexadecimal soft owner into a handle entry, adds it to
 * clix, and then runs the base collection.
 */
using System; // Convert
using ZenviNor.FileFormats.Cad.CadObjects.Vertices; // Cad2DVertex

/// <seealso cref="Vertex2DObject" />
/// <seealso cref="EntityHandlerBase" />
internal class Vertex2DObject : EntityHandlerBase
{
    #region Fields

    private Cad2DVertex vertex;

    #endregion Fields

    #region Constructors

    public Vertex2DObject(BitWriter5 owner, ZenviNor.FileFormats.Cad.CadObjects.Vertices.Cad2DVertex vertex, DimensionData data)
            : base(owner, vertex, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.VERTEX_2D, data)
    {
        this.SetVertex(vertex);
    }

    #endregion Constructors

    #region Methods

    #region Protected Methods

    protected Cad2DVertex GetVertex()
    {
        return this.vertex;
    }

    protected void SetVertex(Cad2DVertex value)
    {
        this.vertex = value;
    }

    /// <summary>
    /// Field order is fixed: flags byte (0 when unset), location, widths, Bugle, WriteExtraData,
    /// then tangent direction (0 when unset). The method always returns true.
    /// </summary>
    protected override bool HasExtraData()
    {
        this.WriteByte((byte)this.GetVertex().Flags.GetValueOrDefault());
        this.WritePoint3D(this.GetVertex().LocationPoint);

        // Only equal positive widths collapse to one value: 2.5 and 2.5 write -2.5, while 0 and 0
        // write both zeros.
        if ((this.GetVertex().StartingWidth > 0) && (this.GetVertex().StartingWidth == this.GetVertex().EndingWidth))
        {
            // A negative starting width stands for equal starting and ending widths.
            this.WriteDouble(-this.GetVertex().StartingWidth);
        }
        else
        {
            this.WriteDouble(this.GetVertex().StartingWidth);
            this.WriteDouble(this.GetVertex().EndingWidth);
        }

        this.WriteDouble(this.GetVertex().Bugle);

        this.WriteExtraData();

        this.WriteDouble(this.GetVertex().CurveFitTangentDirection.GetValueOrDefault());

        {
            return true;
        }
    }

    /// <summary>
    /// The owner is encoded relative to this object's start position when it lies before it.
    /// </summary>
    public override void CollectReferences(ItemCollection12 references)
    {
        if (!string.IsNullOrEmpty(this.GetVertex().SoftOwner))
        {
            int vOwnHandleValue;
            // Parsed as base 16, so "1F" becomes 31; a string that is not hexadecimal throws a
            // FormatException.
            vOwnHandleValue = Convert.ToInt32(this.GetVertex().SoftOwner, 16);

            HandleEntry vOwnHandle;
            vOwnHandle = new HandleEntry();
            vOwnHandle.SetCode(4);
            vOwnHandle.SetIndex(this.CountSignificantBytes(vOwnHandleValue));
            vOwnHandle.SetHandle(vOwnHandleValue);

            // Example: start 0x20 with owner 0x1F gives 1, written as code 8 with index and handle
            // 0. Owner 0x10 gives 16, written as code 12 carrying the offset. An owner at or after
            // the start falls back to the absolute code 4 entry.
            long vNum = this.GetStartPosition() - vOwnHandleValue;
            if (vNum == 1)
            {
                HandleEntry vNext;
                vNext = new HandleEntry();
                vNext.SetCode(8);
                vNext.SetIndex(0);
                vNext.SetHandle(0L);
                clix.Add(vNext);
            }
            else if (vNum > 1)
            {
                HandleEntry vHard;
                vHard = new HandleEntry();
                vHard.SetCode(0x08 | 0x04);
                vHard.SetIndex(this.CountSignificantBytes(vNum));
                vHard.SetHandle(vNum);
                clix.Add(vHard);
            }
            else
            {
                clix.Add(vOwnHandle);
            }
        }

        base.CollectReferences(references);
    }

    public override void WriteString(string value)
    {
        this.WriteStringField(value);
    }

    #endregion Protected Methods

    #endregion Methods

    /// <summary>
    /// Empty hook that subclasses override to write fields between Bugle and the tangent direction.
    /// </summary>
    protected virtual void WriteExtraData()
    {
    }
}
