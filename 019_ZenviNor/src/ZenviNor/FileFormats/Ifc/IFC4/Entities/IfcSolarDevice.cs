using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	// ENTITY IfcSolarDevice 
	/// <remarks>
	/// 	<para>Definition from IFC4.2 documentation: http://www.buildingsmart-tech.org/ifc/IFC4x2/beta1/html/schema/ifcproductextension/lexical/ifcsolardevice.htm</para>
	/// </remarks>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSolarDevice : IfcEnergyConversionDevice
	{
		/// <summary>
		/// Occurrence-level value, kept as Nullable so absence is distinct from the enum's first
		/// member. It is stored independently of IfcSolarDeviceType.PredefinedType.
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSolarDeviceTypeEnum? _predefinedType; //: OPTIONAL IfcSolarDeviceTypeEnum;
		
		/// <remarks>Description: Identifies the predefined types of a solar device from which the type required may be set.
		/// Definition from IFC4x2/beta1 documentation: http://www.buildingsmart.org/ifc/IFC4x2/beta1/html/schema/ifcproductextension/pset/pset_solardevicetypesolarpanel.htm</remarks>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSolarDeviceTypeEnum? @PredefinedType {
			get{ return this._predefinedType; }
			set{ this._predefinedType = value; }
		}
		
	}
}
