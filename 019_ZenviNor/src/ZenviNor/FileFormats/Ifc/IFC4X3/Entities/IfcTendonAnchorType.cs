using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
#region IfcTendonAnchorType
/// <summary>
/// <para>
/// The tendon anchor type defines a pre-defined tendon anchor type for attaching reusable defined properties. An IfcTendonAnchorType 
/// is the common definition of a generated product. Its complement is the occurrence within a project structure, the IfcTendonAnchor.
/// </para>
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
public class IfcTendonAnchorType : IfcReinforcingElementType {
#region attributes
private IfcTendonAnchorTypeEnum? predefinedType; 

[IndexedProperty]
public IfcTendonAnchorTypeEnum? PredefinedType {
	get { return this.predefinedType; }
	set { predefinedType = value; } 
}
#endregion
}

#endregion IfcTendonAnchorType

}
