/*
 * Registers STL support by reporting STL as the only product edition and the only file format, and
 * returns a new StlImageLoader each time a probe is requested.
 */
#nullable disable
using System.Collections.Generic;
using ZenviNor;

#nullable enable

internal sealed class StlFormatInfo : FormatLoaderBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override ProductEdition[] GetSegments() => new ProductEdition[1]
    {
        ProductEdition.STL
    };

    [System.Runtime.CompilerServices.SpecialName]
    public override List<FileFormat> GetFormats() => new List<FileFormat>()
    {
        FileFormat.STL
    };

    public override IImageLoader2 GetProbe() => new StlImageLoader();
}
