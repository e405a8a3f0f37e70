/// <summary>
/// Provides string labels for levels.
/// </summary>
internal sealed class LevelLabels : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Static lookup from level number to label, shared by every LevelLabels instance. Only keys 0,
    /// 1 and 2 have entries, so other numbers find none.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly static global::System.Collections.Generic.Dictionary<int, string> _labels = new global::System.Collections.Generic.Dictionary<int, string>()
{
  { 0, "Off" },
  { 1, "Stanard" },
  { 2, "High" }
};
}
