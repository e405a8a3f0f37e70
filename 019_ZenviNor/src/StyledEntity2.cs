/// <summary>
/// Base for entities that hold an owner and a slot index. The slot selects the color from the
/// settings' color list, and the owner is returned as the brush source.
/// </summary>
internal abstract class StyledEntity2 : ColorSource
{
    #region States

    private DrawableKind handle;
    private int index;

    internal abstract Pen3 CreateStyle();

    internal DrawableKind GetOwner()
    {
        return handle;
    }

    internal void SetOwner(DrawableKind handle)
    {
        this.handle = handle;
    }

    internal int GetSlot()
    {
        return index;
    }

    internal void SetSlot(int index)
    {
        this.index = index;
    }

    #endregion

    #region Getters and Setters

    internal override int GetEmptyArgb()
    {
        // Falls back to black when the settings or their color list are absent.
        if (this.GetSettings() == null || this.GetSettings().getColors() == null)
        {
            return ZenviNor.Color.Black.ToArgb();
        }
        return this.GetSettings().getColors().get(this.GetSlot()).ToArgb();
    }

    internal override DrawableKind CreateBrushSource()
    {
        return this.GetOwner();
    }

    internal override DashStyle CreatePen()
    {
        return DashStyle.Dash;
    }

    #endregion
}
