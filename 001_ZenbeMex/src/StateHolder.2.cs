/// <summary>
/// Holds one enabled flag, two Brush4 values and a PathFigure behind get/set method pairs that
/// store and return values unchanged, with no checks or change notification.
/// </summary>
internal sealed class StateHolder
{
    private bool enabled;
    private Brush4 primary;
    private Brush4 secondary;
    private PathFigure tag;
    /// <summary>
    /// Assigns nothing, so each field keeps its default (false or the type's default) until its
    /// setter runs.
    /// </summary>
    public StateHolder()
    {
    }
    public bool GetEnabled()
    {
        return this.enabled;
    }
    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }
    public Brush4 GetPrimary()
    {
        return this.primary;
    }
    public void SetPrimary(Brush4 value)
    {
        this.primary = value;
    }
	public Brush4 GetSecondary()
    {
        return this.secondary;
    }
    public void SetSecondary(Brush4 value)
    {
        this.secondary = value;
    }
    public PathFigure GetTag()
    {
        return this.tag;
    }
    /// <summary>
    /// Stores whatever value it is given, null included, replacing the previous tag.
    /// </summary>
    public void SetTag(PathFigure value)
    {
        this.tag = value;
    }
}
