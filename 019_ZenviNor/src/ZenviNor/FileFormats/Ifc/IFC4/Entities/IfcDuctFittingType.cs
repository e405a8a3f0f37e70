namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcDuctFittingType : IfcFlowFittingType
	{
		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDuctFittingTypeEnum? PredefinedType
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

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDuctFittingTypeEnum? predefinedType;
	}
}
