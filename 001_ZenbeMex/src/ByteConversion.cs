/*
 * Converts between byte, sbyte, object and char arrays, gives a zero-filling right shift for int
 * and long, and reads streams in a way that reports end of input as -1. Three reader wrappers
 * serve Read from a small internal buffer while position lies inside it, then fall back to the
 * base reader. Each Tokenizer constructor wraps its input in one of these wrappers.
 * CharacterEnumerator holds a string's characters and a delimiter set.
 */
using System;
using System.IO;
using System.Text;

internal sealed partial class ByteConversion
{
    public ByteConversion()
    {
    }

    
    /// <summary>
    /// Null gives null. Each sbyte is reinterpreted bit for bit, so -1 becomes 255 and -128 becomes
    /// 128.
    /// </summary>
    public static byte[] ToBytes(sbyte[] values)
    {
        byte[] result;
        result = null;
        if (values != null)
        {
            result = new byte[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (byte)values[i];
            }
        }
        return result;
    }

    
    /// <summary>
    /// Unlike the array helpers, a null string is not mapped to null, because
    /// Encoding.UTF8.GetBytes throws ArgumentNullException.
    /// </summary>
    public static byte[] StringToBytes(string text)
    {
        return Encoding.UTF8.GetBytes(text);
    }

    
    public static byte[] ObjectsToBytes(object[] values)
    {
        byte[] result;
        result = null;
        if (values != null)
        {
            result = new byte[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // Each element is unboxed, so it must be a boxed byte. A boxed int throws
                // InvalidCastException, and a null element throws NullReferenceException.
                result[i] = (byte)values[i];
            }
        }
        return result;
    }

    public static void LogException(Exception exception)
    {
        // Only the stack trace is passed, at level 3. It is null for an exception that was never
        // thrown, and a null exception throws NullReferenceException here.
        Diagnostics2.ensa().boiw(3, exception.StackTrace);
    }

    public static sbyte[] ToSBytes(byte[] values)
    {
        sbyte[] result;
        result = null;
        if (values != null)
        {
            result = new sbyte[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // The bits are kept, so 200 becomes -56 and 255 becomes -1.
                result[i] = (sbyte)values[i];
            }
        }
        return result;
    }

    public static char[] SBytesToChars(sbyte[] values)
    {
        // A null array passes through ToBytes as null, and GetChars then throws
        // ArgumentNullException.
        return Encoding.UTF8.GetChars(ToBytes(values));
    }

    public static char[] BytesToChars(byte[] values)
    {
        return Encoding.UTF8.GetChars(values);
    }

    public static long Identity(long value)
    {
        return value;
    }

    public static ulong Identity(ulong value)
    {
        return value;
    }

    public static float Identity(float value)
    {
        return value;
    }

    public static double Identity(double value)
    {
        return value;
    }

    /// <summary>
    /// For a negative number the result is zero-filled, as with an unsigned shift. C# &gt;&gt; on
    /// int copies the sign bit, and ~bits masked to five bits is 31 - bits, so 2 &lt;&lt; ~bits is
    /// 2^(32-bits), which cancels the copied bits. Example: -8 &gt;&gt; 1 is 0xFFFFFFFC, and adding
    /// 2^31 wraps it to 0x7FFFFFFC, which is 2147483644. With bits 0 the term shifts out to 0.
    /// </summary>
    public static int ArithmeticShiftRight(int number, int bits)
    {
        if (number >= 0)
        {
            return number >> bits;
        }
        return (number >> bits) + (2 << ~bits);
    }

    public static int ArithmeticShiftRight(int number, long bits)
    {
        return ArithmeticShiftRight(number, (int)bits);
    }

    public static long ArithmeticShiftRight(long number, int bits)
    {
        if (number >= 0L)
        {
            return number >> bits;
        }
        // The same correction applies for long: the count is masked to six bits, so 2L << ~bits is
        // 2^(64-bits).
        return (number >> bits) + (2L << ~bits);
    }

    public static long ArithmeticShiftRight(long number, long bits)
    {
        return ArithmeticShiftRight(number, (int)bits);
    }

    /// <summary>
    /// The temporary buffer has target's full length, so offset points to the same places in both,
    /// and offset plus count must fit in target. An empty target returns 0 without reading, and a
    /// read of 0 bytes is reported as -1.
    /// </summary>
    public static int ReadSBytes(Stream source, sbyte[] target, int offset, int count)
    {
        if (target.Length == 0)
        {
            return 0;
        }
        byte[] buffer;
        buffer = new byte[target.Length];
        int read;
        read = source.Read(buffer, offset, count);
        if (read == 0)
        {
            return -1;
        }
        for (int i = offset; i < offset + read; i++)
        {
            target[i] = (sbyte)buffer[i];
        }
        return read;
    }

    /// <summary>
    /// Characters are cast to sbyte, keeping only their low 8 bits. For example, 0xE9 becomes -23,
    /// and values above 0xFF lose their high bits.
    /// </summary>
    public static int ReadSBytes(TextReader source, sbyte[] target, int offset, int count)
    {
        if (target.Length == 0)
        {
            return 0;
        }
        char[] buffer;
        buffer = new char[target.Length];
        int read;
        read = source.Read(buffer, offset, count);
        if (read == 0)
        {
            return -1;
        }
        for (int i = offset; i < offset + read; i++)
        {
            target[i] = (sbyte)buffer[i];
        }
        return read;
    }

    /// <summary>
    /// A BinaryReader whose single-byte Read returns buffered bytes while position is inside
    /// buffer, then defers to the base reader. Both constructors set position equal to the buffer
    /// length, so the buffer starts out empty.
    /// </summary>
    public sealed class PeekableBinaryReader : BinaryReader
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private byte[] buffer;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private int position = 1;

        public PeekableBinaryReader(Stream stream, int size) : base(stream)
        {
            buffer = new byte[size];
            this.position = size;
        }

        public PeekableBinaryReader(Stream stream) : base(stream)
        {
            buffer = new byte[this.position];
        }

        public override int Read()
        {
            if (this.position >= 0 && this.position < this.buffer.Length)
            {
                return this.buffer[this.position++];
            }
            return base.Read();
        }
    }

    public sealed class EmptyHelper
    {
        public EmptyHelper()
        {
        }
    }

    
    /// <summary>
    /// A StringReader with the same buffered Read. Its buffer has one element and starts empty
    /// because position begins at 1.
    /// </summary>
    private sealed class PeekableStringReader : StringReader
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private char[] buffer;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private int position = 1;

        public PeekableStringReader(string text) : base(text)
        {
            buffer = new char[this.position];
        }

        public override int Read()
        {
            if (this.position >= 0 && this.position < this.buffer.Length)
            {
                return this.buffer[this.position++];
            }
            return base.Read();
        }

        /// <summary>
        /// Copies from the buffer first, then reads the rest from the base reader. Example: with 1
        /// buffered character and count 5, one character is copied, offset moves on by 1, the base
        /// call asks for 4, and the sum of both counts is returned.
        /// </summary>
        public override int Read(char[] target, int offset, int count)
        {
            int available = this.buffer.Length - this.position;
            if (count <= 0)
            {
                return 0;
            }
            if (available > 0)
            {
                if (count < available)
                {
                    available = count;
                }
                Array.Copy(this.buffer, this.position, target, offset, available);
                count -= available;
                offset += available;
                this.position += available;
            }
            if (count > 0)
            {
                count = base.Read(target, offset, count);
                if (count == -1)
                {
                    if (available == 0)
                    {
                        return -1;
                    }
                    return available;
                }
                return available + count;
            }
            return available;
        }
    }

    public sealed class UnusedHelper
    {
        public UnusedHelper()
        {
        }
    }

    /// <summary>
    /// A StreamReader with the same buffered Read logic as PeekableStringReader. The sized
    /// constructor gives it a buffer of size elements that starts empty.
    /// </summary>
    public sealed class PeekableStreamReader : StreamReader
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private char[] buffer;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private int position = 1;

        public PeekableStreamReader(Stream stream, int size, Encoding encoding) : base(stream, encoding)
        {
            buffer = new char[size];
            this.position = size;
        }

        
        public PeekableStreamReader(Stream stream, Encoding encoding) : base(stream, encoding)
        {
            buffer = new char[this.position];
        }

        public override int Read()
        {
            if (this.position >= 0 && this.position < this.buffer.Length)
            {
                return this.buffer[this.position++];
            }
            return base.Read();
        }

        public override int Read(char[] target, int offset, int count)
        {
            int available = this.buffer.Length - this.position;
            if (count <= 0)
            {
                return 0;
            }
            if (available > 0)
            {
                if (count < available)
                {
                    available = count;
                }
                Array.Copy(this.buffer, this.position, target, offset, available);
                count -= available;
                offset += available;
                this.position += available;
            }
            if (count > 0)
            {
                count = base.Read(target, offset, count);
                if (count == -1)
                {
                    if (available == 0)
                    {
                        return -1;
                    }
                    return available;
                }
                return available + count;
            }
            return available;
        }
    }

    public sealed partial class Tokenizer
    {
        /// <summary>
        /// Reads the StringReader to its end one character at a time and disposes it, so the
        /// caller's reader is used up and closed. The tokenizer then holds its own reader over the
        /// copied text.
        /// </summary>
        public Tokenizer(StringReader reader)
        {
            string text = string.Empty;
            for (int c = reader.Read(); c != -1; c = reader.Read())
            {
                text += ((char)c).ToString();
            }
            reader.Dispose();
            stringReader = new PeekableStringReader(text);
            this.adcz();
        }

        public Tokenizer(StreamReader reader)
        {
            // Reads the reader's remaining text, buffered characters included, with its current
            // encoding and a push-back capacity of two characters.
            string text = reader.ReadToEnd();
            streamReader = new PeekableStreamReader(new MemoryStream(reader.CurrentEncoding.GetBytes(text)), 2, reader.CurrentEncoding);
            this.adcz();
        }

        public Tokenizer(Stream stream)
        {
            // The stream is wrapped directly, not copied, with a two-byte buffer.
            binaryReader = new PeekableBinaryReader(stream, 2);
            this.adcz();
        }

        /// <summary>
        /// Builds a description from a fixed prefix, a part chosen by CurrentCode, and then the
        /// line number.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder;
            builder = new StringBuilder(StringTable.cgza(1246195459));
            switch (CurrentCode)
            {
                case -4:
                    builder.Append(StringTable.cgza(1246195454));
                    break;
                case -3:
                    builder.Append(Text);
                    break;
                case -2:
                    builder.Append(StringTable.cgza(1246195432));
                    builder.Append(NumberValue);
                    break;
                case -1:
                    builder.Append(StringTable.cgza(1246195418));
                    break;
                case 10:
                    builder.Append(StringTable.cgza(1246195408));
                    break;
            }
            // Every positive code reaches this branch, including 10, so code 10 gets both parts.
            // The code indexes charTypes, which has 256 entries, so a code of 256 or more throws
            // IndexOutOfRangeException. Type 8 prints Text, and any other type prints the
            // character in quotes.
            if (CurrentCode > 0)
            {
                if (this.charTypes[CurrentCode] == 8)
                {
                    builder.Append(StringTable.cgza(1246195406));
                    builder.Append(Text);
                }
                else
                {
                    builder.Append('\'');
                    builder.Append((char)CurrentCode);
                    builder.Append('\'');
                }
            }
            builder.Append(StringTable.cgza(1246195377));
            builder.Append(lineNumber);
            return builder.ToString();
        }

        private sbyte[] charTypes = new sbyte[256];
        private bool firstFlag = false, secondFlag = false, thirdFlag = false, fourthFlag = false, fifthFlag = false;
        private int lineNumber = 1;
        /// <summary>
        /// Each of these constructors sets one of the three readers and leaves the other two null.
        /// </summary>
        private PeekableStreamReader streamReader;

        private PeekableStringReader stringReader;
        private PeekableBinaryReader binaryReader;
        private StringBuilder buffer;
        public double NumberValue;
        public string Text;
        public int CurrentCode;
    }

    public sealed partial class CharacterEnumerator : System.Collections.IEnumerator
    {
        public CharacterEnumerator(string text)
        {
            characters = text.ToCharArray();
        }

        public CharacterEnumerator(string text, string delimiters) : this(text)
        {
            this.delimiters = delimiters;
        }

        public CharacterEnumerator(string text, string delimiters, bool returnDelimiters) : this(text, delimiters)
        {
            this.returnDelimiters = returnDelimiters;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private long currentPosition;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private bool returnDelimiters;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private char[] characters;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private string delimiters = StringTable.cgza(1246195362);

        public object Current
        {
            get
            {
                return this.addk();
            }
        }

        public bool MoveNext()
        {
            return this.addl();
        }

        public void Reset()
        {
        }
    }
}
