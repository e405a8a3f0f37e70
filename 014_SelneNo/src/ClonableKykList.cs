/// <summary>
/// Clone returns a new list holding the same node references in the same order; nodes aren't
/// copied.
/// </summary>
[TagAttribute]
internal sealed class ClonableKykList : System.Collections.Generic.List<ITextStyleNode>, System.ICloneable
{
    public object Clone()
    {
        ClonableKykList clone = new ClonableKykList();
        foreach (ITextStyleNode node in this)
        {
            clone.Add(node);
        }

        return clone;
    }
}
