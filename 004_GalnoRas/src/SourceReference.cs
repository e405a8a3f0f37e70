/*
 * Describes a location in a file by path, position, offset and length, all fixed at construction
 * through private setters; only the resolved flag can change later, through SetResolved.
 * IsHtmlFile builds on HasSpecialPrefix to decide whether the entry is a non-empty HTML file, and
 * ToString formats the four values for display.
 */
using System;
using System.IO;

internal sealed class SourceReference
{
    /// <summary>
    /// Array.IndexOf compares exactly, so these entries must stay upper-case.
    /// </summary>
    private static readonly string[] htmlExtensions = new string[] { ".HTML", ".HTM" };

    private string filePath;
    private long position;
    private long offset;
    private long length;
    private bool resolved;

    public SourceReference(string filePath, long position, long offset, long length)
    {
        SetFilePath(filePath);
        SetPosition(position);
        SetOffset(offset);
        SetLength(length);
    }

    public string GetFilePath() { return this.filePath; }
    private void SetFilePath(string value) { this.filePath = value; }

    // position
    public long GetPosition() { return this.position; }
    private void SetPosition(long value) { this.position = value; }

    public long GetOffset() { return this.offset; }
    private void SetOffset(long value) { this.offset = value; }

    public long GetLength() { return this.length; }
    private void SetLength(long value) { this.length = value; }

    public bool IsResolved() { return this.resolved; }
    public void SetResolved(bool value) { this.resolved = value; }

    /// <summary>
    /// Compares case-insensitively under the current culture; for example, '::x', '/$Data' and
    /// '/#frag' all count as prefixed.
    /// </summary>
    public bool HasSpecialPrefix()
    {
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        return 
            GetFilePath().StartsWith("/$", true, culture) ||
            GetFilePath().StartsWith("/#", true, culture) ||
            GetFilePath().StartsWith("::", true, culture);
    }

    public bool IsHtmlFile()
    {
        // An entry counts as HTML only if it has a non-zero length and none of the special
        // prefixes. The extension is upper-cased first, so ".htm", ".Html" and ".HTML" all match.
        if (GetLength() > 0 && !HasSpecialPrefix())
        {
            // Path.GetExtension keeps the dot: 'docs/page.Htm' gives '.Htm', which is upper-cased
            // to '.HTM' and found at index 1, so the result is true.
            return Array.IndexOf(htmlExtensions, Path.GetExtension(GetFilePath()).ToUpperInvariant()) > -1;
        }

        return false;
    }

    public override string ToString()
    {
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        var format = "{0} @{1} offset: {2} len: {3}";
        var args = new object[] { GetFilePath(), GetPosition(), GetOffset(), GetLength() };

        // Example: path 'a.htm', position 5, offset 10 and length 20 give 'a.htm @5 offset: 10
        // len: 20', with the numbers formatted for the current culture.
        return string.Format(culture, format, args);
    }
}
