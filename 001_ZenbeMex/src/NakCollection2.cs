/// <summary>
/// IConsumer&lt;PrintSession&gt; implementation that declares nothing beyond an empty constructor.
/// </summary>
internal sealed class NakCollection2 : IConsumer<PrintSession>
{
    public NakCollection2()
    {
    }
}
