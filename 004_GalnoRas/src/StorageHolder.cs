/// <summary>
/// A node container that owns one IndexList created at construction and brackets the base traversal
/// with EnterNode and LeaveNode visitor calls.
/// </summary>
internal sealed class StorageHolder : NodeContainer
{
    private readonly IndexList storage;

    public StorageHolder()
    {
        this.storage = new IndexList();
    }

    public IndexList GetStorage()
    {
        return this.storage;
    }


    public override void Accept(ElementVisitor2 viscitor)
    {
        viscitor.EnterNode(this);
        base.Accept(viscitor);
        viscitor.LeaveNode(this);
    }
}
