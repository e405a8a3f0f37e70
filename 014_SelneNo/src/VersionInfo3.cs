/*
 * Holds an owner tag plus major and minor numbers; ToString appends each one, in that order,
 * through its own StringTable format string.
 */
using System.Text;

internal struct VersionInfo3
{
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendFormat(StringTable.GetString(1522886535), this.Owner);
        stringBuilder.AppendFormat(StringTable.GetString(1522886270), this.Major);
        stringBuilder.AppendFormat(StringTable.GetString(1522886251), this.Minor);
        return stringBuilder.ToString();
    }

    public ProfileTag Owner;

    public uint Major;

    public uint Minor;
}
