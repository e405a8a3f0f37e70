namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public  class IfcRecurrencePattern : IfcEntityBase
{

	/// <summary>
	/// Indicates the nature of the recurrence pattern.
	/// </summary>
	[significant]
	public IfcRecurrenceTypeEnum? RecurrenceType { get; set; }

	/// <summary>
	/// Indicates the days on which the recurrence occurs. (0 or 1 allowed only).
	/// </summary>
	[significant]
	[Unordered(ItemType = typeof(IfcDayInMonthNumber))]
	public IfcCollection<IfcDayInMonthNumber> DayComponent { get; set; }

	/// <summary>
	/// Indicates the days on which the recurrence occurs. (0 or 1 allowed only).
	/// </summary>
	[significant]
	[Unordered(ItemType = typeof(IfcDayInWeekNumber))]
	public IfcCollection<IfcDayInWeekNumber> WeekdayComponent { get; set; }

	/// <summary>
	/// Indicates the months in which the recurrence occurs. (0 or 1 allowed only).
	/// </summary>
	[significant]
	[Unordered(ItemType = typeof(IfcMonthInYearNumber))]
	public IfcCollection<IfcMonthInYearNumber> MonthComponent { get; set; }

	/// <summary>
	/// For a monthly recurrence, gives the week of the month (either 1,2,3, 4, or 5) on which the pattern recurs.
	/// </summary>
	[significant]
	public IfcInteger Position { get; set; }

	/// <summary>
	/// The number of intervening months between each recurrence.
	/// </summary>
	[significant]
	public IfcInteger Interval { get; set; }

	/// <summary>
	/// For a date, the number of occurrences (the number of recurrences); for a time (clock time), the number of recurring
	///  time periods including the initial time period.
	/// </summary>
	[significant]
	public IfcInteger Occurrences { get; set; }

	/// <summary>
	/// For a clock recurrence pattern, provides the recurring time periods to and from which the pattern applies within
	/// each day.
	/// </summary>
	[significant]
	[Unordered(ItemType = typeof(IfcTimePeriod))]
	public IfcCollection<IfcTimePeriod> TimePeriods { get; set; }
}
