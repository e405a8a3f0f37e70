/*
 * Operand base whose value can be neither read nor set; both accessors throw
 * InvalidOperationException.
 */
using System;
internal abstract class ReadOnlyValueBase : OperandBase {
	public override object GetValue() {
		throw new System.InvalidOperationException();
	}
	public override void SetValue(object value) {
		throw new InvalidOperationException();
	}
}
