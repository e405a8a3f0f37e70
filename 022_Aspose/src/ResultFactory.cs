/// <summary>
/// Returns a new LayerSet on every CreateResult call; subclasses may override it.
/// </summary>
internal class ResultFactory
{
    public ResultFactory()
    {
    }

    public virtual LayerSet CreateResult()
    {
        return new LayerSet();
    }
}
