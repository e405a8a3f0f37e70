using ZenviNor.FileFormats.Ifc.IFC4.Collections;
using ZenviNor.FileFormats.Ifc.IFC4.Entities.Abstract;
using ZenviNor.FileFormats.Ifc.IFC4.Entities.EntityBase;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Types.Enums;
using ZenviNor.FileFormats.Ifc.IFC4.Utils;
using ZenviNor.FileFormats.Ifc.IfcUtils;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSystemFurnitureElementType : IfcFurnishingElementType
	{
		private IfcSystemFurnitureElementTypeEnum? predefinedType;

		[IfcProperty]
		public IfcSystemFurnitureElementTypeEnum? PredefinedType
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
