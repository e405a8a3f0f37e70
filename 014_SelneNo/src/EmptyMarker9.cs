/// <summary>
/// A class with no fields and only a public parameterless constructor.
/// </summary>
internal sealed class EmptyMarker9 {
	
	public EmptyMarker9() {
	}
}
