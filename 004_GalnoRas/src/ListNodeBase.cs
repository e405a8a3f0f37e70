/// <summary>
/// Singly linked node holding the next ElementGroup. IsEmpty means it has no successor, and
/// CountNodes counts this node plus each node reached via GetNext, so a node with two successors
/// gives 3.
/// </summary>
internal abstract class ListNodeBase
{
    private ElementGroup next;

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsEmpty() => this.next == null;

    [System.Runtime.CompilerServices.SpecialName]
    public ElementGroup GetNext() => this.next;

    [System.Runtime.CompilerServices.SpecialName]
    public void SetNext(ElementGroup a) { this.next = a; }

    [System.Runtime.CompilerServices.SpecialName]
    public int CountNodes()
    {
        int a = 1;
        ElementGroup b = this.next;
        while (b != null)
        {
            ++a;
            b = b.GetNext();
        }
        return a;
    }
}
