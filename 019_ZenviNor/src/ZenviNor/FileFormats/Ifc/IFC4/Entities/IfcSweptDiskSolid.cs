using ZenviNor.FileFormats.Ifc.IFC4.Collections;
using ZenviNor.FileFormats.Ifc.IFC4.Entities.Abstract;
using ZenviNor.FileFormats.Ifc.IFC4.Entities.EntityBase;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Types.Enums;
using ZenviNor.FileFormats.Ifc.IFC4.Utils;
using ZenviNor.FileFormats.Ifc.IfcUtils;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSweptDiskSolid : IfcSolidModel, ISweptDiskSolidGeometry
	{
		private IfcCurve directrix;

		private IfcPositiveLengthMeasure radius;

		private IfcPositiveLengthMeasure innerRadius;

		private IfcParameterValue startParam;

		private IfcParameterValue endParam;

		ICurveGeometry ISweptDiskSolidGeometry.GetDirectrix()
		{
			return Directrix;
		}

		double ISweptDiskSolidGeometry.GetRadius()
		{
			return Radius.Value.Value;
		}

		double ISweptDiskSolidGeometry.GetInnerRadius()
		{
			if (InnerRadius != null)
			{
				return InnerRadius.Value.Value;
			}
			return 0.0;
		}

		[IfcProperty]
		public IfcCurve Directrix
		{
			get
			{
				return directrix;
			}
			set
			{
				directrix = value;
			}
		}

		[IfcProperty]
		public IfcPositiveLengthMeasure Radius
		{
			get
			{
				return radius;
			}
			set
			{
				radius = value;
			}
		}

		[IfcProperty]
		public IfcPositiveLengthMeasure InnerRadius
		{
			get
			{
				return innerRadius;
			}
			set
			{
				innerRadius = value;
			}
		}

		[IfcProperty]
		public IfcParameterValue StartParam
		{
			get
			{
				return startParam;
			}
			set
			{
				startParam = value;
			}
		}

		[IfcProperty]
		public IfcParameterValue EndParam
		{
			get
			{
				return endParam;
			}
			set
			{
				endParam = value;
			}
		}
	}
}
