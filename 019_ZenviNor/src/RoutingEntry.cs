/// <summary>
/// Plain holder of a priority int, a Brush2 owner and a StreamBundle target, each with a getter and
/// setter and no validation.
/// </summary>
internal sealed class RoutingEntry : FontTableBase
{
    private int priority;
    private Brush2 owner;
    private StreamBundle target;

    public int GetPriority() { return priority; }

    public void SetPriority(int newPagingOffset) { priority = newPagingOffset; }

    public Brush2 GetOwner() { return owner; }

    public void SetOwner(Brush2 value) { owner = value; }

    public StreamBundle GetTarget() { return target; }

    public void SetTarget(StreamBundle value) { target = value; }
}
