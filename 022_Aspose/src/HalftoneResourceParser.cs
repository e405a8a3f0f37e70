using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Resources;

/// <summary>
/// Parses the color halftone information resource.
/// </summary>
internal sealed class HalftoneResourceParser : IResourceReader
{
    public HalftoneResourceParser()
    {
    }

    /// <summary>
    /// Gets the resource block identifier.
    /// </summary>
    public int GetBlockCount()
    {
        // This reader reports block 1013.
        return 1013;
    }

    /// <summary>
    /// Parses the resource block from PSD format data
    /// </summary>
    /// <param name="resData">PSD format bytes.</param>
    public ResourceBlock ParseBlock(byte[] resData)
    {
        ColorHalftoneInformationResource res = new ColorHalftoneInformationResource();
        // Data shorter than 72 bytes is rejected. Longer data is kept whole, and the array is
        // stored itself, not copied.
        if (resData.Length < 72)
        {
            throw new PsdImageResourceException(StringTable.DecodeString(2109644624), res);
        }

        res.HalftoneData = resData;

        return res;
    }
}
