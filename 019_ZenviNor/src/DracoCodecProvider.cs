/*
 * Declares a format loader for the Draco edition. It reports one product edition and one file
 * format, both Draco, and supplies a DracoImageLoader as its probe.
 */
using System.Collections.Generic;

/// <summary>
/// Registers the Draco format loader.
/// </summary>
internal sealed class DracoCodecProvider : FormatLoaderBase
{
    #region properties
    [System.Runtime.CompilerServices.SpecialName]
    public override ProductEdition[] GetSegments()
    {
        // A new array is built on each call, so a caller that changes it does not affect later
        // calls.
        return new ProductEdition[]
        {
            ProductEdition.Draco,
        };
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override List<ZenviNor.FileFormat> GetFormats()
    {
        return new List<ZenviNor.FileFormat>()
        {
            ZenviNor.FileFormat.Draco,
        };
    }
    #endregion

    #region methods

    public override IImageLoader2 GetProbe()
    {
        return new DracoImageLoader();
    }
    #endregion
}
