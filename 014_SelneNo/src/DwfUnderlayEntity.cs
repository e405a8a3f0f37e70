/*
 * A CAD entity whose constructor only sets its type to DWFUNDERLAY.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class DwfUnderlayEntity : CadEntity2 {
	
	public DwfUnderlayEntity() : 
			base() {
		this.SetEntityType(CadConsts.CadEntityTypeName.DWFUNDERLAY);
	}
}
