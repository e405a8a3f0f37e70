/// <summary>
/// Holds a short flags value, a long offset and an int length, all private.
/// </summary>
internal sealed class PackedHeaderData
{
	short flags;
	long offset;
	int length;
}
