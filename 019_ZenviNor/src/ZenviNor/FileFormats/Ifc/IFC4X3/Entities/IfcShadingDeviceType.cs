using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	///<summary>
	/// An IfcShadingDevice is a device for solar or glare protection.
	/// </summary>
	/// <remarks>
	/// Historically, the IfcShadingDevice has been implemented as instances of the wall entity or the window entity or door. Now the entity to be used as its occurrence definitions is the IfcShadingDevice.
	/// #### Components:
	/// | Component   | Description  |
	/// |-------------| ------------                          |
	/// | IfcShadingDevice | It can be instantiated, is assigned a GlobalID. |
	/// | IfcShadingDeviceType | It can be instantiated, is assigned a GlobalID. <br> It can be related to the attribute:  <br> <Def asp=''> IfcRelDefinesByType.RelatingType : IfcShadingDeviceType </Def> |
	/// ### Predefined types for IfcShadingDeviceType
	/// | Enum | Description |
	/// | ---- | ----------- |
	/// | <Def asp=''> BLIND  </Def> | A type of device that is movable, mainly with narrow blades mounted coplanar. |
	/// | <Def asp=''> CANOPY </Def> | A type of device that is movable, may be flexible, mainly external to the building envelope. |
	/// | <Def asp=''> FIN    </Def> | A type of device that is static, mainly with large areas mounted normal to the building envelope. |
	/// | <Def asp=''> SCREEN </Def> | A type of device that is movable, which is mainly without blades mounted coplanar with the building envelope. |
	/// | <Def asp=''> USERDEFINED </Def> | A user defined value is provided. |
	/// | <Def asp=''> NOTDEFINED </Def> | The value is not defined. |
	/// </remarks>

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcShadingDeviceType : IfcBuiltElementType
	{
		IfcShadingDeviceTypeEnum? _PredefinedType;

		///<summary>
		/// Identifies the predefined types of a shading device element type from which the type required may be set. For subtypes of other types, different predefined types may be defined.
		/// </summary>

		[PropertyPosition]
		public IfcShadingDeviceTypeEnum? PredefinedType {
			get => _PredefinedType;
			set => _PredefinedType = value;
		}
	}
}
