/*
 * Writes an element's two 3D points to a document stream in a fixed order: the base fields first,
 * then one decoded tag/value field, then the primary point's X, Y and Z under codes 10, 20 and 30,
 * then the secondary point's under 11, 21 and 31, and finally the element's extended data.
 */
using System.Globalization;
using SelneNo;

[Tag]
internal sealed partial class CoordinatesSerializer : PointPairElement
{
    internal override void WriteContent(DocumentWriter writer, StreamContainer stream)
    {
        this.SaveFields(writer, stream, string.Empty, false);
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312964187), AutoCadVersion.NONE, 3, 1);
        // The invariant culture keeps the tag text free of locale formatting, and these codes
        // match the ones the point-pair base class assigns to its two vectors.
        writer.WriteField(stream, 10.ToString(CultureInfo.InvariantCulture), this.GetPrimaryVector().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 20.ToString(CultureInfo.InvariantCulture), this.GetPrimaryVector().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 30.ToString(CultureInfo.InvariantCulture), this.GetPrimaryVector().Z, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 11.ToString(CultureInfo.InvariantCulture), this.GetSecondaryVector().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 21.ToString(CultureInfo.InvariantCulture), this.GetSecondaryVector().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, 31.ToString(CultureInfo.InvariantCulture), this.GetSecondaryVector().Z, AutoCadVersion.NONE, 3, 1);
        writer.WriteXdata(stream, this.XdataContainer);
    }
}
