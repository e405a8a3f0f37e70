/*
 * Holds an enum value and stores the private zero-valued Fallback.Value when null is passed.
 */
using System;
internal sealed partial class EnumHolder : OperandBase {
	private System.Enum enumValue;
	public EnumHolder(System.Enum value) :this() {
		enumValue = value ?? (System.Enum)Fallback.Value;
	}
	private enum Fallback {
		Value = 0,
	}
}
