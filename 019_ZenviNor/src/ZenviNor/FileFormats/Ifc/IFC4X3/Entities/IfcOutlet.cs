using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// An outlet is a terminal device into which plugs for electrical power or communications are inserted.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcOutlet : IfcFlowTerminal													
	{
		private IfcOutletTypeEnum? predefinedType;
		/// <summary>
		/// Get or set PredefinedType attribute of IfcOutlet entity
		/// <para> Identifies the predefined types of a outlet from which the type required may be set.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcOutletTypeEnum? PredefinedType
		{
			get { return this.predefinedType; }
			set { this.predefinedType = value; }
		}
	}
}
