internal sealed partial class NameSource
{
    private sealed partial class NameEnumerable : System.Collections.Generic.IEnumerable<string>, System.Collections.IEnumerable
    {
        internal NameEnumerable(NameSource source)
        {
            // Stores the source in owner for later use by the enumerable.
            owner = source;
        }
        internal sealed partial class NameEnumerator : System.Collections.Generic.IEnumerator<string>, System.Collections.IEnumerator, System.IDisposable
        {
            internal NameEnumerator(NameSource source)
            {
                // Calls GetNames once, when the enumerator is built, and keeps the result in
                // lines.
                lines = source.GetNames();
            }
        }
    }
}
