using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcOffsetCurve2D : IfcCurve
	{
		private IfcCurve basisCurve = default(IfcCurve);
		private IfcLengthMeasure distance = default(IfcLengthMeasure);
		private IfcLogical selfIntersect = default(IfcLogical);
		[zkb]
		public IfcCurve BasisCurve
		{
			get { return this.basisCurve; }
			set { this.basisCurve = value; }
		}

		[zkb]
		public IfcLengthMeasure Distance
		{
			get { return this.distance; }
			set { this.distance = value; }
		}

		[zkb]
		public IfcLogical SelfIntersect
		{
			get { return this.selfIntersect; }
			set { this.selfIntersect = value; }
		}
	}
}
