using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
#region IfcTendonAnchor
/// <summary>
/// <para>
/// An IfcTendonAnchor is a collection of components at the boundary of a construction with duty of anchoring prestressing tendons. 
/// Its physical representation typically comprises standardized equipment holding prestressing tendons at the end of a construction
/// . The anchors may have varying shape and properties. Anchors may be for single, double or multi-strand or single bar prestressing.
/// </para></summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
public class IfcTendonAnchor : IfcReinforcingElement {
#region attributes
private IfcTendonAnchorTypeEnum? predefinedType; 

[IndexedProperty]
public IfcTendonAnchorTypeEnum? PredefinedType {
	get { return this.predefinedType; }
	set { predefinedType = value; } 
}
#endregion
}

#endregion IfcTendonAnchor

}
