/// <summary>
/// Abstract processor node whose Process returns another DataNode, defined by subclasses.
/// </summary>
[Configuration(FormatKind.Standard)]
internal abstract class DataNode : IProcessor<DataNode>
{
    public abstract DataNode Process();

    [DefaultConstructor]
    protected DataNode()
    {
    }
}
