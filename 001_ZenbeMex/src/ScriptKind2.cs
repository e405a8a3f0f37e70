/// <summary>
/// Values are not in declaration order: KanaC, at 12449, lies between KanaA and KanaB.
/// </summary>
internal enum ScriptKind2
{
    KanaA = 12448,
    KanaB = 12450,
    KanaC = 12449,
}
