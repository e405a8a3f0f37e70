using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	///<summary>
	/// An IfcShadingDevice is a device for solar or glare protection.
	/// </summary>
	/// <remarks>
	/// Historically, the IfcShadingDevice has been implemented as instances of the  wall entity or the window entity or door. Now the entity to be used as its occurrence definitions is the IfcShadingDevice.
	/// #### Property Sets for Occurrences
	/// | Property Set Name | Reference view | Description |
	/// | - | - | - |
	/// | <Def asp=''>Pset_ShadingDeviceCommon </Def> | for IfcShadingDevice | Property set shared for one or more subtypes. |
	/// #### Components:
	/// | Component   | Description  |
	/// |:-- |:------------|
	/// | IfcShadingDevice | It can be instantiated, is assigned a GlobalID. |
	/// | IfcShadingDeviceType | It can be instantiated, is assigned a GlobalID. <br> It can be related to the attribute:  <br> <Def asp=''> IfcRelDefinesByType.RelatingType : IfcShadingDeviceType </Def>|
	/// </remarks>

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcShadingDevice : IfcBuiltElement
	{
		IfcShadingDeviceTypeEnum? _PredefinedType;

		///<summary>
		/// Identifies the predefined types of a shading device element from which the type required may be set.
		/// </summary>
		/// <remarks>
		/// NOTE `TYPEDEFINEDBYTYPE`, is obtained through the `IfcRelDefinesByType` which allows to assign a shading device type that provides additional parametrization.
		/// </remarks>

		[PropertyPosition]
		public IfcShadingDeviceTypeEnum? PredefinedType {
			get => _PredefinedType;
			set => _PredefinedType = value;
		}
	}
}
