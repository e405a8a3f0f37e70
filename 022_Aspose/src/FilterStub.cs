/// <summary>
/// Derives from PixelConverterBase without adding or overriding any members.
/// </summary>
internal sealed class FilterStub : PixelConverterBase
{
    public FilterStub()
    {
    }
}
