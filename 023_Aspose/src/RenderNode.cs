/// <summary>
/// Node holding a file descriptor, a font context and record info, with settable weights and a link
/// to a parent node. Both GetSample overloads return the file's source, and the index is not used
/// here. Weights and parent stay null until set.
/// </summary>
internal class RenderNode
{
    private double[] weights;
    private FileDescriptor file;
    private RecordInfo2 recordInfo;
    private RenderNode parent;
    private FontContext2 context;

    public RenderNode(FileDescriptor file, FontContext2 context, RecordInfo2 recordInfo)
    {
        this.file = file;
        this.recordInfo = recordInfo;
        this.context = context;
    }

    public virtual BlobSourceBase GetSample()
    {
        return file.GetSource();
    }

    public virtual BlobSourceBase GetSample(int index)
    {
        return file.GetSource();
    }

    public RecordInfo2 GetContext()
    {
        return recordInfo;
    }

    public FontContext2 GetState()
    {
        return context;
    }

    /// <summary>
    /// Returns the stored array itself, so changes by the caller show up in this node.
    /// </summary>
    public double[] GetWeights()
    {
        return weights;
    }

    public void SetWeights(double[] weights)
    {
        this.weights = weights;
    }

    internal RenderNode GetParent()
    {
        return parent;
    }

    internal void SetParent(RenderNode parent)
    {
        this.parent = parent;
    }
}
