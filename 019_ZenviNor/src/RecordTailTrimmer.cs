/// <summary>
/// Pushes a PropertyDictionary built from the scope three below the current depth (depth 5 uses
/// scope 2). A null reader is ignored, and a depth under 3 throws.
/// </summary>
internal sealed class RecordTailTrimmer : NamedReference
{
    internal override void Accept(DocumentReader3 A_0)
    {
        if (A_0 == null)
        {
            return;
        }
        if (A_0.GetScopeDepth() < 3)
        {
            throw new global::System.Exception(ResourceStrings2.GetString(-923435509));
        }
        A_0.PushItem(new PropertyDictionary(A_0.GetScopeAtDepth(A_0.GetScopeDepth() - 3)));
    }
}
