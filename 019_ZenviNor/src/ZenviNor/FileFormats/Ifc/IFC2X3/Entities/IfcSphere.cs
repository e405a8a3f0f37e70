using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSphere : IfcCsgPrimitive3D, hxi, ufj, bzb, uui, IIfcEntity, IDrawingEntity
	{
		private IfcPositiveLengthMeasure radius;

		double hxi.__n73b628812b4ea99568b65b7f()
		{
			return Radius.Value.Value;
		}

		[zkb]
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
	}
}
