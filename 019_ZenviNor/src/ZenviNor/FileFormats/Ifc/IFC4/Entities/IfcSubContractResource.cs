namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.SchemaMetadata;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System;
using System.Linq.Expressions;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSubContractResource : IfcConstructionResource
	{
		private System.Nullable<IfcSubContractResourceTypeEnum> predefinedType;

		[zkb()]
		public System.Nullable<IfcSubContractResourceTypeEnum> PredefinedType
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
