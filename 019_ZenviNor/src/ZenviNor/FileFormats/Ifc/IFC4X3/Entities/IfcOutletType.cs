using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// An IfcOutletType defines a standardized type of <i>IfcOutlet.</i> It is used to provide type information common to 
	/// all occurrences of a type of <i>IfcOutlet</i> assigned to it. 
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcOutletType : IfcFlowTerminalType													
	{
		private IfcOutletTypeEnum? predefinedType;
		/// <summary>
		/// Get or set PredefinedType attribute of IfcOutletType entity
		/// <para> Identifies the predefined types of an outlet from which the type required may be set.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcOutletTypeEnum? PredefinedType
		{
			get { return this.predefinedType; }
			set { this.predefinedType = value; }
		}
	}
}
