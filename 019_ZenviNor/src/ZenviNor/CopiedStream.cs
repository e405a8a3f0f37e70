/*
 * Keeps an in-memory copy of a whole seekable stream and serves its length and positioned reads
 * from that copy. After disposal the copy is closed and dropped, so TryReadLength returns false
 * and ReadAt returns -1.
 */
using System.IO;

namespace ZenviNor
{
    internal sealed class CopiedStream : DisposableObject, IDecoder
    {
        private Stream backingStream;

        internal CopiedStream(Stream inputStream)
        {
            SetBackingStream(new MemoryStream());

            // The source is rewound so the copy starts at byte 0, then put back where it was, and
            // the copy is left at that same position.
            long position = inputStream.Position;
            inputStream.Seek(0, System.IO.SeekOrigin.Begin);
            inputStream.CopyTo(GetBackingStream());
            inputStream.Seek(position, System.IO.SeekOrigin.Begin);
            GetBackingStream().Seek(position, System.IO.SeekOrigin.Begin);
        }

        protected Stream GetBackingStream()
        {
            return backingStream;
        }

        private void SetBackingStream(Stream value)
        {
            backingStream = value;
        }

        public bool TryReadLength(out long streamLength)
        {
            streamLength = 0L;
            if (GetBackingStream() == null)
            {
                return false;
            }

            streamLength = GetBackingStream().Length;
            return true;
        }

        /// <summary>
        /// Returns the count read, or -1 for a negative position, a disposed copy, a position past
        /// the end or zero bytes read. Example: on a 10-byte copy, ReadAt(6, 8) reads 4 bytes and
        /// returns a 4-byte buffer, while ReadAt(10, 8) returns -1 with an empty buffer.
        /// </summary>
        public int ReadAt(int position, int size, out byte[] buffer)
        {
            buffer = new byte[size];
            int result = -1;
            if (position < 0)
            {
                return result;
            }

            if (GetBackingStream() == null)
            {
                return result;
            }

            if (GetBackingStream().Length < position)
            {
                return result;
            }

            GetBackingStream().Position = position;
            result = GetBackingStream().Read(buffer, 0, size);
            if (result == size)
            {
                return result;
            }

            if (result == 0)
            {
                buffer = new byte[0];
                return -1;
            }

            byte[] array = new byte[result];
            for (int i = 0; i < result; i++)
            {
                array[i] = buffer[i];
            }

            buffer = array;
            return result;
        }

        protected override void ReleaseManagedResources()
        {
            if (GetBackingStream() != null)
            {
                GetBackingStream().Close();
                SetBackingStream(null);
            }

            base.ReleaseManagedResources();
        }
    }
}
