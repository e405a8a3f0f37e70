/// <summary>
/// Provides the builder for the view root element.
/// </summary>
[Tag]
internal sealed class ElementFactory2 : IBuilderProvider
{
    /// <summary>
    /// Each call returns a new ViewRoot. No builder is cached or shared between calls.
    /// </summary>
    public EntityWithChildren GetBuilder()
    {
        return new ViewRoot();
    }
}
