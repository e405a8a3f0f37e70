internal sealed partial class LineSource
{
    private sealed partial class LineEnumerable : System.Collections.Generic.IEnumerable<string>, System.Collections.IEnumerable
    {
        internal LineEnumerable(LineSource source)
        {
            // Stores the source in owner for later use by the enumerable.
            owner = source;
        }
        internal sealed partial class LineEnumerator : System.Collections.Generic.IEnumerator<string>, System.Collections.IEnumerator, System.IDisposable
        {
            internal LineEnumerator(LineSource source)
            {
                // Calls GetLines once, when the enumerator is built, and keeps the result in
                // lines.
                lines = source.GetLines();
            }
        }
    }
    private sealed partial class TextEnumerable : System.Collections.Generic.IEnumerable<string>, System.Collections.IEnumerable
    {
        internal TextEnumerable(LineSource source)
        {
            // Stores the source in owner, the same way LineEnumerable does.
            owner = source;
        }
        internal sealed partial class TextEnumerator : System.Collections.Generic.IEnumerator<string>, System.Collections.IEnumerator, System.IDisposable
        {
            internal TextEnumerator(LineSource source)
            {
                // TextEnumerator gets its data from the same GetLines call that LineEnumerator
                // uses, so both enumerators start from the source's lines.
                lines = source.GetLines();
            }
        }
    }
}
