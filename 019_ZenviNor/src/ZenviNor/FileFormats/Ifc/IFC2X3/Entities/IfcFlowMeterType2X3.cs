using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	///<para>A flow meter type is a type of flow controller that is able to measure the volume flow rate as a ratio of time or mass flow rate as a ratio of time.</para>
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcFlowMeterType2X3 : IfcFlowControllerType2X3
	{
		private IfcFlowMeterTypeEnum2X3? predefinedType;
		///<summary>
		///<para>PredefinedType (optional) is used to identify the predefined types of a flow meter type from which the type required may be set.</para>
		///</summary>
		[EntityAttribute]
		public IfcFlowMeterTypeEnum2X3? PredefinedType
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
