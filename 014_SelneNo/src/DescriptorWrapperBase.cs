/*
 * Forwards every IDocumentParts member to the wrapped instance and leaves only SetName to
 * subclasses. Its protected helpers read numbers from the operand stack returned by GetObjects, so
 * they depend on the inner instance's current stack contents.
 */
using System.Collections.Generic;

internal abstract class DescriptorWrapperBase : IDocumentParts
{
    private readonly IDocumentParts inner;
    public DescriptorWrapperBase(IDocumentParts inner)
    {
        this.inner = inner;
    }

    public abstract void SetName(string name);

    public ProcessingOptions GetHeader()
    {
        return this.inner.GetHeader();
    }

    public PipelineStage GetTables()
    {
        return this.inner.GetTables();
    }

    public RenderEngine GetBlocks()
    {
        return this.inner.GetBlocks();
    }

    public OperandStack GetObjects()
    {
        return this.inner.GetObjects();
    }

    public FrameBuffer GetEntities()
    {
        return this.inner.GetEntities();
    }

    public ILogger __n054a89c9feef3de1c5a182cd()
    {
        return this.inner.__n054a89c9feef3de1c5a182cd();
    }

    public ItemBag GetSummary()
    {
        return this.inner.GetSummary();
    }

    public void Apply(ByteSegmentCursor cursor)
    {
        this.inner.Apply(cursor);
    }

    /// <summary>
    /// Integer entries are popped as they are, and any other kind is popped as a number and
    /// truncated toward zero.
    /// </summary>
    protected int ReadIntValue()
    {
        if (GetObjects().PeekKind() == MessageType.Integer)
        {
            return GetObjects().PopInt();
        }

        return (int)GetObjects().PopNumber();
    }

    private bool HasMoreDoubleValues()
    {
        return GetObjects().GetDepth() > 0;
    }

    /// <summary>
    /// Returns null when the stack is empty. Entries from the highest index down are treated as
    /// deltas added to the first one. For example, values 10, 5 and 3 at indices 2, 1 and 0 give
    /// 10, 15 and 18. Afterwards the stack is reset instead of popped.
    /// </summary>
    protected int[] ReadIntArray()
    {
        if (!HasMoreDoubleValues())
        {
            return null;
        }

        var pointCount = GetObjects().GetDepth();
        var x = (int)GetObjects().GetNumberAt(pointCount - 1);
        var vertexPoints = new List<int>(); 
        vertexPoints.Add(x);
        
        for (int i = pointCount - 2; i > -1; i--)
        {
            var pos = (int)GetObjects().GetNumberAt(i);
            x += pos;
            vertexPoints.Add(x);
        }
        
        GetObjects().Reset();
        
        return vertexPoints.ToArray();
    }

    /// <summary>
    /// The first value popped fills the last slot, so the array reverses pop order. An empty stack
    /// gives an empty array.
    /// </summary>
    protected double[] ReadDoubleArray()
    {
        var result = new double[GetObjects().GetDepth()];
        for (int i = result.Length - 1; i >= 0; i--)
        {
            result[i] = GetObjects().PopNumber();
        }

        return result;
    }
}
