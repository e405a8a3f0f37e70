/*
 * Checks that page and options are given, then writes the page to the stream with
 * SvgPageWriter.WritePage, passing false and options.domi().
 */
using System;
using System.IO;

internal sealed class SvgPageExporter
{
    public static void WriteSvg(Stream stream, Aspose.Rendering.GarmenixPage page, SelneNo.ImageOptions.SvgOptions options)
    {
        if (page == null || options == null)
        {
            // When both arguments are null, the exception names the page argument.
            throw new ArgumentNullException(paramName: page == null ? StringTable.GetString(1522927142) : StringTable.GetString(1522759362));
        }
        SvgPageWriter.WritePage(page, false, stream, options.domi());
    }
}
