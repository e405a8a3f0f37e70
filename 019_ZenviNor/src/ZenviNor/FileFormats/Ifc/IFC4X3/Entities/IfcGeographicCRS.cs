using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
	
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGeographicCRS : IfcCoordinateReferenceSystem
	{
		private IfcIdentifier primeMeridian;
		private IfcNamedUnit angleUnit;
		private IfcNamedUnit heightUnit;
		
		[LateBoundPropertyAttribute()]
		public IfcIdentifier PrimeMeridian
		{
			get 
			{
				return primeMeridian;
			}
			set
			{
				primeMeridian = value;
			}
		}
		
		[LateBoundPropertyAttribute()]
		public IfcNamedUnit AngleUnit
		{
			get 
			{
				return angleUnit;
			}
			set
			{
				angleUnit = value;
			}
		}
		
		[LateBoundPropertyAttribute()]
		public IfcNamedUnit HeightUnit
		{
			get 
			{
				return heightUnit;
			}
			set
			{
				heightUnit = value;
			}
		}
	} 
}
