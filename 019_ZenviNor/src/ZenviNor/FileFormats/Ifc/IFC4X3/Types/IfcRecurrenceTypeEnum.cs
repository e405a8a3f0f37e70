namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcRecurrenceTypeEnum
	{
				BY_DAY_COUNT,
				BY_WEEKDAY_COUNT,
				DAILY,
				MONTHLY_BY_DAY_OF_MONTH,
				MONTHLY_BY_POSITION,
				WEEKLY,
				YEARLY_BY_DAY_OF_MONTH,
				YEARLY_BY_POSITION,
	} // end IfcRecurrenceTypeEnum
