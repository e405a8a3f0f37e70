using ZenviNor.FileFormats.Ifc.Emit;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using ZenviNor.FileFormats.Ifc.IFC2X3.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSensorType : IfcDistributionControlElementType
	{
		private IfcSensorTypeEnum? predefinedType;
		[zkb]
		public IfcSensorTypeEnum? PredefinedType
		{
			get
			{
				return predefinedType;
			}
			set
			{
				predefinedType = value;
			}
		}
	}
}
