/*
 * Lets the buffered bytes of a MemoryStream be written into a BlockCipher. WriteTo wraps the
 * target in a private stream adapter and passes that adapter, along with this stream, to
 * StreamHelpers.WriteMemoryTo.
 */
using System.Diagnostics;
using System.IO;

internal sealed class SinkMemoryStream : MemoryStream
{
    internal void WriteTo(BlockCipher target)
    {
        StreamHelpers.WriteMemoryTo(this, new SinkStream(target));
    }

    private sealed class SinkStream : StreamBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly BlockCipher target;

        internal SinkStream(BlockCipher target)
        {
            this.target = target;
        }

        /// <summary>
        /// Each byte or block is forwarded unchanged to the target.
        /// </summary>
        public override void WriteByte(byte value)
        {
            target.WriteByte(value);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            target.WriteBytes(buffer, offset, count);
        }
    }
}
