/*
 * Adds one optional space heater type to the flow terminal base, held as a nullable enum behind a
 * plain get/set property.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	// ENTITY IfcSpaceHeater 
	/// <remarks>
	/// 	<para>Definition from IFC4.2 documentation: http://www.buildingsmart-tech.org/ifc/IFC4x2/beta1/html/schema/ifchvacdomain/lexical/ifcspaceheater.htm</para>
	/// </remarks>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSpaceHeater : IfcFlowTerminal
	{
		/// <summary>
		/// Null means no predefined type was given, and assigning null clears a type set earlier.
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSpaceHeaterTypeEnum? _predefinedType; //: OPTIONAL IfcSpaceHeaterTypeEnum;
		
		/// <remarks>Definition from IFC2x4 documentation: http://www.buildingsmart-tech.org/ifc/IFC2x4/rc2/html/ifchvacdomain/lexical/ifcspaceheater.htm</remarks>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcSpaceHeaterTypeEnum? @PredefinedType {
			get{ return this._predefinedType; }
			// The setter stores any value of the enum type without checking it.
			set{ this._predefinedType = value; }
		}
	}
	
}
