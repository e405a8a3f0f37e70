using ZenviNor.FileFormats.Ifc.Serialize;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcDoorStyle : IfcTypeProduct
	{
		private IfcDoorStyleOperationEnum? operationType;
		private IfcDoorStyleConstructionEnum? constructionType;
		private bool parameterTakesPrecedence;
		private bool sizeable;
		[KeyAttribute]
		public IfcDoorStyleOperationEnum? OperationType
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
		[KeyAttribute]
		public IfcDoorStyleConstructionEnum? ConstructionType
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
		[KeyAttribute]
		public bool ParameterTakesPrecedence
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
		[KeyAttribute]
		public bool Sizeable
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
	}
}
