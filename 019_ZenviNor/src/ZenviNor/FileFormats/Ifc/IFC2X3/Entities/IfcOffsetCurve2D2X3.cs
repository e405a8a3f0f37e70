using System;
using ZenviNor.FileFormats.Ifc.IFC2X3;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{

	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcOffsetCurve2D2X3 : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCurve2X3
	{

		private ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCurve2X3 basisCurve;

		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure2X3 distance;

		private System.Nullable<bool> selfIntersect;

		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCurve2X3 BasisCurve
		{
			get
			{
				return this.basisCurve;
			}
			set
			{
				this.basisCurve = value;
			}
		}

		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure2X3 Distance
		{
			get
			{
				return this.distance;
			}
			set
			{
				this.distance = value;
			}
		}

		[EntityAttribute]
		public System.Nullable<bool> SelfIntersect
		{
			get
			{
				return this.selfIntersect;
			}
			set
			{
				this.selfIntersect = value;
			}
		}
	}
}
