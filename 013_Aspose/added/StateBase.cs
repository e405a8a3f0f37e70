/// <summary>
/// Base of the records read from and written to a metafile; a record is built from the one read before it.
/// </summary>
internal abstract class StateBase
{
    protected StateBase()
    {
    }

    protected StateBase(StateBase source)
    {
    }
}
