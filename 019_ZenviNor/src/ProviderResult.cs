internal sealed partial class ProviderResult : TypedWrapper
{
    public Unit GetResult()
    {
        return StartPoint;
    }

    private Unit StartPoint;

    public bool IsValid()
    {
        return DirVector;
    }

    private bool DirVector;

    /// <summary>
    /// Create only wraps the coded value in a new instance through the constructor, so each call
    /// yields a separate ProviderResult.
    /// </summary>
    internal static ProviderResult Create(CodedValue rawCadData)
    {
        CodedValue iterator = rawCadData;

        ProviderResult result = new ProviderResult(iterator);

        return result;
    }
}
