using System;
using System.IO;

namespace MFiles.DocUtils
{
    internal static class StreamExtensions
    {
        /// <summary>
        /// Threadsafe version of stream.CopyTo method.
        /// 
        /// From http://www.codeproject.com/Tips/625331/How-to-write-thread-safe-Stream-Copy-and-CopyTo.aspx
        /// </summary>
        private const int DEFAULT_BUFFER_SIZE = 32767;
        
        public static void CopyTo(this Stream input, Stream output)
        {
            input.CopyTo(output, DEFAULT_BUFFER_SIZE);
        }
        
        public static void CopyTo(this Stream input, Stream output, int bufferSize)
        {
            if (!input.CanRead) throw new InvalidOperationException("input must be open for reading");
            if (!output.CanWrite) throw new InvalidOperationException("output must be open for writing");
 
            // There are two buffers, so one can be read into while the other is being written.
            byte[][] buf = { new byte[bufferSize], new byte[bufferSize] };
            int[] bufl = { 0, 0 };
            int bufno = 0;
            IAsyncResult read = input.BeginRead(buf[bufno], 0, buf[bufno].Length, null, null);
            IAsyncResult write = null;
 
            while (true)
            {
                // wait for the read operation to complete
                read.AsyncWaitHandle.WaitOne();
                bufl[bufno] = input.EndRead(read);
                // A read of zero bytes means end of input. An empty input writes nothing, but
                // output is still flushed.
                if (bufl[bufno] == 0) break;
 
                // Only one write may be pending at a time. Waiting here keeps the buffer about to
                // be reused from being overwritten mid-write.
                if (write != null)
                {
                    //wait for the last write operation to complete
                    write.AsyncWaitHandle.WaitOne();
                    output.EndWrite(write);
                }
 
                // start the new write operation
                write = output.BeginWrite(buf[bufno], 0, bufl[bufno], null, null);
 
                // toggle the current, unused buffer
                // and start the read operation on that
                // buffer
                bufno = (bufno == 0 ? 1 : 0);
                read = input.BeginRead(buf[bufno], 0, buf[bufno].Length, null, null);
            }

            // wait for the final write operation to complete
            if (write != null)
            {
                //wait for the last write operation to complete
                write.AsyncWaitHandle.WaitOne();
                output.EndWrite(write);
            }

            // Flush out the last item
            output.Flush();
        }
    }
}
