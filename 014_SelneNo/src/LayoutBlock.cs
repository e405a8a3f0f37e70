/*
 * Holds a GlyphMap header and a list of GlyphIndexTable items for a record whose start and length
 * are passed through to RecordBase.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Xml.XPath;
using Microsoft.Win32;
using System.Net.Security;

internal sealed class LayoutBlock : RecordBase
{
    #region Fields

    private GlyphMap header;
    private System.Collections.Generic.List<GlyphIndexTable> items = new System.Collections.Generic.List<GlyphIndexTable>();

    #endregion

    #region .ctors

    internal LayoutBlock(long start, long toRead) : base(start, toRead)
    {
    }

    #endregion

    #region Methods

    public GlyphMap GetHeader()
    {
        return this.header;
    }

    public GlyphIndexTable[] GetItems()
    {
        // Returns a new array copy, so callers can't add items to or remove them from the internal
        // list.
        return this.items.ToArray();
    }

    #endregion
}
