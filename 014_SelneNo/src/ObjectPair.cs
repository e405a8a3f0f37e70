/// <summary>
/// Holds a TransformSettings and a ReferenceHolder together. The constructor sets both through
/// private setters and the getters read them back, so neither can be replaced after construction.
/// </summary>
internal sealed class ObjectPair
{
    private TransformSettings first;
    private ReferenceHolder second;

    public ObjectPair(TransformSettings first, ReferenceHolder second)
    {
        SetFirst(first);
        SetSecond(second);
    }

    public TransformSettings GetFirst()
    {
        return first;
    }

    private void SetFirst(TransformSettings value)
    {
        first = value;
    }

    public ReferenceHolder GetSecond()
    {
        return second;
    }

    private void SetSecond(ReferenceHolder value)
    {
        second = value;
    }
}
