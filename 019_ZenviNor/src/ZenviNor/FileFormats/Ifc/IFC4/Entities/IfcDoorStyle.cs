namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcDoorStyle : IfcTypeProduct
	{
		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDoorStyleOperationEnum? OperationType
		{
			get
			{
				return operationType;
			}
			set
			{
				operationType = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDoorStyleOperationEnum? operationType;

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDoorStyleConstructionEnum? ConstructionType
		{
			get
			{
				return constructionType;
			}
			set
			{
				constructionType = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDoorStyleConstructionEnum? constructionType;

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean ParameterTakesPrecedence
		{
			get
			{
				return parameterTakesPrecedence;
			}
			set
			{
				parameterTakesPrecedence = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean parameterTakesPrecedence;

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean Sizeable
		{
			get
			{
				return sizeable;
			}
			set
			{
				sizeable = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean sizeable;
	}
}
