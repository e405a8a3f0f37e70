using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using YuzuValidation;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcWindow : IfcBuiltElement
{
	private IfcPositiveLengthMeasure overallHeight;
	private IfcPositiveLengthMeasure overallWidth;
	private IfcWindowTypeEnum? predefinedType;
	private IfcWindowTypePartitioningEnum? partitioningType;
	private IfcLabel userDefinedPartitioningType;
	
	[ValidateYuzu]
	public IfcPositiveLengthMeasure OverallHeight
	{
		get { return overallHeight;  }
		set { overallHeight = value; }
	}
	
	[ValidateYuzu]
	public IfcPositiveLengthMeasure OverallWidth
	{
		get { return overallWidth;  }
		set { overallWidth = value; }
	}
	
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
	public IfcLabel UserDefinedPartitioningType
	{
		get { return userDefinedPartitioningType;  }
		set { userDefinedPartitioningType = value; }
	}
}

}
