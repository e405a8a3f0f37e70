using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
	
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFurnitureType : IfcFurnishingElementType
	{
		private IfcAssemblyPlaceEnum? assemblyPlace;
		private IfcFurnitureTypeEnum? predefinedType;
		
		[LateBoundPropertyAttribute()]
		public IfcAssemblyPlaceEnum? AssemblyPlace
		{
			get 
			{
				return assemblyPlace;
			}
			set
			{
				assemblyPlace = value;
			}
		}
		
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
