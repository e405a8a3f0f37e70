using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMember : Entities.IfcBuildingElement
	{
		public IfcMember()
			: base()
		{
		}
		System.Nullable<IfcMemberTypeEnum> predefinedType;
		/// <summary>
		/// Identifies the predefined type of the member.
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
