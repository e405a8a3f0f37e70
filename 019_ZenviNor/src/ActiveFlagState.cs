/// <summary>
/// Holds one boolean flag on top of the jxa base, read and written through IsActive with no checks
/// or side effects.
/// </summary>
internal class ActiveFlagState : jxa
{
    private bool isActive;

    public bool IsActive
    {
        get
        {
            return this.isActive;
        }
        set
        {
            this.isActive = value;
        }
    }
}
