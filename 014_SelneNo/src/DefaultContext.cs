/// <summary>
/// Adds nothing to PixelDataSource; its empty constructor only runs the base constructor.
/// </summary>
internal sealed class DefaultContext : PixelDataSource
{
    public DefaultContext()
    {
    }
}
