/*
 * Models an entity with two double properties on group codes 50 and 51, a position vector on codes
 * 210, 220 and 230, and a short resolution value. The internal constructor builds and registers
 * those properties and sets the mode to ARC. The public constructor runs the internal one, rejects
 * a null point, and then fills in coordinates and sizes. WriteData emits the stored values in
 * group-code order.
 */
using SelneNo;
using System;
using System.Globalization;

[Tag]
internal partial class CadPointEntity : CadObjectBase, IDimensionSettings, IFrameDimensions, ISessionHolder, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
    internal CadPointEntity()
    {
        aykt = new DoubleProperty(CadGroupCode.Cad050);
        ayks = new DoubleProperty(CadGroupCode.Cad051);
        // Both properties are registered under the same key "ThickBox", code 50 first and then
        // code 51.
        AddEntry("ThickBox", aykt);
        AddEntry("ThickBox", ayks);
        // The position vector is built on codes 210 to 230 and saves itself under the same key, so
        // WriteData can later emit its three bindings.
        position = new Vector3D(CadGroupCode.Cad210, CadGroupCode.Cad220, CadGroupCode.Cad230);
        position.SaveTo("ThickBox", this);
        SetMode(DxfEntityType.ARC);
    }

    public CadPointEntity(Vector3D point3D, double width, double width2, double height2)
        : this()
    {
        if (point3D == null)
        {
            throw new ArgumentNullException("point3D");
        }

        // The point's coordinates go into the GetFormat() bindings, not into position, which keeps
        // the vector made by the internal constructor.
        GetFormat().GetXBinding().Value = point3D.X;
        GetFormat().GetYBinding().Value = point3D.Y;
        GetFormat().GetBackingValue().Value = point3D.Z;
        // width goes to SetWidth, while width2 and height2 set the code 50 and code 51 properties
        // that Width() and Height() read.
        SetWidth(width);
        SetWidth2(width2);
        SetHeight2(height2);
    }

    public Vector3D GetPosition()
    {
        return position;
    }

    public void SetPosition(Vector3D value)
    {
        position = value;
    }

    /// <summary>
    /// Height() and SetHeight2 share the code 51 property; Width() and SetWidth2 share the code 50
    /// property.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public double Height()
    {
        return ayks.Value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetHeight2(double value)
    {
        ayks.Value = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public double Width()
    {
        return aykt.Value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetWidth2(double value)
    {
        aykt.Value = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public short Resolution()
    {
        return resolution;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetResolution(short value)
    {
        resolution = value;
    }

    /// <summary>
    /// Reports the ARC kind, which matches the mode set in the internal constructor.
    /// </summary>
    public override DwgObjectKind2 DwgObjectType => DwgObjectKind2.ARC;

    /// <summary>
    /// Double dispatch: the visitor receives this entity through its VisitRecord03 overload.
    /// </summary>
    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        visitor.VisitRecord03(this);
    }

    /// <summary>
    /// Common fields are written first. Then come the subclass marker and codes 50 and 51, followed
    /// by the three position coordinates and finally the xdata.
    /// </summary>
    internal override void WriteData(DocumentWriter writer, StreamContainer stream)
    {
        SaveFields(writer, stream, string.Empty, false);
        bgbp(writer, stream);
        writer.WriteField(stream, "100", "ThickBox", AutoCadVersion.NONE, 3, 1);
        // The group codes are formatted with the invariant culture, so the code text does not
        // depend on the current locale.
        writer.WriteField(stream, 50.ToString(CultureInfo.InvariantCulture), Width(), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 51.ToString(CultureInfo.InvariantCulture), Height(), AutoCadVersion.NONE, 3, 1);
        // The coordinates are written through the position's own bindings, and that vector was
        // built with codes 210, 220 and 230.
        writer.WriteOptional(stream, GetPosition().GetXBinding());
        writer.WriteOptional(stream, GetPosition().GetYBinding());
        writer.WriteOptional(stream, GetPosition().GetBackingValue());
        writer.WriteXdata(stream, XdataContainer);
    }

    /// <summary>
    /// This value is held only in memory; WriteData does not emit it.
    /// </summary>
    private short resolution;

    private Vector3D position;
}
