using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcCoordinatedUniversalTimeOffset2X3 : IfcEntityBase
	{
		private IfcHourInDay2X3 m_hourOffset;

		private IfcMinuteInHour2X3 m_minuteOffset;

		private IfcAheadOrBehind2X3? m_sense;

		[EntityAttribute]
		public IfcHourInDay2X3 HourOffset
		{
			get
			{
				return m_hourOffset;
			}
			set
			{
				m_hourOffset = value;
			}
		}

		[EntityAttribute]
		public IfcMinuteInHour2X3 MinuteOffset
		{
			get
			{
				return m_minuteOffset;
			}
			set
			{
				m_minuteOffset = value;
			}
		}

		[EntityAttribute]
		public IfcAheadOrBehind2X3? Sense
		{
			get
			{
				return m_sense;
			}
			set
			{
				m_sense = value;
			}
		}
	}
}
