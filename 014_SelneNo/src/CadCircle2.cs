/*
 * Holds a circle entity's point, radius and thickness and writes them out as DXF group codes.
 * WriteBody writes the shared entity fields first, then this circle's own codes, then extended
 * data taken from its metadata. The codes follow the DXF circle layout: 39 for thickness, 10/20/30
 * for the center, 40 for the radius and 210/220/230 for the extrusion direction.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;
using System;

[LabelAttribute]
internal class CadCircle2     : ScriptableElement, IPathStrokeStyle, IDrawable, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    private CadPoint start;
    private Double width;
    private Double length;

    public CadCircle2() : base()
    {
        // A new circle starts at a fresh CadPoint with zero width and zero length.
        this.SetStart(new CadPoint());
        this.SetWidth(0.0);
        this.SetLength(0.0);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public CadPoint GetStart()
    {
        return this.start;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetStart(CadPoint center)
    {
        this.start = center;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Double GetWidth()
    {
        return this.width;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetWidth(Double radius)
    {
        this.width = radius;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Double GetLength()
    {
        return this.length;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetLength(Double thickness)
    {
        this.length = thickness;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.CIRCLE;
    }

    internal void WriteProperties(CadDxfWriter writer, StreamContainer stream)
    {
        // DXF group code 100 marks the circle subclass; the codes that follow must come after it.
        writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522676359), CadAcadVersion.NONE, 3, 1);
        // Group 39 carries the value from GetLength.
        writer.WriteTagged(stream, CadEntityAttribute.Cad039, this.GetLength(), CadAcadVersion.NONE, 3, 1);
        // Groups 10, 20 and 30 carry the X, Y and Z of the start point.
        writer.WriteTagged(stream, CadEntityAttribute.Cad010, this.GetStart().GetX(), CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad020, this.GetStart().GetY(), CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad030, this.GetStart().GetZ(), CadAcadVersion.NONE, 3, 1);
        // Group 40 carries the value from GetWidth.
        writer.WriteTagged(stream, CadEntityAttribute.Cad040, this.GetWidth(), CadAcadVersion.NONE, 3, 1);
        // Groups 210, 220 and 230 take their X, Y and Z from GetFill.
        writer.WriteTagged(stream, CadEntityAttribute.Cad210, this.GetFill().GetX(), CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad220, this.GetFill().GetY(), CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad230, this.GetFill().GetZ(), CadAcadVersion.NONE, 3, 1);
    }

    internal override void WriteBody(CadDxfWriter writer, StreamContainer stream)
    {
        // The common entity fields are written with an empty string and false; the circle's own
        // codes follow, and the extended data always comes last.
        this.WriteEntityFields(writer, stream, String.Empty, false);
        this.WriteProperties(writer, stream);
        writer.WriteExtendedData(stream, this.GetMetadata());
    }
}
