internal static partial class EnumeratorHost
{
private static partial class Iterators
{
internal sealed partial class ItemEnumerator : System.Collections.Generic.IEnumerable<EnumeratorHost.Iterators.Item>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<EnumeratorHost.Iterators.Item>, System.IDisposable, System.Collections.IEnumerator
{
/// <summary>
/// DebuggerHidden makes the debugger step over this constructor instead of stopping inside it.
/// </summary>
[System.Diagnostics.DebuggerHiddenAttribute]
public ItemEnumerator(int initialState)
{
state = initialState;
// Records the managed id of the thread that runs this constructor.
initialThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
}
}
}
}
