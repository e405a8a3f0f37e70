internal sealed partial class LineSource {
    private sealed partial class StringSequence : System.Collections.Generic.IEnumerable<string>, System.Collections.IEnumerable {
        /// <summary>
        /// Only remembers the owning source in aona.
        /// </summary>
        internal StringSequence(LineSource source) {
            aona = source;
        }
        internal sealed partial class StringSequenceEnumerator : System.Collections.Generic.IEnumerator<string>, System.IDisposable, System.Collections.IEnumerator {
            /// <summary>
            /// Calls aomr on the source once, when the enumerator is built, and keeps the result in
            /// aonb for the walk.
            /// </summary>
            internal StringSequenceEnumerator(LineSource source) {
                aonb = source.aomr();
            }
        }
    }
}
