/// <summary>
/// Holds a label, a target and an index fixed at construction, plus a parent that stays null until
/// SetParent is called and can be replaced later.
/// </summary>
internal sealed class NamedEntry2
{
    private readonly string label;

    private readonly ehg target;

    private readonly int index;

    private ehg parent;

    public NamedEntry2(string d, ehg e, int x)
    {
        index = x;
        label = d;
        target = e;
    }

    public string GetLabel()
    {
        return label;
    }

    public ehg GetTarget()
    {
        return target;
    }

    public int GetIndex()
    {
        return index;
    }

    public ehg GetParent()
    {
        return parent;
    }

    public void SetParent(ehg d)
    {
        parent = d;
    }
}
