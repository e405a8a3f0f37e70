namespace ZenbeMex.GZu
{
/// <summary>
/// Preset entry built from four fixed texts.
/// </summary>
internal sealed class PresetEntry : yUw
{
    /// <summary> Initializes a new instance of the <see cref="PresetEntry" /> class. </summary>
    internal PresetEntry() : base(
        YFP.O(-746427737),
        YFP.O(-746428840),
        YFP.O(-746428825),
        YFP.O(-746428879))
    {
    }
}
}
