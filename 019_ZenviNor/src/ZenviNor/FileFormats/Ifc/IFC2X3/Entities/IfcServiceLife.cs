using ZenviNor.FileFormats.Ifc.Emit;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using ZenviNor.FileFormats.Ifc.IFC2X3.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcServiceLife : IfcControl
	{
		private IfcServiceLifeTypeEnum? serviceLifeType;
		private IfcTimeMeasure serviceLifeDuration;
		[zkb]
		public IfcServiceLifeTypeEnum? ServiceLifeType
		{
			get
			{
				return serviceLifeType;
			}
			set
			{
				serviceLifeType = value;
			}
		}
		[zkb]
		public IfcTimeMeasure ServiceLifeDuration
		{
			get
			{
				return serviceLifeDuration;
			}
			set
			{
				serviceLifeDuration = value;
			}
		}
	}
}
