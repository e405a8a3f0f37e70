/*
 * Value type holding a format code and major and minor numbers; ToString joins the three using
 * format strings from StringTable.
 */
using System.Text;

/// <summary>
/// Represents description of one chunk
/// </summary>
internal struct RecordHeader
{
    public FormatCode Format;
    public uint Major;
    public uint Minor;

    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.AppendFormat(StringTable.d(2013460121), Format);
        sb.AppendFormat(StringTable.d(2013459838), Major);
        sb.AppendFormat(StringTable.d(2013459821), Minor);
        return sb.ToString();
    }
}
