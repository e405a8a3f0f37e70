/// <summary>
/// Holds a chart item's view settings: lock, visibility, scale, count, offsets, fixed-position
/// flags and four auto flags. Every setter, and both Reset methods, first calls MarkChanged(16) on
/// the owner's change tracker and then stores the value, even when it is unchanged. Setting the
/// scale, the count or an offset also flips related flags, so other getters change too.
/// </summary>
internal sealed class ViewState
{
    [TrackedAttribute]
    private readonly ChartItem owner;

    private bool locked;

    private double scale;

    private int count;

    private double offsetX;

    private double offsetY;

    private bool fixedX;

    private bool fixedY;

    /// <summary>
    /// Visible and the four auto flags start true. The numbers start at zero and the lock and fixed
    /// flags start false.
    /// </summary>
    private bool visible = true;

    private bool autoTitle = true;

    private bool autoLabel = true;

    private bool autoGrid = true;

    private bool autoTick = true;

    internal ViewState(ChartItem owner)
    {
        this.owner = owner;
    }

    internal bool IsAutoTitle()
    {
        return this.autoTitle;
    }

    internal bool IsAutoLabel()
    {
        return this.autoLabel;
    }

    internal bool IsAutoGrid()
    {
        return this.autoGrid;
    }

    internal bool IsAutoTick()
    {
        return this.autoTick;
    }

    public bool IsLocked()
    {
        return this.locked;
    }

    public void SetLocked(bool value)
    {
        this.owner.ChangeTracker.MarkChanged(16);
        this.locked = value;
    }

    public bool IsVisible()
    {
        return this.visible;
    }

    public void SetVisible(bool value)
    {
        this.owner.ChangeTracker.MarkChanged(16);
        this.visible = value;
    }

    public double GetScale()
    {
        return this.scale;
    }

    public void SetScale(double value)
    {
        // Setting the scale also hides the view, turns auto grid off and turns auto tick on.
        // SetCount does the reverse for grid and tick, and also hides the view.
        this.owner.ChangeTracker.MarkChanged(16);
        this.scale = value;
        this.visible = false;
        this.autoGrid = false;
        this.autoTick = true;
    }

    public int GetCount()
    {
        return this.count;
    }

    public void SetCount(int value)
    {
        this.owner.ChangeTracker.MarkChanged(16);
        this.count = value;
        this.visible = false;
        this.autoGrid = true;
        this.autoTick = false;
    }

    public double GetOffsetX()
    {
        return this.offsetX;
    }

    public void SetOffsetX(double value)
    {
        this.owner.ChangeTracker.MarkChanged(16);
        this.offsetX = value;
        // An explicit offset turns off the matching auto flag and marks that axis fixed.
        // ResetTitle and ResetLabel restore the auto flags but leave fixedX and fixedY set.
        this.autoTitle = false;
        this.fixedX = true;
    }

    public double GetOffsetY()
    {
        return this.offsetY;
    }

    public void SetOffsetY(double value)
    {
        this.owner.ChangeTracker.MarkChanged(16);
        this.offsetY = value;
        this.autoLabel = false;
        this.fixedY = true;
    }

    internal bool IsFixedX()
    {
        return this.fixedX;
    }

    internal void SetFixedX(bool value)
    {
        this.owner.ChangeTracker.MarkChanged(16);
        this.fixedX = value;
    }

    internal bool IsFixedY()
    {
        return this.fixedY;
    }

    internal void SetFixedY(bool value)
    {
        this.owner.ChangeTracker.MarkChanged(16);
        this.fixedY = value;
    }

    public void ResetTitle()
    {
        this.owner.ChangeTracker.MarkChanged(16);
        this.autoTitle = true;
    }

    public void ResetLabel()
    {
        this.owner.ChangeTracker.MarkChanged(16);
        this.autoLabel = true;
    }
}
