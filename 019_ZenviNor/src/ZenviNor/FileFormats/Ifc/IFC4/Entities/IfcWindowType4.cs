using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
    /// <para>The window type defines a particular window element type. This includes the specification of the predefined type, the partitioning type and whether the type parameters take precedence. These properties are commonly shared by a set of window occurrences.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
    public class IfcWindowType4 : IfcBuildingElementType4
	{
		private IfcWindowTypeEnum4? predefinedType;
		private IfcWindowTypePartitioningEnum4? partitioningType;
		private IfcBoolean4 parameterTakesPrecedence;
		private IfcLabel4 userDefinedPartitioningType;

		[EntityAttribute]
		public IfcWindowTypeEnum4? PredefinedType { get => predefinedType; set => predefinedType = value; }
		[EntityAttribute]
		public IfcWindowTypePartitioningEnum4? PartitioningType { get => partitioningType; set => partitioningType = value; }
		[EntityAttribute]
		public IfcBoolean4 ParameterTakesPrecedence { get => parameterTakesPrecedence; set => parameterTakesPrecedence = value; }
		[EntityAttribute]
		public IfcLabel4 UserDefinedPartitioningType { get => userDefinedPartitioningType; set => userDefinedPartitioningType = value; }
	}
}
