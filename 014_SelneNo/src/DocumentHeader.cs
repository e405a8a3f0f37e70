/*
 * Holds the decoded header fields of a profile-style document and builds a text summary of them.
 * ToString appends one formatted entry per field, in declaration order, using format strings from
 * StringTable. It requires ProfileId to be non-null and Reserved to hold at least one byte.
 */
using System;

internal sealed class DocumentHeader
{
    public uint MajorVersion;

    public uint MinorVersion;

    public uint Version;

    public ewn DeviceClass;

    public ColorSpaceKind DataColorSpace;

    public ColorSpaceKind ConnectionSpace;

    public SixValueRecord CreationDate;

    public uint Signature;

    public PlatformId Platform;

    public bkq Flags;

    public uint Manufacturer;

    public uint Model;

    public MediaFlags Attributes;

    public RenderingIntent Intent;

    public Point3F Illuminant;

    public uint Creator;

    public byte[] ProfileId;

    public byte[] Reserved;

    public override string ToString()
    {
        var sb = new System.Text.StringBuilder();
        sb.AppendFormat(StringTable.GetString(1522885732), this.MajorVersion);
        sb.AppendFormat(StringTable.GetString(1522885719), this.MinorVersion);

        // BitConverter uses host byte order, so on a little-endian machine bytes[3] is the most
        // significant byte. Passing bytes 3 down to 0 lists the version from high byte to low; for
        // example 0x04300000 prints as 4, 48, 0, 0.
        var bytes = BitConverter.GetBytes(this.Version);
        sb.AppendFormat(StringTable.GetString(1522885697), bytes[3], bytes[2], bytes[1], bytes[0]);

        sb.AppendFormat(StringTable.GetString(1522885673), ColorMath.clsu(this.DeviceClass));
        sb.AppendFormat(StringTable.GetString(1522885633), this.DataColorSpace);
        sb.AppendFormat(StringTable.GetString(1522885886), this.ConnectionSpace);
        sb.AppendFormat(StringTable.GetString(1522885870), this.CreationDate);

        bytes = BitConverter.GetBytes(this.Signature);

        // The signature is printed as four characters, most significant byte first on a
        // little-endian host, with each byte cast straight to char. For example 0x41424344 gives
        // A, B, C, D.
        sb.AppendFormat(StringTable.GetString(1522885849), (char)bytes[3], (char)bytes[2], (char)bytes[1], (char)bytes[0]);

        sb.AppendFormat(StringTable.GetString(1522885810), this.Platform);
        sb.AppendFormat(StringTable.GetString(1522885801), this.Flags);
        sb.AppendFormat(StringTable.GetString(1522885787), this.Manufacturer);
        sb.AppendFormat(StringTable.GetString(1522886514), this.Model);
        sb.AppendFormat(StringTable.GetString(1522886508), this.Attributes);
        sb.AppendFormat(StringTable.GetString(1522886469), this.Intent);
        sb.AppendFormat(StringTable.GetString(1522886457), this.Illuminant);
        sb.AppendFormat(StringTable.GetString(1522886422), this.Creator);

        // Each ProfileId byte goes through the same per-byte format string, and the joined text is
        // passed as a single argument.
        var dataHex = new System.Text.StringBuilder();
        foreach (var b in this.ProfileId)
        {
            dataHex.AppendFormat(StringTable.GetString(1522876522), b);
        }

        sb.AppendFormat(StringTable.GetString(1522886402), dataHex);
        // Only the first Reserved byte is printed; the rest of the array is ignored.
        sb.AppendFormat(StringTable.GetString(1522886648), this.Reserved[0]);

        return sb.ToString();
    }
}
