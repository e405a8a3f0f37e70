using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGridAxis4X3 : IfcEntityBase
	{
		private IfcLabel4X3 axisTag;

		private IfcCurve4X3 axisCurve;

		private IfcBoolean4X3 sameSense;

		[EntityAttribute]
		public IfcLabel4X3 AxisTag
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

		[EntityAttribute]
		public IfcCurve4X3 AxisCurve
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

		[EntityAttribute]
		public IfcBoolean4X3 SameSense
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

		private bool IsWAxisOf(IfcGrid4X3 grid)
		{
			if (grid.WAxes != null)
			{
				if (grid.WAxes.Contains(this))
				{
					return true;
				}
				return false;
			}
			return false;
		}

		private bool IsVAxisOf(IfcGrid4X3 grid)
		{
			if (grid.VAxes != null)
			{
				if (grid.VAxes.Contains(this))
				{
					return true;
				}
				return false;
			}
			return false;
		}

		private bool IsUAxisOf(IfcGrid4X3 grid)
		{
			if (grid.UAxes != null)
			{
				if (grid.UAxes.Contains(this))
				{
					return true;
				}
				return false;
			}
			return false;
		}

		private bool IsIntersectingAxisOf(IfcVirtualGridIntersection4X3 intersection)
		{
			if (intersection.IntersectingAxes != null)
			{
				if (intersection.IntersectingAxes.Contains(this))
				{
					return true;
				}
				return false;
			}
			return false;
		}
	}
}
