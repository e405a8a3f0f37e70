/*
 * Growable character builder over arrays rented from a caller-supplied pool; each call takes the
 * pool. Release hands the array back and leaves the buffer null. Because this is a struct, a copy
 * shares the array but keeps its own length.
 */
namespace Aspose.PSD
{
    internal struct CharBuffer
    {
        private char[] buffer;
        private int length;

        public CharBuffer(IArrayBuffer<char> pool, int capacity) : this(ArrayBufferHelper.Rent(pool, capacity))
        {
        }

        private CharBuffer(char[] buffer)
        {
            this.buffer = buffer;
            length = 0;
        }

        public int GetLength() => length;
        public void SetLength(int a) => length = a;
        public bool IsNull() => buffer == null;

        public void Append(IArrayBuffer<char> pool, char ch)
        {
            if (length == buffer.Length)
                Grow(pool, 1);

            buffer[length++] = ch;
        }

        /// <summary>
        /// Grows when the range would reach or pass the end of the array, so an exact fit also
        /// triggers a larger rent.
        /// </summary>
        public void AppendRange(IArrayBuffer<char> pool, char[] a, int b, int c)
        {
            if (length + c >= buffer.Length)
                Grow(pool, c);

            System.Array.Copy(a, b, buffer, length, c);
            length += c;
        }

        public void Release(IArrayBuffer<char> pool)
        {
            if (buffer != null)
            {
                ArrayBufferHelper.Return(pool, buffer);
                buffer = null;
            }

            length = 0;
        }

        /// <summary>
        /// Asks for twice the needed length and copies the used part over. With length 10 and one
        /// more character needed, it asks for 22.
        /// </summary>
        private void Grow(IArrayBuffer<char> pool, int a)
        {
            var newBuffer = ArrayBufferHelper.Rent(pool, ((length + a) * 2));
            if (buffer != null)
            {
                System.Array.Copy(buffer, newBuffer, length);
                ArrayBufferHelper.Return(pool, buffer);
            }

            buffer = newBuffer;
        }

        public override string ToString()
        {
            return Substring(0, length);
        }

        public string Substring(int a, int b)
        {
            return new string(buffer, a, b);
        }

        public char[] GetBuffer() => buffer;
    }
}
