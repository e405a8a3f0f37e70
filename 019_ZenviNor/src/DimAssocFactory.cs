/*
 * Returns a new, empty dimension-association object on each GetBaseObject call.
 */
using ZenviNor.FileFormats.Cad.CadObjects.DimAssoc;

internal sealed class DimAssocFactory : IBaseObjectProvider {
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject() {
        return new CadDimAssoc();
    }
}
