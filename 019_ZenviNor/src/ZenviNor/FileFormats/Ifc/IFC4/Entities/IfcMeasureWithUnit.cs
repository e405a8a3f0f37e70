using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMeasureWithUnit : Entities.IfcEntityBase
	{
		public IfcMeasureWithUnit()
			: base()
		{
		}
		Types.IfcValue valueComponent;
		/// <summary>
		/// The measured value.
		/// </summary>
		[FromParserAttribute]
		public Types.IfcValue ValueComponent
		{
			get
			{
				return valueComponent; 
			}
			set
			{
				valueComponent = value; 
			}
		}

		Types.IfcUnit unitComponent;
		/// <summary>
		/// The unit used for the measurement.
		/// </summary>
		[FromParserAttribute]
		public Types.IfcUnit UnitComponent
		{
			get
			{
				return unitComponent; 
			}
			set
			{
				unitComponent = value; 
			}
		}

	}
}
