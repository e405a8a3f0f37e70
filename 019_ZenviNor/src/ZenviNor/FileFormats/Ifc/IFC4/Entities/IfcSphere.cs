using ZenviNor.FileFormats.Ifc.IFC4.Types;

#pragma warning disable 1591
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public  class IfcSphere : IfcCsgPrimitive3D, hxi, ufj, bzb, uui, IIfcEntity, IDrawingEntity
	{
		private IfcPositiveLengthMeasure radius;

		double hxi.__n73b628812b4ea99568b65b7f()
		{
			return Radius.Value.Value;
		}

		[zkb]
		public IfcPositiveLengthMeasure Radius
		{
			get { return radius;}
			set { radius = value;}
		}
	}
}
