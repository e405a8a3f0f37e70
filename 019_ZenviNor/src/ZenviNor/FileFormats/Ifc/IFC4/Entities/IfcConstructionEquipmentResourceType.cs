using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcConstructionEquipmentResourceType: IfcConstructionResourceType
	{
		/// <summary>
		/// This optional field indicates whether the type has been definitively defined. NOTE If a specific occurrence of type is defined as userdefined, then filtering on the IfcConstructionEquipmentResourceType will not usually detect it.
		/// </summary>
		private IfcConstructionEquipmentResourceTypeEnum? _predefinedType;
		/// <summary>
		/// This optional field indicates whether the type has been definitively defined. NOTE If a specific occurrence of type is defined as userdefined, then filtering on the IfcConstructionEquipmentResourceType will not usually detect it.
		/// </summary>
		[IfcProperty]
		public IfcConstructionEquipmentResourceTypeEnum? PredefinedType 
		{ 
			get { return _predefinedType; }
			set { _predefinedType = (value);}
		}


	} // class IfcConstructionEquipmentResourceType
} // namespace
