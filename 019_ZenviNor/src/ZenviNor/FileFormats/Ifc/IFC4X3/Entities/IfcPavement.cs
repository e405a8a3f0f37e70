using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// The IfcPavement is a type of construction that is directly supporting a vehicle roadway. It provides a smooth, 
	/// stable and durable surface for primarily vehicle tires. It can also be used for pedestrian walkways. 
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPavement : IfcBuiltElement													
	{
		private IfcPavementTypeEnum? predefinedType;
		/// <summary>
		/// Get or set PredefinedType attribute of IfcPavement entity
		/// <para> Denotes the predefined types of pavement.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcPavementTypeEnum? PredefinedType
		{
			get { return this.predefinedType; }
			set { this.predefinedType = value; }
		}
	}
}
