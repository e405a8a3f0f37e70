using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	// ENTITY IfcSpaceHeaterType 
	/// <remarks>
	/// 	<para>Definition from IFC4.2 documentation: http://www.buildingsmart-tech.org/ifc/IFC4x2/beta1/html/schema/ifchvacdomain/lexical/ifcspaceheatertype.htm</para>
	/// </remarks>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSpaceHeaterType : IfcFlowTerminalType
	{
		/// <summary>
		/// Type-level value for every space heater typed by this object, kept as Nullable. Nothing
		/// here keeps it in step with the occurrences' own PredefinedType.
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSpaceHeaterTypeEnum? _predefinedType; //: OPTIONAL IfcSpaceHeaterTypeEnum;
		
		/// <remarks>(*IfcSpaceHeater.PredefinedType accepted value, otherwise PROPERTY
		///  NOTE	The property may carry enumeration strings that begin with USERDEFINED. In those cases requires the user/derived class to use the PredefinedType and ElementType as user defined entry.*)
		/// Definition from IFC4x2/beta1 documentation: http://www.buildingsmart-tech.org/ifc/IFC4x2/beta1/html/schema/ifchvacdomain/lexical/ifcspaceheatertype.htm</remarks>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSpaceHeaterTypeEnum? @PredefinedType {
			get{ return this._predefinedType; }
			set{ this._predefinedType = value; }
		}
	}
	
}
