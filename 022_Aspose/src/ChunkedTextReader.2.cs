internal sealed partial class ChunkedTextReader
{
    sealed partial class ChunkEnumerator : System.Collections.Generic.IEnumerable<string>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<string>, System.Collections.IEnumerator, System.IDisposable
    {
        [System.Diagnostics.DebuggerHidden]
        public ChunkEnumerator(int state)
        {
            this.state = state;
            this.initialThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
        }

        bool System.Collections.IEnumerator.MoveNext()
        {
            // State 0 marks the first call and 1 marks a chunk just returned; any other value ends
            // enumeration at once.
            switch (this.state)
            {
            case 0:
                // Setting -1 before reading means a zero-byte read or a throwing Read leaves the
                // enumerator finished.
                this.state = -1;
                // The buffer is allocated once, on the first call, and reused for every chunk.
                this.buffer = new byte[this.bufferSize];
                break;

            case 1:
                this.state = -1;
                break;

            default:
                return false;
            }

            // Only bytesRead bytes are decoded, so with bufferSize 4096 and a 10000-byte stream
            // the reads give 4096, 4096 and 1808 bytes.
            if ((this.bytesRead = this.stream.Read(this.buffer, 0, this.bufferSize)) > 0)
            {
                this.current = this.encoding.GetString(this.buffer, 0, this.bytesRead);
                // State 1 makes the next call skip allocation and read again.
                this.state = 1;
                return true;
            }

            return false;
        }
    }
}
