using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
// IfcPlate
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
///<summary>
/// A plate is a component of a plate system more or less in a plane, which is designed to separate or constrain spaces, for example, roof slabs, wall panels or suspended ceilings.
/// 
/// HISTORY    New entity in IFC2x
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPlate : IfcBuiltElement
{

	#region IfcPlate.PredefinedType
	private IfcPlateTypeEnum? _predefinedType;
	/// <summary>
	/// Identifies the predefined types of a plate element. If the type is not among the listed then the enumeration value USERDEFINED shall be used and the attribute ObjectType shall be given.
	/// </summary>
	[IfcMember]
	public IfcPlateTypeEnum? PredefinedType
	{
		get => _predefinedType;
		set => _predefinedType = value;
	}
	#endregion
}
