/// <summary>
/// Cursor position and flags. Locked and hidden are fixed at construction; only the position and
/// the dirty flag can change afterwards.
/// </summary>
internal sealed class CursorState4
{
    private int positionX;

    private int positionY;

    private readonly bool locked;

    private readonly bool hidden;

    private bool dirty;

    internal CursorState4(int x, int y, bool isLocked, bool isHidden)
    {
        this.SetPositionX(x);
        this.SetPositionY(y);
        this.locked = isLocked;
        this.hidden = isHidden;
    }

    /// <summary>
    /// Moves by a relative offset. The add is unchecked by default, so a result past int range
    /// wraps instead of throwing.
    /// </summary>
    internal void Move(int dx, int dy)
    {
        this.SetPositionX(this.GetPositionX() + dx);
        this.SetPositionY(this.GetPositionY() + dy);
    }

    public int GetPositionX()
    {
        return this.positionX;
    }

    private void SetPositionX(int value)
    {
        this.positionX = value;
    }

    public int GetPositionY()
    {
        return this.positionY;
    }

    private void SetPositionY(int value)
    {
        this.positionY = value;
    }

    public bool IsLocked()
    {
        return this.locked;
    }

    public bool IsHidden()
    {
        return this.hidden;
    }

    public bool IsDirty()
    {
        return this.dirty;
    }

    /// <summary>
    /// Nothing here sets dirty on its own, not even Move; callers must set and clear it.
    /// </summary>
    public void SetDirty(bool value)
    {
        this.dirty = value;
    }
}
