/// <summary>
/// Holds view flags, a style and a CopyOptions2 status behind getter and setter pairs that store
/// values with no checks or side effects. IsFinished sorts statuses into finished and unfinished.
/// </summary>
internal sealed class ViewState2
{
    /// <summary>
    /// No method of this class reads or writes Modified.
    /// </summary>
    internal bool Modified;

    private CopyOptions2 status;

    private bool visible;

    private bool locked;

    private bool selected;

    /// <summary>
    /// style and enabled are internal fields, so code in the assembly can change them without their
    /// setters.
    /// </summary>
    internal StyleInfo style;

    internal bool enabled;

    /// <summary>
    /// Active is the only flag with an initializer, so it starts true while the others start false.
    /// </summary>
    internal bool Active = true;

    public CopyOptions2 GetStatus()
    {
        return this.status;
    }

    public void SetStatus(CopyOptions2 a)
    {
        this.status = a;
    }

    /// <summary>
    /// Returns true for the nine listed statuses and false for any other value.
    /// </summary>
    internal bool IsFinished()
    {
        switch (this.status)
        {
            case CopyOptions2.Completed:
            case CopyOptions2.Succeeded:
            case CopyOptions2.Failed:
            case CopyOptions2.Cancelled:
            case CopyOptions2.Skipped:
            case CopyOptions2.Aborted:
            case CopyOptions2.TimedOut:
            case CopyOptions2.Rejected:
            case CopyOptions2.Ignored:
                return true;
            default:
                return false;
        }
    }

    public bool GetVisible()
    {
        return this.visible;
    }

    public void SetVisible(bool a)
    {
        this.visible = a;
    }

    public bool GetLocked()
    {
        return this.locked;
    }

    public void SetLocked(bool a)
    {
        this.locked = a;
    }

    public bool GetSelected()
    {
        return this.selected;
    }

    public void SetSelected(bool a)
    {
        this.selected = a;
    }

    public StyleInfo GetStyle()
    {
        return this.style;
    }

    public void SetStyle(StyleInfo a)
    {
        this.style = a;
    }

    public bool GetEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool a)
    {
        this.enabled = a;
    }

    public ViewState2()
    {
    }
}
