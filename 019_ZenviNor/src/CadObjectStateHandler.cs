/// <summary>
/// Reads the object fields before the base body and the object tail before the base tail.
/// </summary>
internal sealed class CadObjectStateHandler : LeaderContextHandler
{
    public override void ReadBody()
    {
        this.ReadObjectFields();
        base.ReadBody();
    }

    protected override void ReadTail()
    {
        this.ReadObjectTail();
        base.ReadTail();
    }
}
