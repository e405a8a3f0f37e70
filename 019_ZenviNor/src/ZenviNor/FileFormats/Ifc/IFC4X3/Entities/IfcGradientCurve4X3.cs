using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGradientCurve4X3 : IfcCompositeCurve4X3
	{
		private IfcBoundedCurve4X3 baseCurve;

		private IfcPlacement4X3 endPoint;

		[EntityAttribute]
		public IfcBoundedCurve4X3 BaseCurve
		{
			get
			{
				return baseCurve;
			}
			set
			{
				baseCurve = value;
			}
		}

		[EntityAttribute]
		public IfcPlacement4X3 EndPoint
		{
			get
			{
				return endPoint;
			}
			set
			{
				endPoint = value;
			}
		}
	}
}
