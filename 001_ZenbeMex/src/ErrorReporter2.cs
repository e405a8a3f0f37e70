/*
 * Static helpers convert between sbyte, byte, object and char arrays, perform zero-filling right
 * shifts on int and long, and read streams and text readers into sbyte arrays, returning -1 at end
 * of input. The nested reader subclasses keep a small pushback buffer whose unread part runs from
 * position to the end of the buffer. That part is drained before the wrapped reader is used.
 * ValueParser keeps tokenizer state over one of three such readers, and its constructor picks
 * which one. TextTokenizer holds text, a delimiter set and a flag for returning delimiters, and
 * forwards the IEnumerator calls to its own methods.
 */
#pragma warning disable SA1121
#pragma warning disable SA1131
#pragma warning disable SA1539
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text;

#nullable disable
internal sealed partial class ErrorReporter2
{
    public ErrorReporter2()
    {
    }

    /// <summary>
    /// A null array yields null; each value is cast bit for bit, so -1 becomes 255 and 127 stays
    /// 127.
    /// </summary>
    public static byte[] SBytesToBytes(sbyte[] values)
    {
        byte[] numArray = (byte[]) null;
        if (values != null)
        {
            numArray = new byte[values.Length];
            for (int index = 0; index < values.Length; ++index)
                numArray[index] = (byte) values[index];
        }

        return numArray;
    }

    public static byte[] StringToUtf8Bytes(string text)
    {
        return Encoding.UTF8.GetBytes(text);
    }

    /// <summary>
    /// A null array yields null; otherwise each element must be a boxed byte, because unboxing an
    /// int or any other type throws InvalidCastException and a null element throws
    /// NullReferenceException.
    /// </summary>
    public static byte[] ObjectsToBytes(object[] values)
    {
        byte[] numArray = (byte[]) null;
        if (values != null)
        {
            numArray = new byte[values.Length];
            for (int index = 0; index < values.Length; ++index)
                numArray[index] = (byte) values[index];
        }

        return numArray;
    }

    public static void LogException(Exception exception)
    {
        // Only the stack trace is logged, not the message, with 3 passed as the first argument.
        Logger2.bkad().aogh(3, exception.StackTrace);
    }

    public static sbyte[] BytesToSBytes(byte[] values)
    {
        sbyte[] numArray = (sbyte[]) null;
        if (values != null)
        {
            numArray = new sbyte[values.Length];
            for (int index = 0; index < values.Length; ++index)
                numArray[index] = (sbyte) values[index];
        }

        return numArray;
    }

    public static char[] SBytesToChars(sbyte[] values)
    {
        // Goes through SBytesToBytes, so a null array reaches Encoding.GetChars as null and throws
        // ArgumentNullException.
        return Encoding.UTF8.GetChars(ErrorReporter2.SBytesToBytes(values));
    }

    public static char[] BytesToChars(byte[] values)
    {
        return Encoding.UTF8.GetChars(values);
    }

    public static long WidenLong(long value)
    {
        return value;
    }

    public static ulong WidenULong(ulong value)
    {
        return value;
    }

    public static float WidenFloat(float value)
    {
        return value;
    }

    public static double WidenDouble(double value)
    {
        return value;
    }

    public static int ArithmeticShiftInt(int value, int shift)
    {
        // Produces a zero-filling right shift. For a negative value, ~shift masked to five bits is
        // 31 - shift, so the added term is 2^(32 - shift), which cancels the sign bits that >>
        // copies in. Example: -8 shifted by 1 gives -4 + 2^31, which wraps to 2147483644
        // (0x7FFFFFFC). A shift of 0 adds 2 << 31, which is 0.
        return value >= 0 ? value >> shift : (value >> shift) + (2 << ~shift);
    }

    public static int ArithmeticShiftIntByLong(int value, long shift)
    {
        // The long shift is truncated to int, and the int shift then uses only its low five bits.
        return ErrorReporter2.ArithmeticShiftInt(value, (int) shift);
    }

    public static long ArithmeticShiftLong(long value, int shift)
    {
        // The same method on 64 bits: the count is masked to six bits, so the added term is 2^(64
        // - shift), and a shift of 0 adds nothing.
        return value >= 0L ? value >> shift : (value >> shift) + (2L << ~shift);
    }

    public static long ArithmeticShiftLongByLong(long value, long shift)
    {
        return ErrorReporter2.ArithmeticShiftLong(value, (int) shift);
    }

    public static int ReadStreamBytes(Stream stream, sbyte[] target, int offset, int count)
    {
        // An empty target returns 0 without reading anything, even when count is positive.
        if (target.Length == 0)
            return 0;
        // The scratch array matches the target's length, so offset and count address the same
        // slots in both arrays.
        byte[] numArray = new byte[target.Length];
        int num = stream.Read(numArray, offset, count);
        // A read of zero bytes is turned into -1 to mark end of input.
        if (num == 0)
            return -1;
        for (int index = offset; index < offset + num; ++index)
            target[index] = (sbyte) numArray[index];
        return num;
    }

    public static int ReadTextChars(TextReader reader, sbyte[] target, int offset, int count)
    {
        if (target.Length == 0)
            return 0;
        char[] chArray = new char[target.Length];
        int num = reader.Read(chArray, offset, count);
        if (num == 0)
            return -1;
        // Each char keeps only its low eight bits, so 'é' (233) is stored as -23 and characters
        // above 255 lose their upper bits.
        for (int index = offset; index < offset + num; ++index)
            target[index] = (sbyte) chArray[index];
        return num;
    }

    public sealed class BufferedBinaryReader : BinaryReader
    {
        /// <summary>
        /// Index of the next buffered byte; when it equals buffer.Length nothing is buffered and
        /// Read falls through to the base reader.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int position = 1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] buffer;

        public BufferedBinaryReader(Stream stream, int size) : base(stream)
        {
            this.buffer = new byte[size];
            // Setting position to the end leaves the buffer empty until bytes are placed before
            // position.
            this.position = size;
        }

        public BufferedBinaryReader(Stream stream) : base(stream)
        {
            // Uses the field's initial value of 1, which gives a one-byte buffer that starts
            // empty.
            this.buffer = new byte[this.position];
        }

        public override int Read()
        {
            return this.position >= 0 && this.position < this.buffer.Length
                       ? (int) this.buffer[this.position++]
                       : base.Read();
        }
    }


    public sealed class NullMarker
    {
        public NullMarker()
        {
        }
    }

    private sealed class BufferedStringReader : StringReader
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int position = 1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private char[] buffer;

        public BufferedStringReader(string text) : base(text)
        {
            this.buffer = new char[this.position];
        }

        public override int Read()
        {
            return this.position >= 0 && this.position < this.buffer.Length
                       ? (int) this.buffer[this.position++]
                       : base.Read();
        }

        public override int Read(char[] target, int offset, int count)
        {
            // Buffered chars are served first. Example: with two chars buffered and count 5, two
            // are copied from the buffer and the base reader is asked for three at offset + 2.
            int length = this.buffer.Length - this.position;
            if (count <= 0)
                return 0;
            if (length > 0)
            {
                if (count < length)
                    length = count;
                Array.Copy((Array) this.buffer, this.position, (Array) target, offset, length);
                count -= length;
                offset += length;
                this.position += length;
            }

            if (count <= 0)
                return length;
            int num = base.Read(target, offset, count);
            if (num != -1)
                return length + num;
            // -1 is returned only when no buffered chars were copied and the base read reported
            // -1; otherwise the count of copied chars is returned.
            return length != 0 ? length : -1;
        }
    }

    public sealed class StreamFactory
    {
        public StreamFactory()
        {
        }
    }

    /// <summary>
    /// Uses the same pushback scheme as BufferedStringReader, over a StreamReader with an explicit
    /// encoding.
    /// </summary>
    public sealed class BufferedStreamReader : StreamReader
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int position = 1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private char[] buffer;

        public BufferedStreamReader(Stream stream, int size, Encoding encoding) : base(stream, encoding)
        {
            this.buffer = new char[size];
            this.position = size;
        }

        public BufferedStreamReader(Stream stream, Encoding encoding) : base(stream, encoding)
        {
            this.buffer = new char[this.position];
        }

        public override int Read()
        {
            return this.position >= 0 && this.position < this.buffer.Length
                       ? (int) this.buffer[this.position++]
                       : base.Read();
        }

        public override int Read(char[] target, int offset, int count)
        {
            int length = this.buffer.Length - this.position;
            if (count <= 0)
                return 0;
            if (length > 0)
            {
                if (count < length)
                    length = count;
                Array.Copy((Array) this.buffer, this.position, (Array) target, offset, length);
                count -= length;
                offset += length;
                this.position += length;
            }

            if (count <= 0)
                return length;
            int num = base.Read(target, offset, count);
            if (num != -1)
                return length + num;
            return length != 0 ? length : -1;
        }
    }

    public sealed partial class ValueParser
    {
        private bool pushedBack;
        private bool lowerCaseMode;
        private bool eolSignificant;
        private bool slashStarComments;
        private bool slashSlashComments;
        /// <summary>
        /// Starts at 1 and is the number that ToString appends at the end.
        /// </summary>
        private int lineNumber = 1;
        private ErrorReporter2.BufferedStreamReader streamReader;
        private ErrorReporter2.BufferedStringReader stringReader;
        private ErrorReporter2.BufferedBinaryReader binaryReader;
        /// <summary>
        /// Per-character class table indexed by char code; an entry of 8 makes ToString show
        /// tokenText instead of the character itself.
        /// </summary>
        private sbyte[] characterTypes = new sbyte[256];
        public double numberValue;
        public string tokenText;
        /// <summary>
        /// Current token kind: -4 to -1 and 10 get fixed descriptions in ToString, and any other
        /// positive value is the character itself.
        /// </summary>
        public int currentChar;
        private StringBuilder buffer;

        public ValueParser(StringReader reader)
        {
            string text = string.Empty;
            int ch;
            // Drains the caller's reader one char at a time into a string and then disposes it, so
            // the caller must not use that reader afterwards.
            while ((ch = reader.Read()) != -1)
                text += ((char) ch).ToString();
            reader.Dispose();
            this.stringReader = new ErrorReporter2.BufferedStringReader(text);
            // Each constructor sets exactly one of the three readers before edqh runs.
            this.edqh();
        }

        public ValueParser(StreamReader reader)
        {
            // The reader's remaining text, buffered characters included, is read with its
            // encoding, with a two-char pushback buffer.
            string text = reader.ReadToEnd();
            // Unlike the StringReader constructor, this one leaves the caller's reader undisposed
            // and reads from its own MemoryStream built from the text.
            this.streamReader = new ErrorReporter2.BufferedStreamReader(new MemoryStream(reader.CurrentEncoding.GetBytes(text)), 2,
                                                                         reader.CurrentEncoding);
            this.edqh();
        }

        public ValueParser(Stream stream)
        {
            // Wraps the caller's stream directly, with a two-byte pushback buffer.
            this.binaryReader = new ErrorReporter2.BufferedBinaryReader(stream, 2);
            this.edqh();
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder(StringTable2.Lookup(-2077862506));
            switch (this.currentChar)
            {
                case -4:
                    stringBuilder.Append(StringTable2.Lookup(-2077862527));
                    break;
                case -3:
                    stringBuilder.Append(this.tokenText);
                    break;
                case -2:
                    stringBuilder.Append(StringTable2.Lookup(-2077862477));
                    stringBuilder.Append(this.numberValue);
                    break;
                case -1:
                    stringBuilder.Append(StringTable2.Lookup(-2077862483));
                    break;
                case 10:
                    stringBuilder.Append(StringTable2.Lookup(-2077862437));
                    break;
            }

            // Positive codes index the 256-entry table, so a currentChar above 255 throws
            // IndexOutOfRangeException; 10 is skipped because the switch has already described it.
            if (this.currentChar > 0 && this.currentChar != 10)
            {
                if (this.characterTypes[this.currentChar] == (sbyte) 8)
                {
                    stringBuilder.Append(StringTable2.Lookup(-2077862447));
                    stringBuilder.Append(this.tokenText);
                }
                else
                {
                    stringBuilder.Append('\'');
                    stringBuilder.Append((char) this.currentChar);
                    stringBuilder.Append('\'');
                }
            }

            stringBuilder.Append(StringTable2.Lookup(-2077862460));
            stringBuilder.Append(this.lineNumber);
            return stringBuilder.ToString();
        }
    }

    public sealed partial class TextTokenizer : IEnumerator
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private char[] characters;
        /// <summary>
        /// Delimiter set used when the constructor receives no delimiters argument.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string delimiters = StringTable2.Lookup(-2077862411);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool returnDelimiters;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long position;

        public TextTokenizer(string text)
        {
            this.characters = text.ToCharArray();
        }

        public TextTokenizer(string text, string delimiters) : this(text)
        {
            this.delimiters = delimiters;
        }

        public TextTokenizer(string text, string delimiters, bool returnDelimiters) : this(text, delimiters)
        {
            this.returnDelimiters = returnDelimiters;
        }

        public object Current
        {
            get { return this.edqn(); }
        }

        public bool MoveNext()
        {
            return this.edqo();
        }

        /// <summary>
        /// Does nothing, so position is not rewound and the enumerator cannot be restarted through
        /// Reset.
        /// </summary>
        public void Reset()
        {
        }
    }
}
