/// <summary>
/// Error carrying a fixed string-table message; it takes no arguments.
/// </summary>
internal sealed class UnsupportedFeatureException : ErrorBase
{
	internal UnsupportedFeatureException() : base(StringTable.cgza(1247618775))
	{
	}
}
