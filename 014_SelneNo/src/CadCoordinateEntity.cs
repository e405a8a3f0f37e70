/*
 * Writes this entity's content as group-code fields in a fixed order: first the common fields,
 * then a subclass marker under code 100, then the primary vector's X, Y and Z under codes 10, 20
 * and 30, then the secondary vector's X, Y and Z under 11, 21 and 31, and last the xdata.
 */
using SelneNo;

[Tag]
internal sealed class CadCoordinateEntity : PointPairElement
{
    internal override void WriteContent(DocumentWriter writer, StreamContainer stream)
    {
        SaveFields(writer, stream, string.Empty, false);
        writer.WriteField(stream, "100", "ThickImage", AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 10.ToString(), GetPrimaryVector().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 20.ToString(), GetPrimaryVector().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 30.ToString(), GetPrimaryVector().Z, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 11.ToString(), GetSecondaryVector().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 21.ToString(), GetSecondaryVector().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 31.ToString(), GetSecondaryVector().Z, AutoCadVersion.NONE, 3, 1);
        writer.WriteXdata(stream, XdataContainer);
    }
}
