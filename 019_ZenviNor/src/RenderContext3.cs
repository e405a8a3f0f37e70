using ZenviNor.Primitives;

internal sealed class RenderContext3 : ContextBase
{
    private ColorValue3 state;
    private int depth;
    private BrushInfo target;

    #region properties
    public ColorValue3 GetState()
    {
        return this.state;
    }
    public void SetState(ColorValue3 value)
    {
        state = value;
    }

    /// <summary>
    /// Gets or sets the level.
    /// </summary>
    /// <value>The level.</value>
    public int GetDepth()
    {
        return this.depth;
    }
    public void SetDepth(int value)
    {
        this.depth = value;
    }

    public BrushInfo GetTarget()
    {
        return this.target;
    }
    public void SetTarget(BrushInfo value)
    {
        this.target = value;
    }
    #endregion

    #region methods
    /// <summary>
    /// Returns a new instance of the same class that contains the same values.
    /// </summary>
    internal override ShallowCopyable Clone()
    {
        // This is the base class's member-wise copy, so the state and target are shared, not
        // duplicated.
        return (RenderContext3)base.Clone();
    }
    #endregion
}
