/// <summary>
/// Filter that takes one ByteBuffer and returns a ByteBuffer as its result.
/// </summary>
internal interface IPixelFilter
{
    ByteBuffer Apply(ByteBuffer buffer);
}
