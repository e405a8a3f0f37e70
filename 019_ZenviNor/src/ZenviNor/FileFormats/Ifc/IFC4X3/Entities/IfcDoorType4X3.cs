/*
 * Adds a predefined type, an operation type, a precedence flag and a free-text operation label to
 * IfcBuiltElementType4X3. Each is stored directly in its own field, without any checks.
 */
using V = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
#pragma warning disable CS1591

	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcDoorType4X3 : IfcBuiltElementType4X3
	{
		/// <summary>
		/// Both enum properties are nullable and start as null. UserDefinedOperationType is a
		/// separate field, so setting it does not change OperationType, and readers must check each
		/// one.
		/// </summary>
		private V::IfcDoorTypeEnum4X3? predefinedType;
		[EntityAttribute]
		public V::IfcDoorTypeEnum4X3? PredefinedType { get => predefinedType;  set => predefinedType = value; }

		private V::IfcDoorTypeOperationEnum4X3? operationType;
		[EntityAttribute]
		public V::IfcDoorTypeOperationEnum4X3? OperationType { get => operationType;  set => operationType = value; }

		private V::IfcBoolean4X3 parameterTakesPrecedence;
		[EntityAttribute]
		public V::IfcBoolean4X3 ParameterTakesPrecedence { get => parameterTakesPrecedence;  set => parameterTakesPrecedence = value; }

		private V::IfcLabel4X3 userDefinedOperationType;
		[EntityAttribute]
		public V::IfcLabel4X3 UserDefinedOperationType { get => userDefinedOperationType;  set => userDefinedOperationType = value; }
	}
}
#pragma warning restore CS1591
