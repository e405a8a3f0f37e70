using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcWindow4 : IfcBuildingElement4
	{
		private Ifc.IFC4.Types.IfcPositiveLengthMeasure4 overallHeight;

		private Ifc.IFC4.Types.IfcPositiveLengthMeasure4 overallWidth;

		private Ifc.IFC4.Types.IfcWindowTypeEnum4? predefinedType;

		private Ifc.IFC4.Types.IfcWindowTypePartitioningEnum4? partitioningType;

		private Ifc.IFC4.Types.IfcLabel4 userDefinedPartitioningType;

		[EntityAttribute]
		public Ifc.IFC4.Types.IfcPositiveLengthMeasure4 OverallHeight
		{
			get
			{
				return overallHeight;
			}
			set
			{
				overallHeight = value;
			}
		}

		[EntityAttribute]
		public Ifc.IFC4.Types.IfcPositiveLengthMeasure4 OverallWidth
		{
			get
			{
				return overallWidth;
			}
			set
			{
				overallWidth = value;
			}
		}

		[EntityAttribute]
		public Ifc.IFC4.Types.IfcWindowTypeEnum4? PredefinedType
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

		[EntityAttribute]
		public Ifc.IFC4.Types.IfcWindowTypePartitioningEnum4? PartitioningType
		{
			get
			{
				return partitioningType;
			}
			set
			{
				partitioningType = value;
			}
		}

		[EntityAttribute]
		public Ifc.IFC4.Types.IfcLabel4 UserDefinedPartitioningType
		{
			get
			{
				return userDefinedPartitioningType;
			}
			set
			{
				userDefinedPartitioningType = value;
			}
		}
	}
}
