using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	///<para>IfcFanType defines a type of fan.    NOTE  Fans are used to move air through an air distribution system.</para>
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcFanType2X3 : IfcFlowMovingDeviceType2X3
	{
		private IfcFanTypeEnum2X3? predefinedType;
		///<summary>
		///<para>PredefinedType (optional) is used to identify the predefined types of a fan type from which the type required may be set.</para>
		///</summary>
		[EntityAttribute]
		public IfcFanTypeEnum2X3? PredefinedType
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
