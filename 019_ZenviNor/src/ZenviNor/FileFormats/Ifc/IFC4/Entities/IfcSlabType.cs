using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	// ENTITY IfcSlabType 
	/// <remarks>
	/// 	<para>Definition from IFC4.2 documentation: http://www.buildingsmart-tech.org/ifc/IFC4x2/beta1/html/schema/ifcproductextension/lexical/ifcslabtype.htm</para>
	/// </remarks>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSlabType : IfcBuildingElementType
	{
		/// <summary>
		/// Type-level value for every slab typed by this object. Nothing here keeps it in step with
		/// the occurrences' own PredefinedType.
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSlabTypeEnum? _predefinedType; //: OPTIONAL IfcSlabTypeEnum;
		
		/// <remarks>(*IfcSlab.PredefinedType accepted value, otherwise PROPERTY
		///  NOTE	The property may carry enumeration strings that begin with USERDEFINED. In those cases requires the user/derived class to use the PredefinedType and ElementType as user defined entry.*)
		/// Definition from IFC4x2/beta1 documentation: http://www.buildingsmart-tech.org/ifc/IFC4x2/beta1/html/schema/ifcproductextension/lexical/ifcslabtype.htm</remarks>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSlabTypeEnum? @PredefinedType {
			get{ return this._predefinedType; }
			set{ this._predefinedType = value; }
		}
		
	}
}
