namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcDoorType : IfcBuildingElementType
	{
		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDoorTypeEnum? PredefinedType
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

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDoorTypeEnum? predefinedType;

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDoorTypeOperationEnum? OperationType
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

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDoorTypeOperationEnum? operationType;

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
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel UserDefinedOperationType
		{
			get
			{
				return userDefinedOperationType;
			}
			set
			{
				userDefinedOperationType = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel userDefinedOperationType;
	}
}
