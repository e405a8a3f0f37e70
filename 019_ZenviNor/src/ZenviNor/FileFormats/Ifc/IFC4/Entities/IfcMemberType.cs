using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMemberType : Entities.IfcBuildingElementType
	{
		public IfcMemberType()
			: base()
		{
		}
		System.Nullable<IfcMemberTypeEnum> predefinedType;
		/// <summary>
		/// Identifies the predefined type of the member type.
		/// </summary>
		[FromParserAttribute]
		public IfcMemberTypeEnum? PredefinedType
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
