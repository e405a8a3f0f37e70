/*
 * Writes a CAD layer filter object: the base class's subclass data first, then each layer name as
 * its own Cad008 attribute, in list order.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class LayerFilterWriter : CadObjectWriter2
{
    [System.Runtime.CompilerServices.SpecialName]
    protected override string __nccee5204db7a81a8c7f43a5f() => "DXFCODES_LAYERS";

    protected override void
        WriteSubclassData(CadBaseObject cadBaseObject, CadFileWriter binaryWriter)
    {
        base.WriteSubclassData(cadBaseObject, binaryWriter);
        foreach (var layerName in ((CadLayerFilter)cadBaseObject).LayerNames)
        {
            // An empty name list writes no attributes after the base data.
            binaryWriter.WriteAttribute(CadEntityAttribute.Cad008,
                layerName);
        }

    }
}
