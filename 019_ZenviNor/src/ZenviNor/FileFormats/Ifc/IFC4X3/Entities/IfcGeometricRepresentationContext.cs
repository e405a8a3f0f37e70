using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
	
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGeometricRepresentationContext : IfcRepresentationContext
	{
		private IfcDimensionCount coordinateSpaceDimension;
		private IfcReal precision;
		private IfcAxis2Placement worldCoordinateSystem;
		private IfcDirection trueNorth;
		
		[LateBoundPropertyAttribute()]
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
		
		[LateBoundPropertyAttribute()]
		public IfcReal Precision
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
		
		[LateBoundPropertyAttribute()]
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
		
		[LateBoundPropertyAttribute()]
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
		
		private bool IsSubContextOfThis(IfcGeometricRepresentationSubContext v)
		{
			return v.ParentContext != null && v.ParentContext.Equals(this);
		}
		
		private bool IsSourceOfOperation(IfcCoordinateOperation v)
		{
			return v.SourceCRS != null && v.SourceCRS.Equals(this);
		}
	} 
}
