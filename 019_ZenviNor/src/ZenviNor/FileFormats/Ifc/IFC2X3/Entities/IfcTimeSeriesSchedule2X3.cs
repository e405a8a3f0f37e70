using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.Architecture.Enum;
using ZenviNor.FileFormats.Ifc.ErrorStorage;
using ZenviNor.FileFormats.Ifc.GeometricConstraintResource;
using ZenviNor.FileFormats.Ifc.GeometricModelResource;
using ZenviNor.FileFormats.Ifc.GeometryResource;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.Querying;
using ZenviNor.FileFormats.Ifc.Utils;
using ZenviNor.FileFormats.Ifc.GeometricModelResource.Enum;
using ZenviNor.FileFormats.Ifc.GeometryResource.Enum;
using ZenviNor.FileFormats.Ifc.StructuralElementsDomain;
using ZenviNor.FileFormats.Ifc.StructuralRelatedResource;
using ZenviNor.FileFormats.Ifc.ProfilePropertyResource;
using ZenviNor.FileFormats.Ifc.QuantityResource;
using ZenviNor.FileFormats.Ifc.GeometricConstraintResource.Enum;
using ZenviNor.FileFormats.Ifc.KernelExtension;
using ZenviNor.FileFormats.Ifc.MaterialResource;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcTimeSeriesSchedule2X3: IfcControl2X3
	{
		private IfcCollection<IfcDateTimeSelect2X3> applicableDates;
		private IfcTimeSeriesScheduleTypeEnum2X3? timeSeriesScheduleType;
		private IfcTimeSeries2X3 timeSeries;

		[EntityAttribute()]
		[TypeReference(TargetType = typeof(IfcDateTimeSelect2X3))]
		public IfcCollection<IfcDateTimeSelect2X3> ApplicableDates
		{
			get
			{
				return applicableDates;
			}
			set
			{
            	applicableDates = value;
			}
		}

		[EntityAttribute()]
		public IfcTimeSeriesScheduleTypeEnum2X3? TimeSeriesScheduleType
		{
			get
			{
				return timeSeriesScheduleType;
			}
			set
			{
            	timeSeriesScheduleType = value;
			}
		}

		[EntityAttribute()]
		public IfcTimeSeries2X3 TimeSeries
		{
			get
			{
				return timeSeries;
			}
			set
			{
            	timeSeries = value;
			}
		}
	}
}
