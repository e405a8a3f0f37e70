/// <summary>
/// Holds three rendering settings that start as Smoothing, AntiAlias and GenericDefault. Each
/// setter casts the enum to int and throws ArgumentOutOfRangeException outside a fixed range: 0 to
/// 1 for state and mode, 0 to 2 for level. So a value of 2 is accepted by SetLevel but rejected by
/// SetState and SetMode. Getters return the stored value.
/// </summary>
internal sealed class DisplayOptions
{
    private SwitchState state;
    private ToggleMode mode;
    private LevelKind level;

    public DisplayOptions()
    {
        mode = ToggleMode.Smoothing;
        state = SwitchState.AntiAlias;
        level = LevelKind.GenericDefault;
    }
    public SwitchState GetState()
    {
        return state;
    }
    public void SetState(SwitchState value)
    {
        if ((int)value < 0 || (int)value > 1)
            throw new System.ArgumentOutOfRangeException("antiAlias");

        state = value;
    }
    public ToggleMode GetMode()
    {
        return mode;
    }
    public void SetMode(ToggleMode value)
    {
        if ((int)value < 0 || (int)value > 1)
            throw new System.ArgumentOutOfRangeException("compositingMode");

        mode = value;
    }
    public LevelKind GetLevel()
    {
        return level;
    }
    public void SetLevel(LevelKind value)
    {
        if ((int)value < 0 || (int)value > 2)
            throw new System.ArgumentOutOfRangeException("quality");

        level = value;
    }
}
