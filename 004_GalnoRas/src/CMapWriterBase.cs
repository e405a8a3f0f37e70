/*
 * Writes a PostScript CMap resource for a PDF as text lines through a PdfWriter. WriteCMap emits a
 * fixed header with Adobe/UCS system info, one codespace range and the given name. It then calls
 * the subclass's WriteMappings for the body and closes both dictionaries. The static helpers turn
 * code points into the hex runs used inside mapping entries.
 */
using System.Text;

/// <summary>
/// Builds Cmap binary to add into Pdf
/// </summary>
internal abstract class CMapWriterBase
{
    private readonly bool isToUnicodeFlow;

    protected CMapWriterBase(bool isToUnicodeFlow)
    {
        this.isToUnicodeFlow = isToUnicodeFlow;
    }

    /// <summary>
    /// Builds the cmap string
    /// </summary>
    /// <param name="stream">Output stream</param>
    /// <param name="name">Name of the cmap</param>
    internal void WriteCMap(PdfWriter stream, string name)
    {
        stream.WriteLine("/CIDInit /ProcSet findresource begin");
        stream.WriteLine("11 dict begin");
        stream.WriteLine("begincmap");

        stream.WriteLine("/CIDSystemInfo");
        stream.WriteLine("<< /Registry (Adobe)");
        stream.WriteLine("/Ordering (UCS)");
        stream.WriteLine("/Supplement 0");
        stream.WriteLine(">> def");
        stream.WriteLine("/CMapName /{0} def", name);
        // The flag is fixed at construction, so every map written by one instance has the same
        // CMap type.
        stream.WriteLine("/CMapType {0} def", !isToUnicodeFlow ? "1" : "2");
        stream.WriteLine("1 begincodespacerange");
        // A single range of two-byte codes, so every source code in the subclass's mappings must
        // fit in 0000 to FFFF.
        stream.WriteLine("<0000><FFFF>");
        stream.WriteLine("endcodespacerange");

        // The subclass output lands between the codespace range and endcmap with nothing added
        // around it, so it must be complete mapping sections.
        WriteMappings(stream);

        stream.WriteLine("endcmap");
        stream.WriteLine("CMapName currentdict /CMap defineresource pop");
        stream.WriteLine("end");
        stream.WriteLine("end");
    }

    /// <summary>
    /// if overridden in successsor, writes mapped characters
    /// </summary>
    [MarkerAttribute2(true)]
    protected abstract void WriteMappings(PdfWriter stream);

    public static string FormatCharCode(int charCode)
    {
        // hexChar holds one or two chars here; when it holds two, both are hex-encoded and joined
        // with no separator, and any further chars are dropped.
        string hexChar = CodePoints.FromCodePoint(charCode);
        return string.Format("{0}{1}", NumberFormatter.ToHexString(hexChar[0]),
            hexChar.Length > 1 ? NumberFormatter.ToHexString(hexChar[1]) : string.Empty);
    }

    public static string FormatCharCodes(int[] charCodes)
    {
        // A single code returns its hex directly without a StringBuilder; an empty array skips the
        // loop and yields an empty string, and each code's hex is otherwise appended back to back.
        if (charCodes.Length == 1)
            return FormatCharCode(charCodes[0]);
        var hex = new StringBuilder(); 
        foreach (var charCode in charCodes)
        {
            hex.Append(FormatCharCode(charCode));
        }

        return hex.ToString();
    }
}
