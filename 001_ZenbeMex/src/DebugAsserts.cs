/// <summary>
/// Every method has an empty body and carries `[Conditional("DEBUG_ASSERT")]`. Calls to them,
/// including the evaluation of their arguments, are dropped unless the calling code defines the
/// `DEBUG_ASSERT` symbol. Even when the symbol is defined, a call performs no check and has no
/// effect.
/// </summary>
internal static class DebugAsserts
{
    [System.Diagnostics.Conditional("DEBUG_ASSERT")]
    internal static void Assert(string f) { }
    [System.Diagnostics.Conditional("DEBUG_ASSERT")]
    internal static void Assert(string f, MeasuredItemList t) { }
    [System.Diagnostics.Conditional("DEBUG_ASSERT")]
    internal static void Assert(TableLayoutNode f) { }
    [System.Diagnostics.Conditional("DEBUG_ASSERT")]
    internal static void Assert(string f, string sx) { }
    [System.Diagnostics.Conditional("DEBUG_ASSERT")]
    internal static void Assert(ZenbeMex.Tables.Table t) { }
    [System.Diagnostics.Conditional("DEBUG_ASSERT")]
    internal static void Assert(ZenbeMex.Tables.Table t, LayoutResult result) { }
    [System.Diagnostics.Conditional("DEBUG_ASSERT")]
    internal static void Assert(string f, int[] a) { }
    [System.Diagnostics.Conditional("DEBUG_ASSERT")]
    internal static void AssertIndices(string f, int[] a) { }
}
