/*
 * Represents an IDBUFFER object that holds a mutable list of handle strings, starting empty.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class IdBufferObject : CadBaseObject {
	
	private List<string> handles;
	
	public IdBufferObject() {
		SetTypeName(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.IDBUFFER);
		SetHandles(new List<string>());
	}
	
	public  List<string> GetHandles() {
		return handles;
	}
	
	
	public  void SetHandles(List<string> value) {
		handles = value;
	}
	
	
	/// <summary>
	/// The visitor must be a CadObjectVisitor2, otherwise the cast throws InvalidCastException.
	/// </summary>
	internal override void Accept(ICadEntityVisitor visitor) {
		((CadObjectVisitor2)visitor).VisitCadAcDbLayerStateRecord(this);
	}
}
