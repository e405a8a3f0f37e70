using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal sealed partial class StreamHelper4
{
    /// <summary>
    /// Reads the stream in chunks of chunkSize bytes and decodes each chunk separately with the
    /// given encoding.
    /// </summary>
    private sealed class DecodedTextEnumerator : IEnumerable<string>, IEnumerator<string>
    {
        internal Kz streamArgument;
        internal int chunkSizeArgument;
        internal Encoding encodingArgument;
        private Kz stream;
        private int chunkSize;
        private Encoding encoding;
        private int state;
        private readonly int initialThreadId;
        private string current;
        private byte[] buffer;

        public DecodedTextEnumerator(int state)
        {
            this.state = state;
            this.initialThreadId = Environment.CurrentManagedThreadId;
        }

        void IDisposable.Dispose()
        {
            buffer = null;
            state = -2;
        }

        bool IEnumerator.MoveNext()
        {
            switch (state)
            {
                case 0:
                    state = -1;
                    // One buffer is allocated per enumeration and reused for every read.
                    buffer = new byte[chunkSize];
                    break;
                case 1:
                    state = -1;
                    break;
                default:
                    return false;
            }

            int read = stream.KziFd(buffer, 0, chunkSize);
            // Stops at the first read returning zero or less, taken as end of stream.
            if (read <= 0)
            {
                return false;
            }

            // Each chunk is decoded on its own, so a multi-byte character split across two reads
            // decodes as separate fragments.
            current = encoding.GetString(buffer, 0, read);
            state = 1;
            return true;
        }

        string IEnumerator<string>.Current
        {
            get { return current; }
        }

        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        object IEnumerator.Current
        {
            get { return current; }
        }

        IEnumerator<string> IEnumerable<string>.GetEnumerator()
        {
            DecodedTextEnumerator enumerator;
            if (state == -2 && initialThreadId == Environment.CurrentManagedThreadId)
            {
                state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new DecodedTextEnumerator(0);
            }

            enumerator.stream = streamArgument;
            enumerator.chunkSize = chunkSizeArgument;
            enumerator.encoding = encodingArgument;
            return enumerator;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<string>)this).GetEnumerator();
        }
    }
}
