/*
 * Holds an int entity value, set either from a container's int reading or from a boxed object, and
 * handed back boxed to untyped callers.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

internal sealed class CadEntityIntValue : CadEntityValueBase<int> {
	public CadEntityIntValue(CadEntityAttribute attribute)
		: base(attribute) {
	}

	public CadEntityIntValue() {
	}

	public CadEntityIntValue(CadEntityAttribute attribute, EntityDocument document)
		: base(attribute, document) {
	}

	public CadEntityIntValue(CadEntityAttribute attribute, EntityDocument document, int value)
		: base(attribute, document, value) {
	}

	public override void SetValue(ValueContainer container) {
		SetTypedValue(container.GetIntValue());
	}

	public override void SetValue(object value) {
		// Unboxing needs an exact boxed int, so a boxed long or a null throws here.
		SetTypedValue((int)value);
	}

	internal override object GetValue() {
		return Value;
	}
}
