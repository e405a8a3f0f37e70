/*
 * Arc entity built on the circle entity. It adds start and end angles plus a short flags value,
 * each kept in a plain field with a getter and setter, reports its entity type as ARC, and writes
 * its own body in a fixed order.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[LabelAttribute]
internal class CadArc2 : CadCircle2, CadArcEntity, IPathStrokeStyle, IDrawable, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    private double startAngle ;
    private double endAngle ;
    private short mData ;

    public CadArc2()
    {
    }

    /// <summary>
    /// Returns start angle.
    /// </summary>
    public double GetStartAngle()
    {
        return startAngle ;
    } // GetStartAngle

    /// <summary>
    /// Sets start angle.
    /// </summary>
    public void SetStartAngle(double value)
    {
        this.startAngle = value ;
    } // SetStartAngle

    /// <summary>
    /// Returns end angle.
    /// </summary>
    public double GetEndAngle()
    {
        return endAngle ;
    } // GetEndAngle

    /// <summary>
    /// Sets end angle.
    /// </summary>
    public void SetEndAngle(double value)
    {
        this.endAngle = value ;
    } // SetEndAngle

    public short GetFlags()
    {
        return mData ;
    } // GetFlags

    public void SetFlags(short value)
    {
        this.mData = value ;
    } // SetFlags

    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.ARC;
    }  

    internal override void WriteBody(CadDxfWriter streamWriter, StreamContainer container)
    {
        // The shared entity fields and properties go out before anything specific to the arc, so
        // the arc values always follow them.
        WriteEntityFields(streamWriter, container, string.Empty, false);
        WriteProperties(streamWriter, container);

        // The subclass group is written before the angles, so both angle values follow it in the
        // output.
        streamWriter.WriteGroup(container, StringTable.GetString(1522881431), StringTable.GetString(1522676234), CadAcadVersion.NONE, 3, 1);
        // The angles are written from the getters' current values under Cad050 and Cad051, start
        // before end.
        streamWriter.WriteTagged(container, CadEntityAttribute.Cad050, GetStartAngle(), CadAcadVersion.NONE, 3, 1);
        streamWriter.WriteTagged(container, CadEntityAttribute.Cad051, GetEndAngle(), CadAcadVersion.NONE, 3, 1);

        // Extended data closes the body and comes after every arc value.
        streamWriter.WriteExtendedData(container, GetHeader());
    }
}
