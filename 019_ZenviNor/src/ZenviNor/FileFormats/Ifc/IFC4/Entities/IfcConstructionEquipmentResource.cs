using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcConstructionEquipmentResource: IfcConstructionResource
	{
		/// <summary>
		/// Userdefined attribute providing the subtype of the construction equipment resource element.
		/// </summary>
		private IfcConstructionEquipmentResourceTypeEnum? _predefinedType;
		/// <summary>
		/// Userdefined attribute providing the subtype of the construction equipment resource element.
		/// </summary>
		[IfcProperty]
		public IfcConstructionEquipmentResourceTypeEnum? PredefinedType 
		{ 
			get { return _predefinedType; }
			set { _predefinedType = (value);}
		}


	} // class IfcConstructionEquipmentResource
} // namespace
