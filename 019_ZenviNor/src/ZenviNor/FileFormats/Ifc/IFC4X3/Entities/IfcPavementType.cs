using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// IfcPavementType is the type entity of the built element pavement. 
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPavementType : IfcBuiltElementType													
	{
		private IfcPavementTypeEnum? predefinedType;
		/// <summary>
		/// Get or set PredefinedType attribute of IfcPavementType entity
		/// <para> Identifies the predefined types of a pavement element from which the type required may be set.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcPavementTypeEnum? PredefinedType
		{
			get { return this.predefinedType; }
			set { this.predefinedType = value; }
		}
	}
}
