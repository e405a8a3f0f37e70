using ZenviNor.FileFormats.Ifc.Emit;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using ZenviNor.FileFormats.Ifc.IFC2X3.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcServiceLifeFactor : IfcPropertySetDefinition
	{
		private IfcServiceLifeFactorTypeEnum? predefinedType;
		private IfcMeasureValue upperValue;
		private IfcMeasureValue mostUsedValue;
		private IfcMeasureValue lowerValue;
		[zkb]
		public IfcServiceLifeFactorTypeEnum? PredefinedType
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
		[zkb]
		public IfcMeasureValue UpperValue
		{
			get
			{
				return upperValue;
			}
			set
			{
				upperValue = value;
			}
		}
		[zkb]
		public IfcMeasureValue MostUsedValue
		{
			get
			{
				return mostUsedValue;
			}
			set
			{
				mostUsedValue = value;
			}
		}
		[zkb]
		public IfcMeasureValue LowerValue
		{
			get
			{
				return lowerValue;
			}
			set
			{
				lowerValue = value;
			}
		}
	}
}
