/*
 * Registers a loader for the Collada_DAE edition and the Collada file format; GetProbe returns a
 * new ColladaLoader on each call, cast to IImageLoader2.
 */
using ZenviNor;
using System.Collections.Generic;

internal sealed class ColladaLoader2 : FormatLoaderBase
{
    public override ProductEdition[] GetSegments() => new ProductEdition[1]
    {
        ProductEdition.Collada_DAE
    };

    public override List<FileFormat> GetFormats() => new List<FileFormat>()
    {
        FileFormat.Collada
    };

    public override IImageLoader2 GetProbe() => (IImageLoader2) new ColladaLoader();
}
