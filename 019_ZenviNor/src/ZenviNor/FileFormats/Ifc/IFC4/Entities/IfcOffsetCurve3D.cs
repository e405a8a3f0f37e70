using IfcLengthMeasure = ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcOffsetCurve3D : IfcCurve, yhi, vpf, bzb, uui, IIfcEntity, IDrawingEntity
	{
		private IfcCurve basisCurve = default(IfcCurve);
		private Types.IfcLengthMeasure distance = default(Types.IfcLengthMeasure);
		private Types.IfcLogical selfIntersect = default(Types.IfcLogical);
		private IfcDirection refDirection = default(IfcDirection);
		vpf yhi.__nabd8bc6bb45b2f2fa49e25c3()
		{
			return this.BasisCurve;
		}

		double yhi.__n13b49bcac291269f33270c93()
		{
			return this.Distance.Value;
		}

		aqj yhi.__n60e24df940c7f953bbb3d3a1()
		{
			return this.RefDirection;
		}

		[zkb]
		public IfcCurve BasisCurve
		{
			get { return this.basisCurve; }
			set { this.basisCurve = value; }
		}

		[zkb]
		public Types.IfcLengthMeasure Distance
		{
			get { return this.distance; }
			set { this.distance = value; }
		}

		[zkb]
		public Types.IfcLogical SelfIntersect
		{
			get { return this.selfIntersect; }
			set { this.selfIntersect = value; }
		}

		[zkb]
		public IfcDirection RefDirection
		{
			get { return this.refDirection; }
			set { this.refDirection = value; }
		}
	}
}
