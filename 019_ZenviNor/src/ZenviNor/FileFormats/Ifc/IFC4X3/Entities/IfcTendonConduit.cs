using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
#region IfcTendonConduit
/// <summary>
/// <para>
/// A tendon conduit defines grouped pre-tensioning tendons ducts or post-tensioned encapsulated tendons. 
/// </para>
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
public class IfcTendonConduit : IfcReinforcingElement {
#region attributes
private IfcTendonConduitTypeEnum? predefinedType; 

[IndexedProperty]
public IfcTendonConduitTypeEnum? PredefinedType {
	get { return this.predefinedType; }
	set { predefinedType = value; } 
}
#endregion
}

#endregion IfcTendonConduit

}
