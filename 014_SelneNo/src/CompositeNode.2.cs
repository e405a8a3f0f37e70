/// <summary>
/// Joins two ITextSearcher parts into one abstract node. Its length is the sum of both parts'
/// lengths. SetContext stores the context on the node and then on each part, so both parts must be
/// ProcessorBase2 instances or the cast throws.
/// </summary>
internal abstract class CompositeNode : ProcessorBase2
{
    ITextSearcher firstPart;
    ITextSearcher secondPart;

    protected CompositeNode(ITextSearcher first, ITextSearcher second)
    {
        firstPart = first;
        secondPart = second;
    }

    protected ITextSearcher GetFirstPart() { return firstPart; }
    protected ITextSearcher GetSecondPart() { return secondPart; }

    public override int GetLength()
    {
        return firstPart.GetLength() + secondPart.GetLength();
    }

    public override void SetContext(EntityBase context)
    {
        base.SetContext(context);
        ((ProcessorBase2)firstPart).SetContext(context);
        ((ProcessorBase2)secondPart).SetContext(context);
    }
}
