/*
 * Registers PostScript as a format: one product edition, one file format, and a new
 * PostScriptFormatHandler made on each GetProbe call.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed class PostScriptFormat : FormatLoaderBase
{
    public override ProductEdition[] GetSegments()
    {
        return new ProductEdition[1] { ProductEdition.PostScript };
    }

    public override List<FileFormat> GetFormats()
    {
        return new List<FileFormat> { FileFormat.PostScript };
    }

    public override IImageLoader2 GetProbe()
    {
        return new PostScriptFormatHandler();
    }
}
