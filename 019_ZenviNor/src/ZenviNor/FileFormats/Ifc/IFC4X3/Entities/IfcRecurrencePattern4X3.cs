using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcRecurrencePattern4X3 : IfcEntityBase
	{
		private IfcRecurrenceTypeEnum4X3? recurrenceType;
		private IfcCollection<IfcDayInMonthNumber4X3> dayComponent;
		private IfcCollection<IfcDayInWeekNumber4X3> weekdayComponent;
		private IfcCollection<IfcMonthInYearNumber4X3> monthComponent;
		private IfcInteger4X3 position;
		private IfcInteger4X3 interval;
		private IfcInteger4X3 occurrences;
		private IfcCollection<Entities.IfcTimePeriod4X3> timePeriods;
		[EntityAttribute] public IfcRecurrenceTypeEnum4X3? RecurrenceType { get { return recurrenceType; } set { recurrenceType = value; } }
		[EntityAttribute] [TypeReference(TargetType = typeof(IfcDayInMonthNumber4X3))] public IfcCollection<IfcDayInMonthNumber4X3> DayComponent { get { return dayComponent; } set { dayComponent = value; } }
		[EntityAttribute] [TypeReference(TargetType = typeof(IfcDayInWeekNumber4X3))] public IfcCollection<IfcDayInWeekNumber4X3> WeekdayComponent { get { return weekdayComponent; } set { weekdayComponent = value; } }
		[EntityAttribute] [TypeReference(TargetType = typeof(IfcMonthInYearNumber4X3))] public IfcCollection<IfcMonthInYearNumber4X3> MonthComponent { get { return monthComponent; } set { monthComponent = value; } }
		[EntityAttribute] public IfcInteger4X3 Position { get { return position; } set { position = value; } }
		[EntityAttribute] public IfcInteger4X3 Interval { get { return interval; } set { interval = value; } }
		[EntityAttribute] public IfcInteger4X3 Occurrences { get { return occurrences; } set { occurrences = value; } }
		[EntityAttribute] [TypeReference(TargetType = typeof(Entities.IfcTimePeriod4X3))] public IfcCollection<Entities.IfcTimePeriod4X3> TimePeriods { get { return timePeriods; } set { timePeriods = value; } }
	}
}
