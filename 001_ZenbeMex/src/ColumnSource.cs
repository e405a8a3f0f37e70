internal sealed partial class ColumnSource
{
    private sealed partial class ColumnEnumerable : System.Collections.Generic.IEnumerable<string>, System.Collections.IEnumerable
    {
        internal ColumnEnumerable(ColumnSource source)
        {
            // Stores the source in owner; the constructor does nothing else.
            owner = source;
        }
        internal sealed partial class ColumnEnumerator : System.Collections.Generic.IEnumerator<string>, System.Collections.IEnumerator, System.IDisposable
        {
            internal ColumnEnumerator(ColumnSource source)
            {
                // Calls GetColumns on the source once, when the enumerator is built, and stores
                // the result in lines.
                lines = source.GetColumns();
            }
        }
    }
}
