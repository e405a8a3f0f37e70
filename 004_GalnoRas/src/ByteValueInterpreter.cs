/// <summary>
/// Holds a static table, hidden from the debugger's variable view, that maps the codes K, M and N
/// to kilometers, miles and nautical miles.
/// </summary>
internal sealed class ByteValueInterpreter : LookupTableBase
{
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private static readonly System.Collections.Generic.Dictionary<string, string> units = new System.Collections.Generic.Dictionary<string, string>()
  {
    {
      "K",
      "Kilometers"
    },
    {
      "M",
      "Miles"
    },
    {
      "N",
      "Nautical miles"
    }
  };
}
