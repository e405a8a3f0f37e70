namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcDuctSegment : IfcFlowSegment
	{
		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDuctSegmentTypeEnum? PredefinedType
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

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDuctSegmentTypeEnum? predefinedType;
	}
}
