/*
 * Reads one layer resource record from a StreamContainer. The record is an 8-byte header whose
 * second 4 bytes hold a big-endian key, then a 4- or 8-byte length, then that many payload bytes.
 * The payload is wrapped in a 16- or 32-bit resource object, chosen by the mask given at
 * construction.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal class LayerResourceReader
{
    #region Fileds
    /// <summary>
    /// Only 16 and 32 are accepted. Any other value is rejected at read time, not at construction.
    /// </summary>
    private readonly int _mask;
    #endregion

    #region Constructor

    public LayerResourceReader(int obj)
        => _mask = obj;

    #endregion

    #region Method
    
    protected LayerResource ReadResource(StreamContainer obj, int align)
    {
        LayerResource lResource;
        var bytes = PsdStringIO.ReadBytes(obj, 2 * 4);
        var resource = BigEndianConverter.ReadInt32(bytes, 4);
        // The length takes 8 bytes only when LayerResource.amow accepts the key and align is 2.
        // Otherwise it takes 4 bytes.
        var should32 = LayerResource.amow(resource) && align == 2;
        bytes = PsdStringIO.ReadBytes(obj, should32 ? 2 * 4 : 4);
        var resourceLength = (should32 ? BigEndianConverter.ReadInt64(bytes, 0) : BigEndianConverter.ReadInt32(bytes, 0));
        // Both header reads happen before this check, so the stream has already advanced when an
        // unsupported mask throws.
        switch (_mask)
        {
            case 16 : lResource = new Lr16Resource();
                break;
            case 32: lResource = new Lr32Resource();
                break;
            default:
                throw new PsdImageException(StringTable.DecodeString(2109660413));
        }
        ((ILayerContainer)lResource).SetPayload(PsdStringIO.ReadBytes(obj, resourceLength));
        return lResource;
    }

    #endregion
}
