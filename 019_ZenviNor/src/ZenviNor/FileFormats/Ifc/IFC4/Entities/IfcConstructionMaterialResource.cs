using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcConstructionMaterialResource: IfcConstructionResource
	{
		/// <summary>
		/// Userdefined attribute providing the subtype of the construction product resource.
		/// </summary>
		private IfcConstructionMaterialResourceTypeEnum? _predefinedType;
		/// <summary>
		/// Userdefined attribute providing the subtype of the construction product resource.
		/// </summary>
		[IfcProperty]
		public IfcConstructionMaterialResourceTypeEnum? PredefinedType 
		{ 
			get { return _predefinedType; }
			set { _predefinedType = (value);}
		}


	} // class IfcConstructionMaterialResource
} // namespace
