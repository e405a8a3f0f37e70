using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	///<para>IfcFlowInstrumentType defines a type of instrumentation that is used to sense the properties of flow within a flow distribution system.</para>
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcFlowInstrumentType2X3 : IfcDistributionControlElementType2X3
	{
		private IfcFlowInstrumentTypeEnum2X3? predefinedType;
		///<summary>
		///<para>PredefinedType (optional) is used to identify the predefined types of a flow instrument type from which the type required may be set.</para>
		///</summary>
		[EntityAttribute]
		public IfcFlowInstrumentTypeEnum2X3? PredefinedType
		{
			get
			{
				return this.predefinedType;
			}
			set
			{
				this.predefinedType = value;
			}
		}
	}
}
