internal abstract partial class FkSequence : System.Collections.Generic.IEnumerable<fk>, System.Collections.IEnumerable {
    private sealed partial class FkEnumerator : System.Collections.Generic.IEnumerator<fk>, System.IDisposable, System.Collections.IEnumerator {
        /// <summary>
        /// Keeps the sequence being walked in apxk.
        /// </summary>
        internal FkEnumerator(FkSequence sequence) {
            apxk = sequence;
        }
        /// <summary>
        /// Holds nothing of its own to release, so disposing does nothing.
        /// </summary>
        public void Dispose() {
        }
        public fk Current {
            get {
                // A null apxl means there is no current element, so Current throws rather than
                // return null.
                if (apxl == null) {
                    throw new System.InvalidOperationException();
                }
                return apxl;
            }
        }
    }
}
