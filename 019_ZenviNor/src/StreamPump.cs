/*
 * Reads the data stream byte by byte and sends each byte to a section writer chosen by its value.
 * Bytes 8 to 15 go to the geometry writer. Byte 27, or a 3 read as the first byte, goes to the
 * style writer. Byte 64 goes to the text writer and, if that declines, to the image writer. A
 * letter pushes a tag and a counter record and asks ResourceResolver to read the section. After
 * the loop ends, including when reading throws, a finally block pushes a NullTerminator onto the
 * host's record stack.
 */
using System;
using System.IO;
using System.Threading;

internal sealed class StreamPump : ResourceHostBase
{
    public override void Reset2()
    {
        BufferedStream stream = null;
        int code = 0;
        try
        {
            stream = new BufferedStream(dataStream);
            // Thread.Sleep(0) gives up the time slice between bytes. Any exception in the loop is
            // caught below and ends reading.
            while (stream.Position <= stream.Length && (code = stream.ReadByte()) != -1)
            {
                DispatchCode(code, stream);
                Thread.Sleep(0);
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            IBinaryRecord terminator = new NullTerminator();
            try
            {
                host.GetRecords().Push(terminator);
            }
            catch (ThreadInterruptedException)
            {
            }
        }
    }

    internal void DispatchCode(int code, Stream stream)
    {
        if (code > 7 && code < 16)
        {
            FlushPendingImage(stream);
            geometryWriter.TryWriteSection(code, stream);
            return;
        }

        // Position is checked after the read, so a position of 1 means this 3 was the very first
        // byte of the stream.
        if (code == 27 || code == 3 && stream.Position == 1L)
        {
            textWriter.SetPendingText(string.Empty);
            FlushPendingImage(stream);
            styleWriter.TryWriteSection(code, stream);
            return;
        }

        if (code == 64)
        {
            FlushPendingImage(stream);
            // When the text writer accepts the byte, control falls out of this branch and the
            // method returns without throwing.
            if (!textWriter.TryWriteSection(code, stream))
            {
                imageWriter.TryWriteSection(code, stream);
                return;
            }
        }
        else
        {
            // A pending text equal to this resource string sends the byte to ResourceResolver
            // under a new tag and clears the pending text.
            if (!string.IsNullOrEmpty(textWriter.GetPendingText()) && textWriter.GetPendingText().Equals(ResourceStrings2.GetString(-923455998)))
            {
                textWriter.SetPendingText(string.Empty);
                BandTag tag = new BandTag();
                tag.IndexOf(ResourceStrings2.GetString(-922792735));
                host.GetRecords().Push(tag);
                new ResourceResolver(host).TryWriteSection(code, stream);
                return;
            }

            // A zero byte is ignored only while the record stack is empty. Otherwise it is not a
            // letter and reaches the throw.
            if (code == 0 && host.GetRecords().Count == 0)
            {
                return;
            }

            if (char.IsLetter((char)code))
            {
                BandTag tag = new BandTag();
                tag.IndexOf(ResourceStrings2.GetString(-922793006));
                host.GetRecords().Push(tag);
                CounterValue counter = new CounterValue();
                counter.IndexOf(ResourceStrings2.GetString(-922789600));
                host.GetRecords().Push(counter);
                int count = host.GetRecords().Count;
                new ResourceResolver(host).TryWriteSection(code, stream);
                // The records are kept only if the resolver added more. A count of 2 means the two
                // records just pushed were the only ones, and in that case marker (2, 1) is set as
                // the context adjustment. Otherwise both records are popped and the method throws,
                // which ends the loop in Reset2.
                if (host.GetRecords().Count > count)
                {
                    if (count == 2)
                    {
                        IColorAdjustment adjustment = MarkerCatalog.GetMarker(2, 1);
                        host.GetContext().GetState().SetAdjustment(adjustment);
                    }
                    return;
                }

                host.GetRecords().Pop();
                host.GetRecords().Pop();
            }

            throw new SystemException(ResourceStrings2.GetString(-922788897));
        }
    }

    /// <summary>
    /// Passing -1 makes the image writer finish its buffered image before a different section
    /// starts.
    /// </summary>
    private void FlushPendingImage(Stream stream)
    {
        if (!imageWriter.IsEmpty())
        {
            imageWriter.TryWriteSection(-1, stream);
        }
    }
}
