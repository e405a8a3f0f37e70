/*
 * Reads bytes and line-terminated ASCII text from a StreamContainer's stream while keeping its own
 * read position apart from the stream's. SetPosition only changes that field. ReadBytes moves the
 * stream to it before reading and copies the stream's position back after each seek or read, so
 * callers can rewind by adjusting the field. GetChecksum reads through ReadBytes one byte at a
 * time and wraps any failure with the position where it started.
 */
using ZenviNor;
using System;
using System.Collections.Generic;
class AsciiStreamReader : IBinaryBlock {
    private System.IO.Stream stream;
    private long position;
    /// <summary>
    /// A null container is rejected at once; if reading its Stream throws, the failure is rethrown
    /// wrapped and the reader is left with no stream.
    /// </summary>
    public AsciiStreamReader(StreamContainer container) {
        if (container == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923461631), ResourceStrings2.GetString(-923461610));
        }
        try
        {
            this.stream = container.Stream;
        }
        catch (Exception innerException)
        {
            this.stream = null;
            throw new Exception(ResourceStrings2.GetString(-923461206), innerException);
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    public long GetPosition() {
        return this.position;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetPosition(long value) {
        this.position = value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public long GetCapacity() {
        return this.stream.Length;
    }
    public byte[] ReadBytes(int count) {
        // A negative count is rejected before allocation; a count of zero still seeks but returns
        // an empty array without reading.
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923461292), ResourceStrings2.GetString(-923461287));
        }
        int num;
        byte[] array = new byte[count];
        num = 0;
        if (this.stream.Position != this.position)
        {
            try
            {
                this.stream.Position = this.position;
            }
            catch (Exception innerException)
            {
                this.stream = null;
                throw new Exception(ResourceStrings2.GetString(-923460885) + this.position.ToString(), innerException);
            }
            finally
            {
                if (this.stream != null)
                {
                    this.position = this.stream.Position;
                }
            }
        }
        long start = this.position;
        // Stream.Read may return fewer bytes than asked, so the loop keeps requesting the
        // remainder at offset num until count is reached.
        while (num < count)
        {
            try
            {
                int read = this.stream.Read(array, num, count - num);
                // At end of stream any partial data is dropped and an empty array is returned, so
                // a caller that indexes [0] gets an exception, which GetChecksum wraps.
                if (read == 0)
                {
                    return new byte[0];
                }
                num += read;
                continue;
            }
            catch (Exception innerException2)
            {
                this.stream = null;
                throw new Exception(ResourceStrings2.GetString(-923460934) + start.ToString() + ResourceStrings2.GetString(-923461053) + count.ToString(), innerException2);
            }
            finally
            {
                if (this.stream != null)
                {
                    this.position = this.stream.Position;
                }
            }
        }
        return array;
    }
    /// <summary>
    /// Reads one line byte by byte. CR (13) or LF (10) ends it, and then one partner byte of a CRLF
    /// or LFCR pair is consumed. Byte 30 ends it without that check, and so does reaching the
    /// stream's end. Terminators are never added to the result.
    /// </summary>
    public string GetChecksum() {
        byte current;
        bool done = false;
        bool checkLineEnd = true;
        List<byte> bytes = new List<byte>();
        long start = this.position;
        long length = this.stream.Length;
        try
        {
            do
            {
                current = this.ReadBytes(1)[0];
                switch (current)
                {
                    case 10:
                    case 13:
                        done = true;
                        break;
                    default:
                        if (current == 30)
                        {
                            checkLineEnd = false;
                            done = true;
                        }
                        else
                        {
                            bytes.Add(current);
                        }
                        break;
                }
                if (this.stream.Position == length)
                {
                    done = true;
                    checkLineEnd = false;
                }
            }
            while (!done);
            if (checkLineEnd && done)
            {
                // Example: for A B CR LF C the LF is consumed and the next call starts at C; for A
                // B CR C the position steps back one, so C is read again.
                byte next = this.ReadBytes(1)[0];
                if (current != 10 || next != 13)
                {
                    if (current != 13 || next != 10)
                    {
                        this.SetPosition(this.GetPosition() - 1L);
                    }
                }
            }
        }
        catch (Exception innerException)
        {
            throw new Exception(ResourceStrings2.GetString(-923461084) + start.ToString(), innerException);
        }
        string result = null;
        try
        {
            // Encoding.ASCII turns bytes above 127 into '?', so the string has one character per
            // collected byte.
            result = new string(System.Text.Encoding.ASCII.GetChars(bytes.ToArray()));
        }
        catch (Exception innerException2)
        {
            throw new Exception(ResourceStrings2.GetString(-923460632) + start.ToString() + ResourceStrings2.GetString(-923460681), innerException2);
        }
        return result;
    }
}
