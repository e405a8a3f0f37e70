/*
 * Holds three uint version parts and formats them with one StringTable format string, passing
 * Major, Minor and Patch as arguments 0, 1 and 2.
 */
using System;
using System.Text;

using System.Security.Cryptography;
using System.Drawing.Drawing2D;
using System.Xml.XPath;
using Microsoft.Win32;
using System.Net.Security;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

internal sealed class VersionInfo2
{
    public uint Major;
    public uint Minor;
    public uint Patch;

    public string FormatVersion() { return String.Format(StringTable.GetString(1523032295), this.Major, this.Minor, this.Patch); }
}
