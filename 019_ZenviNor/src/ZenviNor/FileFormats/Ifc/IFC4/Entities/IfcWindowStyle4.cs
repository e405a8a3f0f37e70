using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
    /// <para>The window style defines a particular style of windows, including its construction type and operation type, whether its parameters take precedence and whether it is sizeable.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
    public class IfcWindowStyle4 : IfcTypeProduct4
	{
		private IfcWindowStyleConstructionEnum4? constructionType;
		private IfcWindowStyleOperationEnum4? operationType;
		private IfcBoolean4 parameterTakesPrecedence;
		private IfcBoolean4 sizeable;

		[EntityAttribute]
		public IfcWindowStyleConstructionEnum4? ConstructionType { get => constructionType; set => constructionType = value; }
		[EntityAttribute]
		public IfcWindowStyleOperationEnum4? OperationType { get => operationType; set => operationType = value; }
		[EntityAttribute]
		public IfcBoolean4 ParameterTakesPrecedence { get => parameterTakesPrecedence; set => parameterTakesPrecedence = value; }
		[EntityAttribute]
		public IfcBoolean4 Sizeable { get => sizeable; set => sizeable = value; }
	}
}
