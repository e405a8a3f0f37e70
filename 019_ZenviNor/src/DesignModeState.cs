/// <summary>
/// Holds one design-mode flag: instances made with the public constructor start with it true, while
/// the shared Instance built by the static constructor starts with it false.
/// </summary>
internal sealed class DesignModeState
{
    internal static readonly DesignModeState Instance;

    private bool designMode;

    public DesignModeState()
    {
        SetDesignMode(true);
    }

    static DesignModeState()
    {
        var state = new DesignModeState();
        state.SetDesignMode(false);
        Instance = state;
    }

    public bool IsDesignMode()
    {
        return designMode;
    }

    public void SetDesignMode(bool value)
    {
        designMode = value;
    }
}
