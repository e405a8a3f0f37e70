/*
 * Registers one IGES entry as both the product segment and the file format, with an IgesLoader as
 * the probe.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor;

internal sealed class FormatProvider : FormatLoaderBase
{
    [SpecialName]
    public override ProductEdition[] GetSegments() => new[]{ProductEdition.IGES};

    [SpecialName]
    public override List<FileFormat> GetFormats() => new List<FileFormat>() { FileFormat.IGES };
    public override IImageLoader2 GetProbe() => new IgesLoader();
}
