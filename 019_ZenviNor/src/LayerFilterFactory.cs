/*
 * Supplies a newly constructed CadLayerFilter on each GetBaseObject call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class LayerFilterFactory : IBaseObjectProvider {
	public  CadBaseObject GetBaseObject() {
		return new CadLayerFilter();
	}
}
