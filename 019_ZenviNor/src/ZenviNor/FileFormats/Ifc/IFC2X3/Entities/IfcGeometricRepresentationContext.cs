using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	//HIERARCHY
	//IfcGeometricRepresentationContext

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcGeometricRepresentationContext : IfcRepresentationContext
	{
#region Private Methods
		private bool AuxiliaryReference( IfcGeometricRepresentationSubContext s )
		{
			if( s.ParentContext == null )
			{
				return false;
			}

			return s.ParentContext.Equals( this );
		}
#endregion
#region Private Fields
		private IfcDimensionCount coordinateSpaceDimension;//0
		private double precision;//1
		private IfcAxis2Placement worldCoordinateSystem;//2
		private IfcDirection trueNorth;//3
#endregion

#region Public Properties
		[Order( 0 )]
		public IfcDimensionCount CoordinateSpaceDimension
		{
			get
			{
				return coordinateSpaceDimension;
			}
			set
			{
				coordinateSpaceDimension = value;
			}
		}

		[Order( 1 )]
		public double Precision
		{
			get
			{
				return precision;
			}
			set
			{
				precision = value;
			}
		}

		[Order( 2 )]
		public IfcAxis2Placement WorldCoordinateSystem
		{
			get
			{
				return worldCoordinateSystem;
			}
			set
			{
				worldCoordinateSystem = value;
			}
		}

		[Order( 3 )]
		public IfcDirection TrueNorth
		{
			get
			{
				return trueNorth;
			}
			set
			{
				trueNorth = value;
			}
		}

#endregion

	}
}
