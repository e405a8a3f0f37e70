/// <summary>
/// Class with only a parameterless constructor and two private enums: Phase, with ten steps
/// numbered 0 to 9, and Mode, with four values numbered 0 to 3.
/// </summary>
internal sealed class TokenTables
{
    public TokenTables()
    {
    }
    private enum Phase
    {
        Step0 = 0,
        Step1 = 1,
        Step2 = 2,
        Step3 = 3,
        Step4 = 4,
        Step5 = 5,
        Step6 = 6,
        Step7 = 7,
        Step8 = 8,
        Step9 = 9
    }
    private enum Mode
    {
        Default = 0,
        Alternate = 1,
        Extended = 2,
        Custom = 3
    }
}
