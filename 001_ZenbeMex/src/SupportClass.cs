/*
 * Turns text or bytes into tokens and converts between signed and unsigned byte arrays, UTF-8
 * characters and shifted integers, with nested pushback readers over strings, binary streams and
 * stream readers. StreamTokenizer copies its input into one of these readers with a two-slot
 * pushback buffer. Init sets a default table of character types, and callers may change that table
 * and the option flags before calling NextToken. NextToken then runs a state machine that calls
 * Read for each character and Unread for any character it looked at but did not use, leaving its
 * result in TokenType, StringValue and NumberValue. Tokenizer splits a string on delimiter
 * characters and uses ArgumentOutOfRangeException to signal that no tokens are left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

internal sealed class SupportClass {
    public SupportClass() {}

    /// <summary>
    /// A null array gives null. Each element keeps its two's-complement bits under the default
    /// unchecked cast, so -1 becomes 255 and -128 becomes 128.
    /// </summary>
    public static byte[] ToByteArray(sbyte[] data) {
        byte[] bytes = null;
        if (data != null) {
            bytes = new byte[data.Length];
            for (int i = 0; i < data.Length; i++) {
                bytes[i] = (byte)data[i];
            }
        }
        return bytes;
    }

    /// <summary>
    /// The text is encoded as UTF-8, so a character outside ASCII such as 'é' takes two bytes and
    /// the result can be longer than the text.
    /// </summary>
    public static byte[] ToByteArray(string text) {
        return Encoding.UTF8.GetBytes(text);
    }

    /// <summary>
    /// Each element is unboxed, which succeeds only when the boxed value is exactly a byte. A boxed
    /// int such as 5 throws InvalidCastException.
    /// </summary>
    public static byte[] ToByteArray(object[] data) {
        byte[] bytes = null;
        if (data != null) {
            bytes = new byte[data.Length];
            for (int i = 0; i < data.Length; i++) {
                bytes[i] = (byte)data[i];
            }
        }
        return bytes;
    }

    public static void WriteStackTrace(Exception exception) {
        // Exception.StackTrace is null for an exception that was never thrown, and a null
        // exception fails here with NullReferenceException.
        hCp.c().ACDiFd(3, exception.StackTrace);
    }

    /// <summary>
    /// This reverses ToByteArray(sbyte[]): 200 becomes -56, 255 becomes -1, and a null array gives
    /// null.
    /// </summary>
    public static sbyte[] ToSByteArray(byte[] data) {
        sbyte[] sbytes = null;
        if (data != null) {
            sbytes = new sbyte[data.Length];
            for (int i = 0; i < data.Length; i++) {
                sbytes[i] = (sbyte)data[i];
            }
        }
        return sbytes;
    }

    public static char[] ToCharArray(sbyte[] data) {
        // The bytes are decoded as UTF-8 after the bit-preserving conversion. A null array reaches
        // GetChars as null, which throws.
        return Encoding.UTF8.GetChars(ToByteArray(data));
    }

    public static char[] ToCharArray(byte[] data) {
        return Encoding.UTF8.GetChars(data);
    }

    /// <summary>
    /// Each Identity overload returns its argument unchanged, one overload for each numeric type.
    /// </summary>
    public static long Identity(long value) {
        return value;
    }

    public static ulong Identity(ulong value) {
        return value;
    }

    public static float Identity(float value) {
        return value;
    }

    public static double Identity(double value) {
        return value;
    }

    /// <summary>
    /// This is a logical right shift. For a non-negative number the arithmetic shift already fills
    /// with zeros. For a negative number, int shift counts are masked to 5 bits, so 2 &lt;&lt;
    /// ~bits is 2 &lt;&lt; (31 - bits), which is 2^(32 - bits); adding it cancels the copied sign
    /// bits. Trace for -8 and 1: -8 &gt;&gt; 1 is -4, 2 &lt;&lt; 30 wraps to int.MinValue, and the
    /// sum wraps to 2147483644, which is 0x7FFFFFFC. With bits 0, 2 &lt;&lt; 31 is 0 and the number
    /// is returned as is.
    /// </summary>
    public static int URShift(int number, int bits) {
        if (number >= 0) {
            return (number >> bits);
        }
        return (number >> bits) + (2 << ~bits);
    }

    /// <summary>
    /// The long count is truncated to int, and the shift masks it to its low 5 bits anyway.
    /// </summary>
    public static int URShift(int number, long bits) {
        return URShift(number, (int)bits);
    }

    /// <summary>
    /// Long shift counts are masked to 6 bits, so 2L &lt;&lt; ~bits is 2^(64 - bits). Trace for -1
    /// and 60: -1 &gt;&gt; 60 is -1, 2L &lt;&lt; 3 is 16, and the sum is 15, the low four bits set.
    /// </summary>
    public static long URShift(long number, int bits) {
        if (number >= 0) {
            return (number >> bits);
        }
        return (number >> bits) + (2L << ~bits);
    }

    public static long URShift(long number, long bits) {
        return URShift(number, (int)bits);
    }

    /// <summary>
    /// Bytes land at the same positions in the scratch array and in target, so start + count must
    /// fit inside target or Stream.Read throws. An empty target returns 0 without reading. A stream
    /// already at its end returns -1, and any other call returns the number of bytes copied.
    /// </summary>
    public static int ReadInput(Stream sourceStream, sbyte[] target, int start, int count) {
        if (target.Length == 0) {
            return 0;
        }
        var receiver = new byte[target.Length];
        var bytesRead = sourceStream.Read(receiver, start, count);
        if (bytesRead == 0) {
            return -1;
        }
        for (int i = start; i < (start + bytesRead); i++) {
            target[i] = (sbyte)receiver[i];
        }
        return bytesRead;
    }

    /// <summary>
    /// Only the low 8 bits of each character survive the cast, so 'é' (233) is stored as -23. The
    /// return value counts characters, with the same 0 and -1 cases as the Stream overload.
    /// </summary>
    public static int ReadInput(TextReader sourceTextReader, sbyte[] target, int start, int count) {
        if (target.Length == 0) {
            return 0;
        }
        var charArray = new char[target.Length];
        var bytesRead  = sourceTextReader.Read(charArray, start, count);
        if (bytesRead == 0) {
            return -1;
        }
        for (int i = start; i < (start + bytesRead); i++) {
            target[i] = (sbyte)charArray[i];
        }
        return bytesRead;
    }

    /// <summary>
    /// characterTypes gives each code 0 to 255 one class: 0 ordinary, 1 word, 2 whitespace, 4
    /// comment, 8 quote, 16 numeric. Codes above 255 always act as word characters. TokenType is -1
    /// at end of input, -2 for a number, -3 for a word, -4 before any token, 10 for a significant
    /// line end, and otherwise the code of an ordinary or quote character.
    /// </summary>
    public sealed class StreamTokenizer {
        private bool eolIsSignificant;
        private bool slashSlashComments;
        private bool slashStarComments;
        private bool lowerCaseMode;
        /// <summary>
        /// When set, the next NextToken call returns the previous token again without reading, and
        /// clears the flag.
        /// </summary>
        private bool pushedBack;
        /// <summary>
        /// Exactly one of the three reader fields is set, by the constructor. Read and Unread check
        /// them in the order stream, binary, string.
        /// </summary>
        private BackStreamReader backStreamReader;
        private BackStringReader backStringReader;
        private BackBinaryReader backBinaryReader;
        /// <summary>
        /// Collects the text of the token being scanned. NextToken empties it at the start of every
        /// call.
        /// </summary>
        private StringBuilder buffer;

        /// <summary>
        /// These hold the result of the last NextToken call. NumberValue is meaningful for -2, and
        /// StringValue for words and quoted strings.
        /// </summary>
        public double NumberValue;
        public string StringValue;
        public int TokenType;
        private sbyte[] characterTypes = new sbyte[256];
        /// <summary>
        /// Starts at 1. It increases on line breaks seen in state 0 and on '\n' inside a block
        /// comment.
        /// </summary>
        private int lineNumber = 1;

        /// <summary>
        /// All of the reader's text is copied into a string and the caller's reader is disposed, so
        /// it cannot be used after this.
        /// </summary>
        public StreamTokenizer(StringReader reader) {
            string text = string.Empty;
            for (int c = reader.Read(); c != -1; c = reader.Read()) {
                text += ((char)c).ToString();
            }
            reader.Dispose();
            backStringReader = new BackStringReader(text, 2);
            Init();
        }

        public StreamTokenizer(StreamReader reader) {
            // The pushback buffer holds two characters. NextToken needs at most two unread calls
            // in a row, when '.' and the character after it are both put back. The reader's
            // remaining text, buffered characters included, is read first.
            string text = reader.ReadToEnd();
            backStreamReader = new BackStreamReader(new MemoryStream(reader.CurrentEncoding.GetBytes(text)), 2, reader.CurrentEncoding);
            Init();
        }

        /// <summary>
        /// BinaryReader.Read decodes characters with its default UTF-8 encoding, so multi-byte
        /// sequences arrive as single characters.
        /// </summary>
        public StreamTokenizer(Stream stream) {
            backBinaryReader = new BackBinaryReader(stream, 2);
            Init();
        }

        private int Read() {
            if (backStreamReader != null) {
                return backStreamReader.Read();
            } else if (backBinaryReader != null) {
                return backBinaryReader.Read();
            } else {
                return backStringReader.Read();
            }
        }

        /// <summary>
        /// Only two characters can be pending at once, so NextToken never unreads more than twice
        /// between reads.
        /// </summary>
        private void Unread(int c) {
            if (backStreamReader != null) {
                backStreamReader.Unread(c);
            } else if (backBinaryReader != null) {
                backBinaryReader.Unread(c);
            } else {
                backStringReader.Unread(c);
            }
        }

        /// <summary>
        /// Defaults: A–Z, a–z and 160–255 are word characters, 0–32 is whitespace, '/' is a comment
        /// character, both quote marks are quote characters, and digits, '.' and '-' are numeric.
        /// Because '/' is a comment character, SlashStarComments and SlashSlashComments have no
        /// effect until OrdinaryChar('/') or a similar call reclassifies it. NextToken tests the
        /// comment type before the slash-comment branch.
        /// </summary>
        private void Init() {
            buffer = new StringBuilder();
            TokenType = -4;
            WordChars(65, 90);
            WordChars(97, 122);
            WordChars(160, 255);
            WhitespaceChars(0, 32);
            CommentChar(47);
            QuoteChar(39);
            QuoteChar(34);
            ParseNumbers();
        }

        /// <summary>
        /// The range is clamped to 0–255 and includes both ends, so (-5, 300) covers the whole
        /// table and low &gt; high changes nothing.
        /// </summary>
        private void SetCharacterType(int low, int high, sbyte type) {
            int start = Math.Max(0, low);
            int end = Math.Min(255, high);
            for (int i = start; i <= end; i++) {
                characterTypes[i] = type;
            }
        }

        /// <summary>
        /// The -1 test must come first, because (char)-1 is 0xFFFF, which would pass the &gt; 255
        /// test. Numeric characters also continue a word, so "abc1.5" is one word token.
        /// </summary>
        private bool IsWordChar(int data) {
            var ch = (char)data;
            return ((data != -1) && ((ch > 255) || (characterTypes[ch] == 1) || (characterTypes[ch] == 16)));
        }

        /// <summary>
        /// Out-of-range codes are ignored. A comment character makes NextToken skip everything up
        /// to the next line break.
        /// </summary>
        public void CommentChar(int ch) {
            if ((ch >= 0) && (ch <= 255)) {
                characterTypes[ch] = 4;
            }
        }

        /// <summary>
        /// When true, "\n", "\r" and "\r\n" each produce one token of type 10.
        /// </summary>
        public void EOLIsSignificant(bool flag) {
            eolIsSignificant = flag;
        }

        public int LineNumber() {
            return lineNumber;
        }

        /// <summary>
        /// Only word tokens are lowercased, after the whole word has been read.
        /// </summary>
        public void LowerCaseMode(bool flag) {
            lowerCaseMode = flag;
        }

        /// <summary>
        /// The state machine runs until state 100. States 1 to 5 read words and numbers, 6, 13 and
        /// 14 read quoted strings, 7 and 10 to 12 skip comments, and 8 and 9 join "\r\n".
        /// </summary>
        public int NextToken() {
            char ch, quoteChar;
            int state, data, octalValue;
            string text;
            char previousChar = '\0';
            ch = '\0';
            quoteChar = '\0';
            octalValue = 0;
            // The previous TokenType is returned as is, and StringValue and NumberValue still hold
            // the old token's values.
            if (pushedBack) {
                pushedBack = false;
                return TokenType;
            }
            TokenType = -4;
            state = 0;
            NumberValue = 0;
            StringValue = null;
            buffer.Length = 0;
            do {
                data = Read();
                // Records the character read in the previous pass. State 4 checks its type.
                previousChar = ch;
                ch = (char)data;
                switch (state) {
                    // Whitespace matches none of the branches, so it is skipped while staying in
                    // state 0. The > 255 test must come before any table lookup to keep the index
                    // in range.
                    case 0:
                        if (data == -1) {
                            TokenType = -1;
                            state = 100;
                        } else if (ch > 255) {
                            buffer.Append(ch);
                            TokenType = -3;
                            state = 1;
                        } else if (characterTypes[ch] == 4) {
                            state = 7;
                        } else if (characterTypes[ch] == 1) {
                            buffer.Append(ch);
                            TokenType = -3;
                            state = 1;
                        } else if (characterTypes[ch] == 16) {
                            TokenType = -2;
                            buffer.Append(ch);
                            if (ch == '-') {
                                state = 2;
                            } else if (ch == '.') {
                                state = 4;
                            } else {
                                state = 3;
                            }
                        } else if (characterTypes[ch] == 8) {
                            quoteChar = ch;
                            TokenType = ch;
                            state = 6;
                        } else if ((slashStarComments || slashSlashComments) && (ch == '/')) {
                            state = 10;
                        } else if (characterTypes[ch] == 0) {
                            TokenType = ch;
                            state = 100;
                        } else if ((ch == '\n') || (ch == '\r')) {
                            lineNumber++;
                            if (eolIsSignificant) {
                                TokenType = 10;
                                if (ch == '\n') {
                                    state = 100;
                                } else if (ch == '\r') {
                                    state = 8;
                                }
                            } else if (ch == '\r') {
                                state = 9;
                            }
                        }
                        break;
                    // The character that ends a word is pushed back so the next call sees it.
                    case 1:
                        if (IsWordChar(data)) {
                            buffer.Append(ch);
                        } else {
                            if (data != -1) {
                                Unread(ch);
                            }
                            StringValue = buffer.ToString();
                            state = 100;
                        }
                        break;
                    // A '-' that a numeric character (other than another '-') does not follow is
                    // returned alone as token 45, the code of '-'. The character after it is
                    // pushed back, so "-x" gives 45 and then the word x.
                    case 2:
                        if ((data == -1) || (characterTypes[ch] != 16) || (ch == '-')) {
                            if (characterTypes[ch] == 4 && Char.IsNumber(ch)) {
                                buffer.Append(ch);
                                state = 3;
                            } else {
                                if (data != -1) {
                                    Unread(ch);
                                }
                                TokenType = 45;
                                state = 100;
                            }
                        } else {
                            buffer.Append(ch);
                            if (ch == '.') {
                                state = 4;
                            } else {
                                state = 3;
                            }
                        }
                        break;
                    // The integer part continues while numeric characters other than '-' arrive,
                    // and '.' moves on to the fraction. Digits reclassified as word or comment
                    // characters, and a '.' reclassified as whitespace, are still kept.
                    case 3:
                        if ((data == -1) || (characterTypes[ch] != 16) || (ch == '-')) {
                            if (Char.IsNumber(ch) && characterTypes[ch] == 1) {
                                buffer.Append(ch);
                            } else if (ch == '.' && characterTypes[ch] == 2) {
                                buffer.Append(ch);
                            } else if ((data != -1) && (characterTypes[ch] == 4) && Char.IsNumber(ch)) {
                                buffer.Append(ch);
                            } else {
                                if (data != -1) {
                                    Unread(ch);
                                }
                                // Double.Parse uses the current culture. When parsing fails,
                                // NumberValue stays 0 while TokenType is still -2.
                                try {
                                    NumberValue = Double.Parse(buffer.ToString());
                                } catch (FormatException) {
                                }

                                state = 100;
                            }
                        } else {
                            buffer.Append(ch);
                            if (ch == '.') {
                                state = 4;
                            }
                        }
                        break;
                    // After a '.', a digit moves to state 5. Otherwise the token ends here, and
                    // '-' or a second '.' also ends it.
                    case 4:
                        if ((data == -1) || (characterTypes[ch] != 16) || (ch == '-') || (ch == '.')) {
                            if (characterTypes[ch] == 4 && Char.IsNumber(ch)) {
                                buffer.Append(ch);
                            } else {
                                if (data != -1) {
                                    Unread(ch);
                                }
                                text = buffer.ToString();
                                // Two characters are pushed back here, ch and then '.', so '.' is
                                // read first on the next call. This is why the pushback buffers
                                // hold two.
                                if (text.Equals(YFP.O(-744940709))) {
                                    Unread('.');
                                    TokenType = 45;
                                } else if (text.Equals(YFP.O(-745830588)) && (1 == characterTypes[previousChar])) {
                                    TokenType = 46;
                                } else {
                                    try {
                                        NumberValue = Double.Parse(text);
                                    } catch (FormatException) {
                                    }
                                }
                                state = 100;
                            }
                        } else {
                            buffer.Append(ch);
                            state = 5;
                        }
                        break;
                    // Fraction digits are collected until a non-numeric character, '-' or '.'. For
                    // "1.2.3" the result is 1.2, and the second '.' is pushed back.
                    case 5:
                        if ((data == -1) || (characterTypes[ch] != 16) || (ch == '-') || (ch == '.')) {
                            if (data != -1) {
                                Unread(ch);
                            }
                            try {
                                NumberValue = Double.Parse(buffer.ToString());
                            } catch (FormatException) {
                            }
                            state = 100;
                        } else {
                            buffer.Append(ch);
                        }
                        break;
                    // The line break that ends a line comment is pushed back so state 0 counts the
                    // line and can return an end-of-line token. End of input inside the comment
                    // gives -1.
                    case 7:
                        if (data == -1) {
                            TokenType = -1;
                            state = 100;
                        } else if (ch == '\n' || ch == '\r') {
                            Unread(ch);
                            state = 0;
                        }
                        break;
                    // Here the '\r' has already been counted. A following '\n' is consumed so the
                    // pair makes one token, and any other character is pushed back.
                    case 8:
                        if (ch != '\n' && data != -1) {
                            Unread(ch);
                        }
                        state = 100;
                        break;
                    // This is the same joining as state 8, but scanning goes on because line ends
                    // are not tokens.
                    case 9:
                        if (ch != '\n' && data != -1) {
                            Unread(ch);
                        }
                        state = 0;
                        break;
                    // A string ends at its matching quote, which is consumed, at a line break,
                    // which is pushed back to be counted, or at end of input. An unterminated
                    // string is still returned with the quote character as TokenType.
                    case 6:
                        if ((data == -1) || (ch == quoteChar) || (ch == '\r') || (ch == '\n')) {
                            StringValue = buffer.ToString();
                            if (ch == '\r' || ch == '\n') {
                                Unread(ch);
                            }
                            state = 100;
                        } else if (ch == '\\') {
                            state = 13;
                        } else {
                            buffer.Append(ch);
                        }
                        break;
                    // These are C-style escapes: \a is 7, \f is 12 and \v is 11. An unknown escape
                    // keeps its character, so \" gives a double quote. A backslash at end of input
                    // ends the string.
                    case 13:
                        if (data == -1) {
                            StringValue = buffer.ToString();
                            state = 100;
                        } else {
                            state = 6;
                            if (ch == 'a') {
                                buffer.Append((char)7);
                            } else if (ch == 'b') {
                                buffer.Append('\b');
                            } else if (ch == 'f') {
                                buffer.Append((char)12);
                            } else if (ch == 'n') {
                                buffer.Append('\n');
                            } else if (ch == 'r') {
                                buffer.Append('\r');
                            } else if (ch == 't') {
                                buffer.Append('\t');
                            } else if (ch == 'v') {
                                buffer.Append((char)11);
                            } else if ((ch >= '0') && (ch <= '7')) {
                                octalValue = ch - '0';
                                state = 14;
                            } else {
                                buffer.Append(ch);
                            }
                        }
                        break;
                    // Octal digits build up while the value stays below 256. For \101 the value
                    // goes 1, 8, 65, giving 'A'. For \400 the value goes 4, then 32, then 256,
                    // which is too big, so a space and the character '0' are appended. A non-octal
                    // character ends the escape and is pushed back into state 6.
                    case 14:
                        if ((data == -1) || (ch < '0') || (ch > '7')) {
                            buffer.Append((char)octalValue);
                            if (data == -1) {
                                StringValue = buffer.ToString();
                                state = 100;
                            } else {
                                Unread(ch);
                                state = 6;
                            }
                        } else {
                            int nextValue = ((octalValue * 8) + (ch - '0'));
                            if (nextValue < 256) {
                                octalValue = nextValue;
                            } else {
                                buffer.Append((char)octalValue);
                                buffer.Append(ch);
                                state = 6;
                            }
                        }
                        break;
                    // After a '/', a '*' starts a block comment and a second '/' starts a line
                    // comment. Either flag enables both forms here. Any other character makes '/'
                    // an ordinary token.
                    case 10:
                        if (ch == '*') {
                            state = 12;
                        } else if (ch == '/') {
                            state = 7;
                        } else {
                            if (data != -1) {
                                Unread(ch);
                            }
                            TokenType = '/';
                            state = 100;
                        }
                        break;
                    // Inside a block comment only '\n' increases lineNumber. End of input gives
                    // -1.
                    case 12:
                        if (ch == '*') {
                            state = 11;
                        }
                        if (ch == '\n') {
                            lineNumber++;
                        } else if (data == -1) {
                            TokenType = -1;
                            state = 100;
                        }
                        break;
                    case 11:
                        if (data == -1) {
                            TokenType = -1;
                            state = 100;
                        } else if (ch == '/') {
                            state = 0;
                        } else if (ch != '*') {
                            state = 12;
                        }
                        break;
                }
            } while (state != 100);
            if (TokenType == -3 && lowerCaseMode) {
                StringValue = StringValue.ToLower();
            }
            return TokenType;
        }

        /// <summary>
        /// Out-of-range codes are ignored. An ordinary character becomes a single-character token
        /// of its own code.
        /// </summary>
        public void OrdinaryChar(int ch) {
            if ((ch >= 0) && (ch <= 255)) {
                characterTypes[ch] = 0;
            }
        }

        public void OrdinaryChars(int low, int high) {
            SetCharacterType(low, high, 0);
        }

        /// <summary>
        /// Digits (48–57), '.' (46) and '-' (45) become numeric.
        /// </summary>
        public void ParseNumbers() {
            for (int i = 48; i <= 57; i++) {
                characterTypes[i] = 16;
            }
            characterTypes[46] = 16;
            characterTypes[45] = 16;
        }

        /// <summary>
        /// This is ignored while TokenType is -4. Only one token can be pending, so calling it
        /// twice still replays the token once.
        /// </summary>
        public void PushBack() {
            if (TokenType != -4) {
                pushedBack = true;
            }
        }

        public void QuoteChar(int ch) {
            if ((ch >= 0) && (ch <= 255)) {
                characterTypes[ch] = 8;
            }
        }

        /// <summary>
        /// Every code 0–255 becomes ordinary, including letters, digits and whitespace. The option
        /// flags are not changed.
        /// </summary>
        public void ResetSyntax() {
            OrdinaryChars(0, 255);
        }

        public void SlashStarComments(bool flag) {
            slashStarComments = flag;
        }

        public void SlashSlashComments(bool flag) {
            slashSlashComments = flag;
        }

        /// <summary>
        /// The text is built from YFP.O pieces and the current token: a word's text, a number's
        /// value, a quoted string's content, or an ordinary character in single quotes. The line
        /// number comes last.
        /// </summary>
        public override string ToString() {
            var text = new StringBuilder(YFP.O(-744940724));
            switch (TokenType) {
                case -4:
                    text.Append(YFP.O(-744940751));
                    break;
                case -3:
                    text.Append(StringValue);
                    break;
                case -2:
                    text.Append(YFP.O(-744940761));
                    text.Append(NumberValue);
                    break;
                case -1:
                    text.Append(YFP.O(-744940779));
                    break;
                case 10:
                    text.Append(YFP.O(-744940769));
                    break;
            }
            if (TokenType > 0 && TokenType != 10) {
                // The table lookup is in range because positive token types other than 10 come
                // from characters 0–255.
                if (characterTypes[TokenType] == 8) {
                    text.Append(YFP.O(-744940799));
                    text.Append(StringValue);
                } else {
                    text.Append('\'');
                    text.Append((char)TokenType);
                    text.Append('\'');
                }
            }
            text.Append(YFP.O(-744941314));
            text.Append(lineNumber);
            return text.ToString();
        }

        /// <summary>
        /// Ranges are clamped as in SetCharacterType.
        /// </summary>
        public void WhitespaceChars(int low, int high) {
            SetCharacterType(low, high, 2);
        }

        public void WordChars(int low, int high) {
            SetCharacterType(low, high, 1);
        }
    }

    /// <summary>
    /// Splits a string on delimiter characters, reading forward from position.
    /// ArgumentOutOfRangeException marks the end of the tokens.
    /// </summary>
    public sealed class Tokenizer : IEnumerator {
        /// <summary>
        /// The index of the next unread character. HasMoreTokens and Count put it back after
        /// looking ahead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private long position;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool returnDelimiters;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private char[] chars;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string delimiters = YFP.O(-744941331);

        public Tokenizer(string source) {
            chars = source.ToCharArray();
        }

        public Tokenizer(string source, string delimiters) : this(source) {
            this.delimiters = delimiters;
        }

        public Tokenizer(string source, string delimiters, bool returnDelimiters) : this(source, delimiters) {
            this.returnDelimiters = returnDelimiters;
        }

        public string NextToken() {
            return NextToken(delimiters);
        }

        public string NextToken(string delimiters) {
            // The given delimiters replace the stored set for every later call, including the
            // parameterless NextToken used by HasMoreTokens and Count.
            this.delimiters = delimiters;
            if (position == chars.Length) {
                throw new ArgumentOutOfRangeException();
            }
            // When returnDelimiters is set, a delimiter at the current position comes back as a
            // one-character token. Otherwise delimiters are only skipped.
            if ((Array.IndexOf(delimiters.ToCharArray(), chars[position]) != -1) && returnDelimiters) {
                return chars[position++].ToString();
            }
            return ReadToken(delimiters.ToCharArray());
        }

        /// <summary>
        /// Leading delimiters are skipped first. If only delimiters remain, position is restored
        /// and the method throws, so trailing delimiters never give an empty token. For "  ab,c"
        /// with delimiters " ," the result is "ab", and position is left at the ','.
        /// </summary>
        private string ReadToken(char[] delimiterChars) {
            string token = string.Empty;
            long start = position;
            while (Array.IndexOf(delimiterChars, chars[position]) != -1) {
                if (++position == chars.Length) {
                    position = start;
                    throw new ArgumentOutOfRangeException();
                }
            }
            while (Array.IndexOf(delimiterChars, chars[position]) == -1) {
                token += chars[position].ToString();
                if (++position == chars.Length) {
                    break;
                }
            }
            return token;
        }

        /// <summary>
        /// The finally block restores position whether or not a token was found.
        /// </summary>
        public bool HasMoreTokens() {
            long start = position;
            try {
                NextToken();

                return true;
            } catch (ArgumentOutOfRangeException) {
                return false;
            } finally {
                position = start;
            }
        }

        /// <summary>
        /// Counts the tokens from the current position onward, using the stored delimiters, then
        /// restores position.
        /// </summary>
        public int Count() {
            long start = position;
            int count = 0;
            try {
                while (true) {
                    NextToken();
                    count++;
                }
            } catch (ArgumentOutOfRangeException) {
                position = start;
                return count;
            }
        }

        /// <summary>
        /// Every read of Current takes and consumes a token, while MoveNext only looks ahead. In a
        /// foreach loop each MoveNext and Current pair therefore advances one token.
        /// </summary>
        public object Current {
            get {
                return NextToken();
            }
        }

        public bool MoveNext() {
            return HasMoreTokens();
        }

        public void Reset() {
        }
    }

    /// <summary>
    /// Pushback reader. buffer[position..] holds the characters that were put back, and position
    /// equal to the length means the buffer is empty. The buffer holds size characters.
    /// </summary>
    private sealed class BackStringReader : StringReader {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private char[] buffer;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int position;

        /// <summary>
        /// Setting position to size marks the pushback buffer as empty.
        /// </summary>
        public BackStringReader(string text, int size) : base(text) {
            buffer = new char[size];
            position = size;
        }

        /// <summary>
        /// Pushed-back characters are served before the underlying text, newest first. After
        /// Unread('b') and then Unread('a'), reads give 'a' and then 'b'.
        /// </summary>
        public override int Read() {
            if ((position >= 0) && (position < buffer.Length)) {
                return buffer[position++];
            }
            return base.Read();
        }

        /// <summary>
        /// Pending characters are copied first and the rest is read from the string. With 2 pending
        /// and count 5, 2 are copied and up to 3 more are read.
        /// </summary>
        public override int Read(char[] target, int index, int count) {
            int available = buffer.Length - position;
            if (count <= 0) {
                return 0;
            }
            if (available > 0) {
                if (count < available) {
                    available = count;
                }
                Array.Copy(buffer, position, target, index, available);
                count -= available;
                index += available;
                position += available;
            }
            if (count > 0) {
                count = base.Read(target, index, count);
                if (count == -1) {
                    if (available == 0) {
                        return -1;
                    }
                    return available;
                }
                return available + count;
            }
            return available;
        }

        /// <summary>
        /// position drops before the store, so a pending count above the buffer size drives it to
        /// -1 and the store throws IndexOutOfRangeException.
        /// </summary>
        public void Unread(int c) {
            position--;
            buffer[position] = (char)c;
        }

        /// <summary>
        /// The range offset..offset+length includes both ends, so it covers length + 1 characters.
        /// They are pushed from the end backwards so they are read back in array order.
        /// </summary>
        public void Unread(char[] chars, int offset, int length) {
            PushBackChars(chars, offset, length);
        }

        public void Unread(char[] chars) {
            PushBackChars(chars, 0, chars.Length - 1);
        }

        private void PushBackChars(char[] chars, int offset, int length) {
            for (int i = offset + length; i >= offset; i--) {
                Unread(chars[i]);
            }
        }
    }

    /// <summary>
    /// Holds pushed-back bytes in front of a BinaryReader, using the same scheme as
    /// BackStringReader.
    /// </summary>
    public sealed class BackBinaryReader : BinaryReader {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private byte[] buffer;
        /// <summary>
        /// The starting value 1 sets the buffer size for the one-argument constructor, which gives
        /// one byte of pushback.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int position = 1;

        public BackBinaryReader(Stream stream, int size) : base(stream) {
            buffer = new byte[size];
            position = size;
        }

        public BackBinaryReader(Stream stream) : base(stream) {
            buffer = new byte[position];
        }

        public bool MarkSupported() {
            return false;
        }

        /// <summary>
        /// A pushed-back byte comes back as 0–255. Otherwise BinaryReader.Read returns the next
        /// decoded character, or -1 at the end.
        /// </summary>
        public override int Read() {
            if ((position >= 0) && (position < buffer.Length)) {
                return buffer[position++];
            }
            return base.Read();
        }

        /// <summary>
        /// The range [index, index + count) is filled first from pending bytes and then from the
        /// stream, and the whole array is copied back into target. The return value counts bytes
        /// placed, pending ones included.
        /// </summary>
        public int Read(sbyte[] target, int index, int count) {
            int total = 0;
            int i;
            byte[] bytes;
            int end = count + index;
            bytes = SupportClass.ToByteArray(target);
            total = 0;
            while (position < buffer.Length && index < end) {
                bytes[index++] = buffer[position++]; 
                total++;
            }
            if (index < end) {
                total += base.Read(bytes, index, end - index); 
            }
            for (i = 0; i < bytes.Length; i++) {
                target[i] = (sbyte)bytes[i];
            }

            return total; 
        }

        /// <summary>
        /// Only the low 8 bits are stored, so 0x141 becomes 0x41. The store is skipped once
        /// position drops below zero.
        /// </summary>
        public void Unread(int value) {
            position--;
            if (position >= 0) {
                buffer[position] = (byte)value;
            }
        }

        public void Unread(byte[] data, int offset, int length) {
            PushBackBytes(data, offset, length);
        }

        public void Unread(byte[] data) {
            PushBackBytes(data, 0, data.Length - 1);
        }

        /// <summary>
        /// Moves the underlying stream count bytes from its current position and returns the
        /// distance moved. Seek throws on a stream that cannot seek, and pending pushback bytes are
        /// not touched.
        /// </summary>
        public long Skip(long count) {
            long start = BaseStream.Position;
            return (BaseStream.Seek(count, SeekOrigin.Current) - start);
        }

        /// <summary>
        /// The bytes are pushed from offset + length down to offset, so they are read back in array
        /// order.
        /// </summary>
        private void PushBackBytes(byte[] data, int offset, int length) {
            var i = offset + length;
            while (i >= offset) {
                Unread(data[i]);
                i--;
            }
        }
    }

    public sealed class ListSupport {
        public ListSupport() {}

        /// <summary>
        /// Removes and returns the last element. An empty list throws ArgumentOutOfRangeException
        /// on the index -1.
        /// </summary>
        public static T Pop<T>(List<T> list) {
            var last = list[list.Count-1];
            list.RemoveAt(list.Count - 1);
            return last;
        }
    }

    public sealed class FileSupport {
        public FileSupport() {}

        public static Stream OpenStream(string path, string mode) {
            return aCD.c(path, mode);
        }

        /// <summary>
        /// The value returned by XCDiFv is used as the path.
        /// </summary>
        public static Stream OpenStream(XCD file, string mode) {
            return OpenStream(file.XCDiFv(), mode);
        }

        /// <summary>
        /// One byte is written per character, keeping only its low 8 bits, so 'é' (U+00E9) writes
        /// 0xE9 and U+20AC writes 0xAC. This is not UTF-8.
        /// </summary>
        public static void WriteChars(string text, Stream stream) {
            int i = 0,
                length = text.Length;
            while (i < length) {
                stream.WriteByte((byte)text[i++]);
            }
        }

        public static void WriteString(string text, Stream stream) {
            WriteChars(text, stream);
        }

        /// <summary>
        /// A null array becomes null here, and reading its Length then throws.
        /// </summary>
        public static void WriteBytes(sbyte[] data, Stream stream) {
            var bytes = SupportClass.ToByteArray(data);
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    /// <summary>
    /// Holds pushed-back characters in front of a StreamReader, using the same scheme as
    /// BackStringReader.
    /// </summary>
    public sealed class BackStreamReader : StreamReader {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private char[] buffer;
        /// <summary>
        /// The starting value 1 sets the buffer size for the two-argument constructor, which gives
        /// one character of pushback.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int position = 1;

        public BackStreamReader(Stream stream, int size, Encoding encoding) : base(stream, encoding) {
            buffer = new char[size];
            position = size;
        }

        public BackStreamReader(Stream stream, Encoding encoding) : base(stream, encoding) {
            buffer = new char[position];
        }

        public bool MarkSupported() {
            return false;
        }

        /// <summary>
        /// Mark and Reset always throw, consistent with MarkSupported returning false.
        /// </summary>
        public void Mark(int readLimit) {
            throw new IOException(YFP.O(-744940675));
        }

        public void Reset() {
            throw new IOException(YFP.O(-744940675));
        }

        public override int Read() {
            if ((position >= 0) && (position < buffer.Length)) {
                return buffer[position++];
            }
            return base.Read();
        }

        /// <summary>
        /// Pending characters are served first and the rest is read from the StreamReader, as in
        /// BackStringReader.
        /// </summary>
        public override int Read(char[] target, int index, int count) {
            int available = buffer.Length - position;
            if (count <= 0) {
                return 0;
            }
            if (available > 0) {
                if (count < available) {
                    available = count;
                }
                Array.Copy(buffer, position, target, index, available);
                count -= available;
                index += available;
                position += available;
            }
            if (count > 0) {
                count = base.Read(target, index, count);
                if (count == -1) {
                    if (available == 0) {
                        return -1;
                    }
                    return available;
                }
                return available + count;
            }
            return available;
        }

        /// <summary>
        /// StreamReader reads its stream ahead in blocks, so Position can reach Length while
        /// decoded characters are still waiting in the reader. The stream must support Length and
        /// Position.
        /// </summary>
        public bool IsBufferEmptyOrStreamEnded() {
            return (position >= buffer.Length) || !(BaseStream.Position < BaseStream.Length);
        }

        /// <summary>
        /// As in BackStringReader, more pending characters than the buffer size make the store
        /// throw IndexOutOfRangeException.
        /// </summary>
        public void Unread(int c) {
            position--;
            buffer[position] = (char)c;
        }

        public void Unread(char[] chars, int offset, int length) {
            PushBackChars(chars, offset, length);
        }

        public void Unread(char[] chars) {
            PushBackChars(chars, 0, chars.Length - 1);
        }

        private void PushBackChars(char[] chars, int offset, int length) {
            for (int i = offset + length; i >= offset; i--) {
                Unread(chars[i]);
            }
        }
    }
}
