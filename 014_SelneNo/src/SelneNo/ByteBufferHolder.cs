/*
 * Wraps a byte RasterBuffer2 so blocks of bytes can be passed between a caller's array and a
 * position in the buffer through delegates the buffer creates. The holder disposes the buffer when
 * it is released.
 */
namespace SelneNo
{
    using System;

    internal sealed class ByteBufferHolder : DisposableObject
    {
        private RasterBuffer2<byte> buffer;

        public ByteBufferHolder()
        {
        }

        [Serialized]
        public RasterBuffer2<byte> Buffer
        {
            get { return this.buffer; }
            set { this.buffer = value; }
        }

        public void WriteBlock(int position, byte[] data, int offset, int count)
        {
            this.Buffer.CreateReader()(position, data, offset, count);
        }

        public void ReadBlock(int position, byte[] data, int offset, int count)
        {
            this.Buffer.CreateWriter()(position, data, offset, count);
        }

        /// <summary>
        /// Disposes the buffer and clears the field before the base cleanup runs. If Buffer is
        /// already null, the Dispose call throws, and so do WriteBlock and ReadBlock.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            this.Buffer.Dispose();
            this.Buffer = null;
            base.ReleaseManagedResources();
        }
    }
}
