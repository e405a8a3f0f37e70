/// <summary>
/// Maps ClosedShape nodes to and from a "closedShape" element. WriteElement stores the closed flag
/// under "isClosed". CreateElement builds a new ClosedShape and sets the flag only when the reader
/// yields a boolean for that key.
/// </summary>
internal sealed class NamedPropertyHandler : ElementWriter2
{
    protected override string ElementName
    {
        get { return "closedShape"; }
    }

    public override bool IsApplicable(SceneNode node)
    {
        return node is ClosedShape;
    }

    protected override void WriteElement(SceneNode node, LazyPackageReader package)
    {
        var shape = node as ClosedShape;
        package.GetLazyReader().WriteBoolean("isClosed", shape.GetIsClosed());
    }

    protected override SceneNode CreateElement(ConfigReader reader)
    {
        var shape = new ClosedShape();
        bool isClosed;
        if (reader.TryGetBool("isClosed", out isClosed))
        {
            shape.SetIsClosed(isClosed);
        }

        return shape;
    }
}
