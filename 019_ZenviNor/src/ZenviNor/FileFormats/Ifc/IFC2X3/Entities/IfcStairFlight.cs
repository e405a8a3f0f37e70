using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStairFlight : IfcBuildingElement
	{
		private long numberOfRiser;

		private long numberOfTreads;

		private IfcPositiveLengthMeasure riserHeight;

		private IfcPositiveLengthMeasure treadLength;

		[zkb]
		public long NumberOfRiser
		{
			get
			{
				return numberOfRiser;
			}
			set
			{
				numberOfRiser = value;
			}
		}

		[zkb]
		public long NumberOfTreads
		{
			get
			{
				return numberOfTreads;
			}
			set
			{
				numberOfTreads = value;
			}
		}

		[zkb]
		public IfcPositiveLengthMeasure RiserHeight
		{
			get
			{
				return riserHeight;
			}
			set
			{
				riserHeight = value;
			}
		}

		[zkb]
		public IfcPositiveLengthMeasure TreadLength
		{
			get
			{
				return treadLength;
			}
			set
			{
				treadLength = value;
			}
		}
	}
}
