/*
 * Reads one font record from a BitReader4 in its constructor and chooses the field layout from the
 * inherited headerFlags value. IsSymbolic comes from bit 23 of the inherited bitFlags, and
 * Describe11 formats the parsed fields into one line.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Xml.XPath;
using Microsoft.Win32;
using System.Net.Security;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
internal sealed class FontTableRecord : FlaggedBlock
{
    public uint Version;
    public ushort Flags;
    public uint Platform;
    public string FamilyName;
    public string StyleName;
    public string Copyright;
    public string Description;
    public bool IsSymbolic;
    internal FontTableRecord(BitReader4 reader) : base(reader, BlockKind.infe)
    {
        this.IsSymbolic = this.bitFlags[23];
        if (this.headerFlags < 2)
        {
            Version = (uint)reader.ReadBits(16);
            Flags = (ushort)reader.ReadBits(16);
            FamilyName = reader.ReadString();
            StyleName = reader.ReadString();
            Description = reader.ReadString();
            if (headerFlags == 1)
            {
                reader.ReadBits(32);
                throw new System.NotSupportedException();
            }
        }
        else
        {
            // From layout 2 on, the version is 16 bits for layout 2 and 32 bits for any higher
            // value; for example, headerFlags 3 reads 32 bits.
            Version = (uint)reader.ReadBits(headerFlags == 2 ? 16 : 32);
            Flags = (ushort)reader.ReadBits(16);
            Platform = (uint)reader.ReadBits(32);
            FamilyName = reader.ReadString();
            if (Platform == (uint)0x6D696D65)
            {
                StyleName = reader.ReadString();
            }
            else if (Platform == (uint)0x75726920)
            {
                Copyright = reader.ReadString();
            }
        }
    }

    public string Describe11()
    {
        return String.Format(StringTable.GetString(1523032915), type, Version, Box2.FourCcToString(Platform), FamilyName, StyleName);
    }
}
