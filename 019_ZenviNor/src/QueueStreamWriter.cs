/*
 * Takes binary records from a shared queue and writes them to an output stream between two
 * identical two-byte markers. The stream is flushed and closed at the end whether or not the write
 * succeeded.
 */
using System;
using System.IO;
using System.Text;

internal sealed class QueueStreamWriter : IResettable
{
    internal Stream OutputStream;
    internal SyncQueue<IBinaryRecord> queue;

    public QueueStreamWriter(Stream stream, SyncQueue<IBinaryRecord> data)
    {
        this.OutputStream = stream;
        this.queue = data;
    }

    public void Reset2()
    {
        IBinaryRecord widget = null;
        byte[] bytes = null;
        Stream stream = this.OutputStream;
        bool written = false;
        try
        {
            // The same two-byte marker is written again after the last record.
            stream.WriteByte((byte)27);
            stream.WriteByte((byte)69);
            // The first record taken is always written. After it, records are written until one
            // reports IsValid as true; that record ends the loop and is not written.
            widget = this.queue.TakeNext();
            do
            {
                // Each record's ToString text is written as ASCII, followed by its raw data bytes
                // when it has any.
                bytes = Encoding.ASCII.GetBytes(widget.ToString());
                stream.Write(bytes, 0, bytes.Length);
                if (widget.GetData() != null)
                {
                    stream.Write(widget.GetData(), 0, widget.GetData().Length);
                }

                widget = this.queue.TakeNext();
            }
            while (!widget.IsValid());

            stream.WriteByte((byte)27);
            stream.WriteByte((byte)69);
            written = true;
        }
        catch (Exception ex)
        {
            // Any failure is rethrown wrapped. The stream is still flushed and closed in the
            // finally block, and IOExceptions from closing are ignored only while this failure
            // is thrown.
            throw new Exception(ResourceStrings2.GetString(-922806759), ex);
        }
        finally
        {
            try
            {
                if (stream != null)
                {
                    stream.Flush();
                    stream.Close();
                }
            }
            catch (IOException ex)
            {
                if (written)
                {
                    throw;
                }
            }
        }
    }
}
