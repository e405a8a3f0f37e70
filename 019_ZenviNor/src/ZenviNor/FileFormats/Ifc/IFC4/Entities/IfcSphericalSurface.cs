using ZenviNor.FileFormats.Ifc.IFC4.Types;

#pragma warning disable 1591
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public  class IfcSphericalSurface : IfcElementarySurface
	{
		private IfcPositiveLengthMeasure radius;

		[zkb]
		public IfcPositiveLengthMeasure Radius
		{
			get { return radius;}
			set { radius = value;}
		}
	}
}
