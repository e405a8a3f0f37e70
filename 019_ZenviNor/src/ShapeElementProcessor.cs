/*
 * Pushes the current context's colour onto the reader as HSV values, and does nothing when the
 * reader, context or colour is missing or fewer than three values come back.
 */
#pragma warning disable
#pragma warning disable

internal sealed class ShapeElementProcessor : NamedReference {

	internal override void Accept(DocumentReader3 reader) {
		if (reader == null || reader.GetCurrentContext() == null || reader.GetCurrentContext().GetColor() == null) {
			return;
		}
		TypedValue[] values = ColorConversion.ToHsv(reader.GetCurrentContext().GetColor());
		if (values == null || values.Length < 3) {
			return;
		}
		foreach (TypedValue value in values) {
			reader.PushItem(value);
		}
	}
}
