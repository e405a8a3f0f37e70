/*
 * Adds one optional slab type to the building element base, held as a nullable enum behind a plain
 * get/set property.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	// ENTITY IfcSlab 
	/// <remarks>
	/// 	<para>Definition from IFC4.2 documentation: http://www.buildingsmart-tech.org/ifc/IFC4x2/beta1/html/schema/ifcproductextension/lexical/ifcslab.htm</para>
	/// </remarks>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSlab : IfcBuildingElement
	{
		/// <summary>
		/// Null means no predefined type was set; a non-nullable enum would default to zero and
		/// hide that absence.
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSlabTypeEnum? _predefinedType; //: OPTIONAL IfcSlabTypeEnum;
		
		/// <remarks>Definition from IFC2x4 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifcproductextension/lexical/ifcslab.htm</remarks>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSlabTypeEnum? @PredefinedType {
			get{ return this._predefinedType; }
			set{ this._predefinedType = value; }
		}
		
	}
}
