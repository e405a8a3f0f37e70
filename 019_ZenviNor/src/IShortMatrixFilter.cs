/// <summary>
/// Transforms a jagged array of shorts into another jagged array.
/// </summary>
internal interface IShortMatrixFilter {

	short[][] Transform(short[][] current);
}
