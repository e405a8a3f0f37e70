using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

#pragma warning disable 1591
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public  class IfcStairFlight : IfcBuildingElement
	{
		private IfcInteger numberOfRisers;
		private IfcInteger numberOfTreads;
		private IfcPositiveLengthMeasure riserHeight;
		private IfcPositiveLengthMeasure treadLength;
		private Nullable<IfcStairFlightTypeEnum> predefinedType;

		[zkb]
		public IfcInteger NumberOfRisers
		{
			get { return numberOfRisers;}
			set { numberOfRisers = value;}
		}

		[zkb]
		public IfcInteger NumberOfTreads
		{
			get { return numberOfTreads;}
			set { numberOfTreads = value;}
		}

		[zkb]
		public IfcPositiveLengthMeasure RiserHeight
		{
			get { return riserHeight;}
			set { riserHeight = value;}
		}

		[zkb]
		public IfcPositiveLengthMeasure TreadLength
		{
			get { return treadLength;}
			set { treadLength = value;}
		}

		[zkb]
		public Nullable<IfcStairFlightTypeEnum> PredefinedType
		{
			get { return predefinedType;}
			set { predefinedType = value;}
		}
	}
}
