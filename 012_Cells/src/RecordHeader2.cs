/// <summary>
/// Holds two integers, each read and set through a pair of same-named overloads, and reports a
/// fixed kind of 3.
/// </summary>
internal sealed class RecordHeader2 : SettingsBase
{
    int _primary;
    int _secondary;
    public int PrimaryValue() { return _primary; }
    public void PrimaryValue(int primary) { _primary = primary; }
    public int SecondaryValue() { return _secondary; }
    public void SecondaryValue(int secondary) { _secondary = secondary; }

    [System.Runtime.CompilerServices.SpecialName]
    public override byte GetKind()
    {
        return 3;
    }
}
