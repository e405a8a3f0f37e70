using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.TypesControl.TransactionMechanism;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Entity that implements IFC interface IfcLocalTime.
	///<summary>
	/// <remarks>
	/// <para>h3>IFC definition: </h3>
	/// <i>entity IfcLocalTime</i>
	/// HourComponent: The hour part of the time.
	/// MinuteComponent: An optional value for the minute part of the time.
	/// SecondComponent: An optional value (either as whole number or with decimal digits) for the second and hundredth part of a second of the time.
	/// Zone: An optional value for the time zone, that is the difference from the worlds time zones to the local time, expressed in minutes. For zone values east of the Greenwich Meridian, the time zone is quantified as positive, e.g. a zone value of 120 corresponds to a local time that is 2 hrs later than the Coordinated Universal Time (UTC), while for zone values west of the Greenwich Meridian, the time zone is a negative value, e.g. a zone value of = 120 corresponds to a local time that is 2 hrs earlier than the UTC. The attribute DaylightSavingOffset may additionally adjust the time.
	/// DaylightSavingOffset: An optional value for a time offset during daylight saving, that is apart of the year of about 8 month between end of March and end of October. Time offset values are expressed again in minutes. During daylight saving the resulting local time is: UTC + Zone + DaylightSavingOffset = local time. For most countries, the DaylightSavingOffset equals 60.
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcLocalTime2X3 : IfcEntityBase
	{
		#region Fields
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcHourInDay2X3 hourComponent;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMinuteInHour2X3 minuteComponent;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSecondInMinute2X3 secondComponent;
		private IfcCoordinatedUniversalTimeOffset2X3 zone;
		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDaylightSavingHour2X3 daylightSavingOffset;
		#endregion
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcHourInDay2X3 HourComponent { get { return this.hourComponent; } set { this.hourComponent = value; } }
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMinuteInHour2X3 MinuteComponent { get { return this.minuteComponent; } set { this.minuteComponent = value; } }
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSecondInMinute2X3 SecondComponent { get { return this.secondComponent; } set { this.secondComponent = value; } }
		[EntityAttribute]
		public IfcCoordinatedUniversalTimeOffset2X3 Zone { get { return this.zone; } set { this.zone = value; } }
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcDaylightSavingHour2X3 DaylightSavingOffset { get { return this.daylightSavingOffset; } set { this.daylightSavingOffset = value; } }
	}
}
