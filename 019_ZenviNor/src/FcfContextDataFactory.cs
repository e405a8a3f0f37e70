/// <summary>
/// Supplies a fresh CadAcDbFcfObjectContextData for each GetBaseObject call.
/// </summary>
internal sealed class FcfContextDataFactory : IBaseObjectProvider {
	public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject() {
		return new ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbFcfObjectContextData();
	}
}
