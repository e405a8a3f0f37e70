/// <summary>
/// Holds a shape document, either resolved from the font registry by name and a style derived from
/// flags or passed in directly, and creates ShapeGeometryBuilder instances bound to itself and a
/// pad map.
/// </summary>
internal sealed class HandleReference6 : CacheSource {
	
	public HandleReference6(string fontName,FontFlags2 flags) {
		shapeDocument = FontRegistry.Instance.ResolveFont(fontName,CacheSource.ToFontStyle(flags));
	}
	
	public HandleReference6(IShapeDocument document) {
		shapeDocument = document;
	}
	
	
	internal override GeometryBuilderBase CreateBuilder(PadMap map) {
		return new ShapeGeometryBuilder(this,map);
	}
}
