/// <summary>
/// Declares nothing but a public parameterless constructor, so all behavior comes from
/// ColorConverterBase.
/// </summary>
internal sealed class PassthroughConverter : ColorConverterBase
{
    public PassthroughConverter()
    {
    }
}
