using System;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// The value specifies the time associated to the universal time.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator",  "1.0.0.0")]
	public class IfcCoordinatedUniversalTimeOffset : IfcEntityBase
	{
		#region Fields
		private Types.IfcHourInDay hourOffset;
		private Types.IfcMinuteInHour minuteOffset;
		private System.Nullable<Types.IfcAheadOrBehind> sense;
		#endregion

		#region Properties
		/// <summary>
		/// range imposed on the value of IfcCoordinatedUniversalTimeOffset.HourOffset is 0 &lt;= HourOffset &lt; 23.
		/// </summary>
		[zkb]
		public Types.IfcHourInDay HourOffset
		{
			get
			{
				return this.hourOffset;
			}
			set
			{
				this.hourOffset = value;
			}
		}
		/// <summary>
		/// The value of IfcCoordinatedUniversalTimeOffset.MinuteOffset is restricted to 0 &lt;= MinuteOffset &lt; 59.
		/// </summary>
		[zkb]
		public Types.IfcMinuteInHour MinuteOffset
		{
			get
			{
				return this.minuteOffset;
			}
			set
			{
				this.minuteOffset = value;
			}
		}
		/// <summary>
		/// Signifies whether the value from IfcCoordinatedUniversalTimeOffset.Sense.
		/// </summary>
		[zkb]
		public System.Nullable<Types.IfcAheadOrBehind> Sense
		{
			get
			{
				return this.sense;
			}
			set
			{
				this.sense = value;
			}
		}
		#endregion
	}
}
