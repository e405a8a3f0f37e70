/*
 * Resource header that carries a single unsigned 32-bit value with a getter and setter.
 */
using Aspose.Css;
using Aspose.Css.Model.Type;

internal sealed class ValueHolder : ResourceHeader {
	uint value;

	public ValueHolder() {
	}

	public uint GetValue() {
		return value;
	}

	public void SetValue(uint newValue) {
		value = newValue;
	}
}
