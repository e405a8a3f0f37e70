/// <summary>
/// Holds a single Active flag for IActivable that starts false and can be read and set freely.
/// </summary>
internal sealed class ToggleState : IActivable {
    private bool active;

    public ToggleState()
    {
        this.Active = false;
    }

    public bool Active
    {
        get
        {
            return this.active;
        }
        set
        {
            this.active = value;
        }
    }
}
