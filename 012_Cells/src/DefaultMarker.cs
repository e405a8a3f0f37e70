/// <summary>
/// A single member, Default, with value 0.
/// </summary>
internal enum DefaultMarker
{
	Default
}
