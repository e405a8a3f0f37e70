using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	// ENTITY IfcShadingDeviceType 
	/// <remarks>
	/// 	<para>Definition from IFC4.2 documentation: http://www.buildingsmart-tech.org/ifc/IFC4x2/beta1/html/schema/ifcsharedbldgelements/lexical/ifcshadingdevicetype.htm</para>
	/// </remarks>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcShadingDeviceType : IfcBuildingElementType
	{
		/// <summary>
		/// Kept as Nullable so that an omitted attribute stays null. Otherwise it would read as the
		/// enum's first member, which is what default(T) gives.
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcShadingDeviceTypeEnum? _predefinedType; //: OPTIONAL IfcShadingDeviceTypeEnum;
		
		/// <remarks>(*IfcShadingDevice.PredefinedType accepted value, otherwise PROPERTY
		///  NOTE	The property may carry enumeration strings that begin with USERDEFINED. In those cases requires the user/derived class to use the PredefinedType and ElementType as user defined entry.*)
		/// Definition from IFC4x2/beta1 documentation: http://www.buildingsmart-tech.org/ifc/IFC4x2/beta1/html/schema/ifcsharedbldgelements/lexical/ifcshadingdevicetype.htm</remarks>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcShadingDeviceTypeEnum? @PredefinedType {
			get{ return this._predefinedType; }
			// The setter stores any value as given and does no check against ElementType.
			set{ this._predefinedType = value; }
		}
		
	}
}
