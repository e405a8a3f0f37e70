/// <summary>
/// Abstract base holding four float edges and a flag, each read and written through virtual
/// accessors that subclasses may override; CopyTo copies all five fields directly into another
/// instance.
/// </summary>
internal abstract class BoundsState
{
    /// <summary>
    /// All four edges start at -1 until a setter or CopyTo assigns them.
    /// </summary>
    internal float left = -1f;

    internal float top = -1f;

    internal float right = -1f;

    internal float bottom = -1f;

    internal bool isFlagged;

    public abstract object CreateSnapshot();

    public abstract object CreateDeepCopy();

    public virtual float GetLeft()
    {
        return left;
    }

    public virtual void SetLeft(float value)
    {
        left = value;
    }

    public virtual float GetTop()
    {
        return top;
    }

    public virtual void SetTop(float value)
    {
        top = value;
    }

    public virtual float GetRight()
    {
        return right;
    }

    public virtual void SetRight(float value)
    {
        right = value;
    }

    public virtual float GetBottom()
    {
        return bottom;
    }

    public virtual void SetBottom(float value)
    {
        bottom = value;
    }

    public virtual bool IsFlagged()
    {
        return isFlagged;
    }

    public virtual void SetFlagged(bool value)
    {
        isFlagged = value;
    }

    /// <summary>
    /// Assigns the target's fields directly, so overridden setters on the target are not called; a
    /// null target throws NullReferenceException.
    /// </summary>
    public virtual void CopyTo(BoundsState target)
    {
        target.left = left;
        target.top = top;
        target.right = right;
        target.bottom = bottom;
        target.isFlagged = isFlagged;
    }

    protected BoundsState()
    {
    }
}
