/// <summary>
/// Holds five independent boolean switches. Each switch is read by its parameterless method and
/// written by the overload that takes a value; all start false, and none affects another.
/// </summary>
internal sealed class ToggleFlags
{
    private bool mFirst;
    private bool mSecond;
    private bool mThird;
    private bool mFourth;
    private bool mFifth;

    internal bool EnableFirst() => mFirst;

    internal void EnableFirst(bool value) => mFirst = value;

    internal bool EnableSecond() => mSecond;

    internal void EnableSecond(bool value) => mSecond = value;

    internal bool EnableThird() => mThird;

    internal void EnableThird(bool value) => mThird = value;

    internal bool EnableFourth() => mFourth;

    internal void EnableFourth(bool value) => mFourth = value;

    internal bool EnableFifth() => mFifth;

    internal void EnableFifth(bool value) => mFifth = value;
}
