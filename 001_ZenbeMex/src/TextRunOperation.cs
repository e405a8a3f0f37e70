/// <summary>
/// On Emit, records a start in the counter set under the name and count fixed at construction.
/// </summary>
internal sealed class TextRunOperation : hrt
{
    private readonly string name;
    private readonly int count;

    internal TextRunOperation(string name, int count)
    {
        this.name = name;
        this.count = count;
    }

    internal override void Emit(ScopeCounterSet counters)
    {
        counters.RecordStart(name, count);
    }
}
