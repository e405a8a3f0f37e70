using ZenviNor.FileFormats.Ifc.IfcUtils;
using ZenviNor.FileFormats.Ifc._Helpers;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Enums;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4.Resources;
using ZenviNor.FileFormats.Ifc.IFC4.Select;
using ZenviNor.FileFormats.Ifc.IFC4.SpfReader;
using ZenviNor.FileFormats.Ifc.IFC4.SpfWriter;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Model;


namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public  class IfcLShapeProfileDef : IfcParameterizedProfileDef, ILShapeProfileDef, IParameterizedProfileDef, IProfileDef, IIfcEntity, IDrawingEntity
	{
		private IfcPositiveLengthMeasure _depth;
		private IfcPositiveLengthMeasure _width;
		private IfcPositiveLengthMeasure _thickness;
		private IfcNonNegativeLengthMeasure _filletRadius;
		private IfcNonNegativeLengthMeasure _edgeRadius;
		private IfcPlaneAngleMeasure _legSlope;
		double ILShapeProfileDef.GetDepth()
		{
			double d = Depth.Value.Value;
			return d;
		}
		double ILShapeProfileDef.GetEdgeRadius()
		{
			if (EdgeRadius != null)
			{
				double e = EdgeRadius.Value.Value;
				return e;
			}
			return 0;
		}
		double ILShapeProfileDef.GetFilletRadius()
		{
			if (FilletRadius != null)
			{
				double f = FilletRadius.Value.Value;
				return f;
			}
			return 0;
		}
		double ILShapeProfileDef.GetThickness()
		{
			double t = Thickness.Value.Value;
			return t;
		}
		double ILShapeProfileDef.GetWidth()
		{
			if (Width != null)
			{
				double w = Width.Value.Value;
				return w;
			}
			// An omitted width means an equal-leg profile, so the depth applies.
			return Depth.Value.Value;
		}
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		public  IfcPositiveLengthMeasure Depth { get { return this._depth;} set { this._depth = value; } } 
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		public  IfcPositiveLengthMeasure Width { get { return this._width;} set { this._width = value; } } 
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		public  IfcPositiveLengthMeasure Thickness { get { return this._thickness;} set { this._thickness = value; } } 
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		public  IfcNonNegativeLengthMeasure FilletRadius { get { return this._filletRadius;} set { this._filletRadius = value; } } 
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		public  IfcNonNegativeLengthMeasure EdgeRadius { get { return this._edgeRadius;} set { this._edgeRadius = value; } } 
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		public  IfcPlaneAngleMeasure LegSlope { get { return this._legSlope;} set { this._legSlope = value; } } 
	}
}
