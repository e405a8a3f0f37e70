/// <summary>
/// An abstract Blob base whose Measure, indexer and MeasureAgainst members all call
/// NotSupportedHelper.Throw unless a subclass overrides them, so subclasses supply only the
/// operations they support.
/// </summary>
internal abstract class NodeBase : Blob
{
    protected NodeBase() { }

    public virtual int Measure()
    {
        NotSupportedHelper.Throw();
        return 0;
    }

    public virtual Blob this[int index] 
    { 
        get 
        { 
            NotSupportedHelper.Throw();
            return null;
        } 
    }

    public virtual int MeasureAgainst(Blob other)
    {
        NotSupportedHelper.Throw();
        return -1;
    }
}
