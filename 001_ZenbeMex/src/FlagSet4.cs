/// <summary>
/// Holds five independent boolean options, all false on creation. Clone makes a copy, and
/// HasAnyOption reports whether at least one option is set.
/// </summary>
internal sealed class FlagSet4
{
    private bool option1;
    private bool option2;
    private bool option3;
    private bool option4;
    private bool option5;

    /// <summary>
    /// MemberwiseClone copies the five bools, so setting an option on the clone leaves the original
    /// unchanged.
    /// </summary>
    internal FlagSet4 Clone()
    {
        return (FlagSet4)MemberwiseClone();
    }

    internal bool GetOption1()
    {
        return option1;
    }

    internal void SetOption1(bool value)
    {
        option1 = value;
    }

    internal bool GetOption2()
    {
        return option2;
    }

    internal void SetOption2(bool value)
    {
        option2 = value;
    }

    internal bool GetOption3()
    {
        return option3;
    }

    internal void SetOption3(bool value)
    {
        option3 = value;
    }

    internal bool GetOption4()
    {
        return option4;
    }

    internal void SetOption4(bool value)
    {
        option4 = value;
    }

    internal bool GetOption5()
    {
        return option5;
    }

    internal void SetOption5(bool value)
    {
        option5 = value;
    }

    /// <summary>
    /// Returns false only when all five options are false.
    /// </summary>
    internal bool HasAnyOption()
    {
        return GetOption1() || GetOption2() || GetOption3() || GetOption4() || GetOption5();
    }
}
