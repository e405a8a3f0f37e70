/// <summary>
/// Abstract subclass of ShapeBase2 with no members beyond a protected parameterless constructor.
/// </summary>
internal abstract class ContentBase2 : ShapeBase2 {
	protected ContentBase2() {
	}
}
