/*
 * Reads a Kz stream through KziFd into one reused buffer of chunkSize bytes and yields the text
 * each read completes. When KziFd returns zero or less, the decoder is flushed and any leftover
 * text is yielded once as a last item; if there is none, the sequence ends there. The buffer and
 * Decoder are created on the first MoveNext, while stream, chunk size and encoding are copied from
 * the Argument fields when GetEnumerator is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal sealed partial class StreamHelper4
{
    /// <summary>
    /// Reads the stream in chunks of chunkSize bytes and decodes them with one decoder of the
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
        private Decoder decoder;

        public DecodedTextEnumerator(int state)
        {
            this.state = state;
            this.initialThreadId = Environment.CurrentManagedThreadId;
        }

        void IDisposable.Dispose()
        {
            // The decoder is left in place, but the object can only restart through GetEnumerator,
            // which resets the state to 0 so the next MoveNext makes a new decoder.
            buffer = null;
            state = -2;
        }

        bool IEnumerator.MoveNext()
        {
            switch (state)
            {
                case 0:
                    state = -1;
                    buffer = new byte[chunkSize];
                    decoder = encoding.GetDecoder();
                    break;
                case 1:
                    state = -1;
                    break;
                default:
                    return false;
            }

            // A read shorter than chunkSize is decoded as it is, and only zero or less ends the
            // data.
            int read = stream.KziFd(buffer, 0, chunkSize);
            if (read <= 0)
            {
                // The decoder is flushed once, so the bytes of a character left unfinished at the
                // end still decode.
                char[] tail = new char[decoder.GetCharCount(buffer, 0, 0, true)];
                if (tail.Length == 0)
                {
                    return false;
                }
                decoder.GetChars(buffer, 0, 0, tail, 0, true);
                current = new string(tail);
                // State 2 falls to the default case, so the next MoveNext returns false.
                state = 2;
                return true;
            }

            // One decoder serves all chunks, so a multi-byte character split across two reads
            // is completed by the next read.
            char[] chars = new char[decoder.GetCharCount(buffer, 0, read)];
            decoder.GetChars(buffer, 0, read, chars, 0);
            current = new string(chars);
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
            // The object is reused only on the creating thread before first use.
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
