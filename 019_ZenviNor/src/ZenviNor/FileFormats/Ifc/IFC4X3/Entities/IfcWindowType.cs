using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using YuzuValidation;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcWindowType : IfcBuiltElementType
{
	private IfcWindowTypeEnum? predefinedType;
	private IfcWindowTypePartitioningEnum? partitioningType;
	private IfcBoolean parameterTakesPrecedence;
	private IfcLabel userDefinedPartitioningType;
	
	[ValidateYuzu]
	public IfcWindowTypeEnum? PredefinedType
	{
		get { return predefinedType;  }
		set { predefinedType = value; }
	}
	
	[ValidateYuzu]
	public IfcWindowTypePartitioningEnum? PartitioningType
	{
		get { return partitioningType;  }
		set { partitioningType = value; }
	}
	
	[ValidateYuzu]
	public IfcBoolean ParameterTakesPrecedence
	{
		get { return parameterTakesPrecedence;  }
		set { parameterTakesPrecedence = value; }
	}
	
	[ValidateYuzu]
	public IfcLabel UserDefinedPartitioningType
	{
		get { return userDefinedPartitioningType;  }
		set { userDefinedPartitioningType = value; }
	}
}

}
