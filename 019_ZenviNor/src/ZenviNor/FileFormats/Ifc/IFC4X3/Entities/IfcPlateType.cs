using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
// IfcPlateType
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
///<summary>
/// This type entity defines the describable characteristics common to similar plates.
/// 
/// NOTE   Instances of this type describe the type of plate product that will be associated through the IfcRelDefinesByType relationship.
/// 
/// HISTORY    New entity in IFC2x.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPlateType : IfcBuiltElementType
{

	#region IfcPlateType.PredefinedType
	private IfcPlateTypeEnum? _predefinedType;
	/// <summary>
	/// Identifies the predefined types of a plate element from which the type required may be set.
	/// </summary>
	[IfcMember]
	public IfcPlateTypeEnum? PredefinedType
	{
		get => _predefinedType;
		set => _predefinedType = value;
	}
	#endregion
}
