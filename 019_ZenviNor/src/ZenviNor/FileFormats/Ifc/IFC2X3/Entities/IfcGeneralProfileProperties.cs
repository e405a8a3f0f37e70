using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	//HIERARCHY
	//IfcGeneralProfileProperties

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcGeneralProfileProperties : IfcProfileProperties
	{
#region Private Methods

#endregion
#region Private Fields
		private IfcMassPerLengthMeasure physicalWeight;//0
		private IfcPositiveLengthMeasure perimeter;//1
		private IfcPositiveLengthMeasure minimumPlateThickness;//2
		private IfcPositiveLengthMeasure maximumPlateThickness;//3
		private IfcAreaMeasure crossSectionArea;//4
#endregion

#region Public Properties
		[Order( 0 )]
		public IfcMassPerLengthMeasure PhysicalWeight
		{
			get
			{
				return physicalWeight;
			}
			set
			{
				physicalWeight = value;
			}
		}

		[Order( 1 )]
		public IfcPositiveLengthMeasure Perimeter
		{
			get
			{
				return perimeter;
			}
			set
			{
				perimeter = value;
			}
		}

		[Order( 2 )]
		public IfcPositiveLengthMeasure MinimumPlateThickness
		{
			get
			{
				return minimumPlateThickness;
			}
			set
			{
				minimumPlateThickness = value;
			}
		}

		[Order( 3 )]
		public IfcPositiveLengthMeasure MaximumPlateThickness
		{
			get
			{
				return maximumPlateThickness;
			}
			set
			{
				maximumPlateThickness = value;
			}
		}

		[Order( 4 )]
		public IfcAreaMeasure CrossSectionArea
		{
			get
			{
				return crossSectionArea;
			}
			set
			{
				crossSectionArea = value;
			}
		}

#endregion

	}
}
