/// <summary>
/// The  CadArc entity object which represent a part of a circle.
/// </summary>
[TagAttribute]
internal class ArcEntity : CircleEntity, IDimensionSettings, IFrameDimensions, ISessionHolder, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
    /// <summary>
    /// Start and end angles are in radians, per the accessors' summaries.
    /// </summary>
    private double startAngle;
    private double endAngle;
    private short sweepAngle;

    /// <summary>
    /// Gets arc's start angle. Angle is in radians.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public double Width()
    {
        return startAngle;
    }

    /// <summary>
    /// Sets arc's start angle. Angle is in radians.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void SetWidth2(double value)
    {
        startAngle = value;
    }

    /// <summary>
    /// Gets arc's end angle. Angle is in radians.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public double Height()
    {
        return endAngle;
    }

    /// <summary>
    /// Sets arc's end angle. Angle is in radians.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void SetHeight2(double value)
    {
        endAngle = value;
    }

    /// <summary>
    /// Gets TotalSweepAngle angle.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public short Resolution()
    {
        return sweepAngle;
    }

    /// <summary>
    /// Sets TotalSweepAngle number.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void SetResolution(short value)
    {
        sweepAngle = value;
    }

    /// <summary>
    /// Gets the entity type
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override DxfEntityType Mode()
    {
        return DxfEntityType.ARC;
    }

    /// <summary>
    /// Save all data to streamContainer
    /// </summary>
    /// <param name="writer">The document writer.</param>
    /// <param name="streamContainer">The stream container.</param>
    internal override void WriteBody(DocumentWriter writer, SelneNo.StreamContainer streamContainer)
    {
        // Base properties and circle geometry come first, then the subclass marker, so the angle
        // codes follow them.
        WriteProperties(writer, streamContainer, string.Empty, false);
        WriteGeometry(writer, streamContainer);
        writer.WriteField(streamContainer, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312962376), AutoCadVersion.NONE, 3, 1);
        // Group 50 takes Width, the start angle, and group 51 takes Height, the end angle. Both
        // are written exactly as stored.
        writer.WriteValue(streamContainer, CadGroupCode.Cad050, Width(), AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(streamContainer, CadGroupCode.Cad051, Height(), AutoCadVersion.NONE, 3, 1);
        // Xdata is written last, after all group codes.
        writer.WriteXdata(streamContainer, XdataContainer);
    }
}
