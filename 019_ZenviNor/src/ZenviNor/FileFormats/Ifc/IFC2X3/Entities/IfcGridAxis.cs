using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System;
using System.CodeDom.Compiler;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	//HIERARCHY
	//IfcGridAxis

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcGridAxis : IfcEntityBase
	{
#region Private Methods
		private bool BeAWAxis( IfcGrid a )
		{
			if( a.WAxes == null )
			{
				return false;
			}

			return a.WAxes.Contains( this );
		}

		private bool BeAVAxis( IfcGrid a )
		{
			if( a.VAxes == null )
			{
				return false;
			}

			return a.VAxes.Contains( this );
		}

		private bool BeAUAxis( IfcGrid a )
		{
			if( a.UAxes == null )
			{
				return false;
			}

			return a.UAxes.Contains( this );
		}

		private bool UVWAxes( IfcVirtualGridIntersection v )
		{
			if( v.IntersectingAxes == null )
			{
				return false;
			}

			return v.IntersectingAxes.Contains( this );
		}
#endregion
#region Private Fields
		private IfcLabel axisTag;//0
		private IfcCurve axisCurve;//1
		private IfcBoolean sameSense;//2
#endregion

#region Public Properties
		[Order( 0 )]
		public IfcLabel AxisTag
		{
			get
			{
				return axisTag;
			}
			set
			{
				axisTag = value;
			}
		}

		[Order( 1 )]
		public IfcCurve AxisCurve
		{
			get
			{
				return axisCurve;
			}
			set
			{
				axisCurve = value;
			}
		}

		[Order( 2 )]
		public IfcBoolean SameSense
		{
			get
			{
				return sameSense;
			}
			set
			{
				sameSense = value;
			}
		}

#endregion

	}
}
