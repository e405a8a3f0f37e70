/// <summary>
/// A CodecKind whose only constructor passes a fixed set of five values to the base.
/// </summary>
internal sealed class DefaultRecord : CodecKind
{
	internal DefaultRecord() : base(701, 13, 32, 32, 32)
	{
	}
}
