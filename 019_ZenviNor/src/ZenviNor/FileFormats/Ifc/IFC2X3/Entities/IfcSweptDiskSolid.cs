using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using ZenviNor.FileFormats.IFC.IFC2X3;
	using ZenviNor;
	using ZenviNor.FileFormats.Ifc;
	using ZenviNor.FileFormats.Ifc.IFC2X3;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Enums;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;

	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSweptDiskSolid : IfcSolidModel, IIfcSweptDiskSolid
	{
		private IfcCurve directrix;
		private IfcPositiveLengthMeasure radius;
		private IfcPositiveLengthMeasure innerRadius;
		private IfcParameterValue startParam;
		private IfcParameterValue endParam;
		IIfcCurve IIfcSweptDiskSolid.GetDirectrix()
		{
			return this.Directrix;
		}

		double IIfcSweptDiskSolid.GetRadius()
		{
			return this.Radius.Value.Value;
		}

		double IIfcSweptDiskSolid.GetInnerRadius()
		{
			if (this.InnerRadius != null)
			{
				return this.InnerRadius.Value.Value;
			}

			return 0;
		}

		[CustomAttribute]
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
		[CustomAttribute]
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
		[CustomAttribute]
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
		[CustomAttribute]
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
		[CustomAttribute]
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
	} // IfcSweptDiskSolid
}
