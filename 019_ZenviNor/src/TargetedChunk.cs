/// <summary>  An element that holds a target. </summary>
internal sealed class TargetedChunk : ElementFactory2
{
    /// <summary>  The target. </summary>
    private CommandKind2 target;

    /// <summary>  Initializes a new instance of the <see cref="TargetedChunk"/> class. </summary>
    /// <param name="id">               The identifier. </param>
    /// <param name="elementContent">   The element content. </param>
    /// <param name="rectangle">        The target. </param>
    internal TargetedChunk(long id, byte[] elementContent, CommandKind2 rectangle) : base(id, elementContent)
    {
        // The target cannot be changed after construction.
        SetTarget(rectangle);
    }

    /// <summary>  Gets the kind of the element. </summary>
    /// <value>   A kind. </value>
    [System.Runtime.CompilerServices.SpecialName]
    internal override BlockKind CreateElement()
    {
        return BlockKind.Rectangle;
    }

    /// <summary>  Gets the target. </summary>
    /// <value>   The target. </value>
    internal CommandKind2 GetTarget()
    {
        return target;
    }

    /// <summary>  Sets the target. </summary>
    /// <value>   The target. </value>
    private void SetTarget(CommandKind2 rectangle)
    {
        target = rectangle;
    }
}
