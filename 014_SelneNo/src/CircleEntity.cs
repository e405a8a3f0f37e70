/*
 * A circle entity that stores a 3D point and two doubles and writes them as DXF group-code pairs.
 * WriteBody emits the shared entity properties, then WriteGeometry's fields, then the extended
 * data, in that order. The constructor starts the point as a new Vector3D and both doubles at
 * zero.
 */
using SelneNo;

[Tag]
internal class CircleEntity : ScopeHolderBase, IFrameDimensions, ISessionHolder, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
    /// <summary>
    /// Written as the 10/20/30 coordinate triple, which in DXF holds the circle's centre.
    /// </summary>
    private Vector3D format;
    /// <summary>
    /// Written under group code 40, the DXF circle radius.
    /// </summary>
    private double width;
    /// <summary>
    /// Written under group code 39, the DXF thickness.
    /// </summary>
    private double height;

    public CircleEntity()
    {
        this.SetFormat(new Vector3D());
        this.SetWidth(0d);
        this.SetHeight(0d);
    }

    public Vector3D GetFormat()
    {
        return this.format;
    }

    public void SetFormat(Vector3D value)
    {
        this.format = value;
    }

    public double GetWidth()
    {
        return this.width;
    }

    public void SetWidth(double value)
    {
        this.width = value;
    }

    public double GetHeight()
    {
        return this.height;
    }

    public void SetHeight(double value)
    {
        this.height = value;
    }

    public override DxfEntityType Mode()
    {
        return DxfEntityType.CIRCLE;
    }

    internal void WriteGeometry(DocumentWriter writer, StreamContainer stream)
    {
        // Field order is fixed: a leading pair of decoded strings, then 39, the 10/20/30 triple,
        // 40, and the 210/220/230 vector from GetSession(); every field passes AutoCadVersion.NONE
        // and the same trailing 3 and 1.
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312962359), AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(stream, CadGroupCode.Cad039, this.GetHeight(), AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(stream, CadGroupCode.Cad010, this.GetFormat().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(stream, CadGroupCode.Cad020, this.GetFormat().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(stream, CadGroupCode.Cad030, this.GetFormat().Z, AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(stream, CadGroupCode.Cad040, this.GetWidth(), AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(stream, CadGroupCode.Cad210, this.GetSession().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(stream, CadGroupCode.Cad220, this.GetSession().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(stream, CadGroupCode.Cad230, this.GetSession().Z, AutoCadVersion.NONE, 3, 1);
    }

    internal override void WriteBody(DocumentWriter writer, StreamContainer stream)
    {
        // Empty string and false go to WriteProperties; the common properties must come before the
        // geometry in the output.
        this.WriteProperties(writer, stream, string.Empty, false);
        this.WriteGeometry(writer, stream);
        writer.WriteXdata(stream, this.XdataContainer);
    }
}
