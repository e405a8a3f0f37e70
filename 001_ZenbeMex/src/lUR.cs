/*
 * Recognises an EPUB package from its content. The source is first checked with y() against
 * xu.O(), and a source that fails gives null without opening anything. The archive entries are
 * then read one by one until one has a name matching a stored string, ignoring case. Its UTF-8
 * text, lower-cased and trimmed, must also equal a second stored string. That first match returns
 * Epub with UTF-8 encoding.
 */
using System;
using System.Text;
using ZenbeMex;

/// <summary>
/// Helper for detecting EPUB files by content.
/// </summary>
internal static class lUR
{
    internal static ZenbeMex.FileFormatInfo d(tu source)
    {
        source.Y();
        if (!source.y(
                xu.O()))
        {
            return null;
        }
        xu archive = new xu(
            source.w());
        try
        {
            // The archive is disposed in the finally block whether a match returns early, the loop
            // ends or reading throws.
            while (archive.n())
            {
                if (string.Equals(
                        archive.b(),
                        YFP.O(-746381347),
                        System.StringComparison.OrdinalIgnoreCase)
                    && Encoding
                        .UTF8.GetString(
                            archive.e())
                        .ToLowerInvariant()
                        .Trim()
                    == YFP.O(-745849503))
                {
                    ZenbeMex.FileFormatInfo info = new ZenbeMex.FileFormatInfo();
                    info.V(
                        ZenbeMex.LoadFormat.Epub);
                    info.U(
                        System
                            .Text.Encoding.UTF8);
                    return info;
                }
            }
        }
        finally
        {
            ((IDisposable)archive).Dispose();
        }
        return null;
    }
}
