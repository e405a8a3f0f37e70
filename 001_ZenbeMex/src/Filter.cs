/// <summary>
/// Base for filters that act on an IFilterInput and supply Clone.
/// </summary>
internal abstract class Filter
{
    public abstract void Process(IFilterInput p0);
    public abstract Filter Clone();
}
