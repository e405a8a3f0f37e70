/*
 * Parses a one-bit flag record tagged BlockKind.imir and renders it as text.
 */
using System;
using System.Text;
using System.Net.Security;
using System.Xml.XPath;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

internal sealed class ToggleRecord : Box2
{
    #region Fields

    public byte Flag;

    #endregion

    #region .ctors

    public ToggleRecord(BitReader4 stream, ulong pos) : base(BlockKind.imir, pos)
    {
        // Seven bits are skipped before the single flag bit is read, so Flag is always 0 or 1.
        stream.SkipBits(7);
        this.Flag = (byte)stream.ReadBits(1);
    }

    #endregion

    #region Methods

    public String Describe12()
    {
        // Flag 0 selects the first middle string and any other value selects the second; the
        // chosen string sits between a prefix that includes the type and a fixed suffix.
        return String.Format(StringTable.GetString(1523032241), this.type) + (Flag == 0 ? StringTable.GetString(1523032229) : StringTable.GetString(1522939488)) + StringTable.GetString(1523032213);
    }

    #endregion
}
