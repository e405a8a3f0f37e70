/// <summary>
/// Whether a paint is a solid colour, a gradient or a pattern; Color, value zero, is the default.
/// </summary>
[StringValue]
internal enum PaintType {

	Color,

	Gradient,

	Pattern
}
