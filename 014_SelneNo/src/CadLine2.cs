using System.Runtime.CompilerServices;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// Represents a line entity in the CAD (Computer-Aided Design) geometry.
/// </summary>
[Label]
internal sealed class CadLine2 : ScriptableElement, IGeometryShape, IDrawable, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    private CadPoint startPoint;
    private CadPoint endPoint;
    private double width;

    public CadLine2()
    {
        SetStartPoint(new CadPoint());
        SetEndPoint(new CadPoint());
    }

    [SpecialName]
    public CadPoint GetStartPoint()
    {
        return startPoint;
    }

    [SpecialName]
    public void SetStartPoint(CadPoint value)
    {
        startPoint = value;
    }

    [SpecialName]
    public CadPoint GetEndPoint()
    {
        return endPoint;
    }

    /// <summary>
    /// Sets the ending vertex of the line.
    /// </summary>
    /// <param name="value">The ending vertex.</param>
    [SpecialName]
    public void SetEndPoint(CadPoint value)
    {
        endPoint = value;
    }

    [SpecialName]
    public double GetWidth()
    {
        return width;
    }

    /// <summary>
    /// Sets the thickness of the line.
    /// </summary>
    /// <param name="value">The thickness value.</param>
    [SpecialName]
    public void SetWidth(double value)
    {
        width = value;
    }

    /// <summary>
    /// Gets the type name of the CAD entity.
    /// </summary>
    [SpecialName]
    public override CadConsts.CadEntityTypeName GetEntityType()
    {
        return CadConsts.CadEntityTypeName.LINE;
    }

    /// <summary>
    /// Writes the line entity to the DXF output.
    /// </summary>
    /// <param name="writer">The DXF writer.</param>
    /// <param name="stream">The destination stream.</param>
    internal override void WriteBody(CadDxfWriter writer, StreamContainer stream)
    {
        WriteEntityFields(writer, stream, string.Empty, false);
        writer.WriteTaggedText(stream, StringTable.GetString(1522881431), StringTable.GetString(1522674121), CadConsts.CadAcadVersion.NONE, 3, 1);

        writer.WriteTagged(stream, CadEntityAttribute.Cad039, GetWidth(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad010, GetStartPoint().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad020, GetStartPoint().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad030, GetStartPoint().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad011, GetEndPoint().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad021, GetEndPoint().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad031, GetEndPoint().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad210, GetFill().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad220, GetFill().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad230, GetFill().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteExtendedData(stream, GetMetadata());
    }
}
