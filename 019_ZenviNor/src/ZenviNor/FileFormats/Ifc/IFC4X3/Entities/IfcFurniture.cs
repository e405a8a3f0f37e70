using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
	
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFurniture : IfcFurnishingElement
	{
		private IfcFurnitureTypeEnum? predefinedType;
		
		[LateBoundPropertyAttribute()]
		public IfcFurnitureTypeEnum? PredefinedType
		{
			get 
			{
				return predefinedType;
			}
			set
			{
				predefinedType = value;
			}
		}
	} 
}
