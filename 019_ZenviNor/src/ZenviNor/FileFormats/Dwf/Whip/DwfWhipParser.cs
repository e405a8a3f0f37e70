/*
 * Parses a WHIP stream from a DWF file into a list of drawable objects, keeping its own read
 * position in step with the stream. ReadDrawables calls ReadObjects, which calls ReadNextObject
 * until it returns null. Each of those calls has the WhipObjectFactory read an opcode through this
 * parser, build an object and materialize it with the parser passed in. The parser offers public
 * readers for raw bytes, tokens, ASCII numbers, points, colors and counts. Between objects the
 * parser carries drawing state: current color, visibility, font and point, plus a shared
 * Rendition. It copies that state onto later drawables and text. ReadString and
 * SkipPastMatchingParen share the escape flag, the quote flag and the paren count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.Text;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Service;
using SelneNo;

namespace ZenviNor.FileFormats.Dwf.Whip
{
    /// <summary>
    /// Parser for DWF whip
    /// </summary>
    public class DwfWhipParser : IDwfWhipParser
    {
        #region constructors / destructors

        /// <summary>
        /// Uses the caller's stream as given; ReadDrawables later closes and disposes it.
        /// </summary>
        public DwfWhipParser(Stream stream, DwfWhipMatrix transformationMatrix)
        {
            InitDwfWhipParser(stream, transformationMatrix);
        }

        /// <summary>
        /// Opens the file itself, so the parser owns this stream; ReadDrawables closes it when
        /// parsing ends.
        /// </summary>
        public DwfWhipParser(string filename, DwfWhipMatrix transformationMatrix)
        {
            var stream = File.OpenRead(filename);
            InitDwfWhipParser(stream, transformationMatrix);
        }
        #endregion


        #region properties

        /// <summary>
        /// Its Transform is copied onto each drawable that ReadNextObject returns.
        /// </summary>
        public DwfFileHeuristics Heuristics { get; set; }

        /// <summary>
        /// Backed by a static field, so the flag is shared by all parser instances, and every
        /// constructor resets it to false.
        /// </summary>
        public bool HaveReadFirstOpcode { get { return haveReadFirstOpcode; } set { haveReadFirstOpcode = value; } }

        /// <summary>
        /// Nesting depth changed by IncrementParenCount and DecrementParenCount;
        /// SkipPastMatchingParen stops against it.
        /// </summary>
        public int ParenCount { get { return parenCount; } }

        /// <summary>
        /// ReadNextObject writes revision numbers and the color map into its DrawingInfo and takes
        /// line weight and style from it; ReadColor picks its byte order from its revision.
        /// </summary>
        public DwfRendition Rendition { get { return rendition; } }

        #endregion

        #region methods
        
        private void SetDwfRendition(DwfRendition value)
        {
            rendition = value;
        }

        /// <summary>
        /// Reads the drawable objects
        /// </summary>
        /// <returns></returns>
        internal List<DwfWhipDrawable> ReadDrawables()
        {
            // The whole stream is parsed in one pass, and the finally block closes and disposes
            // the input stream even when parsing throws.
            try
            {
                var loList = InitialReadParse();
                // Only DwfWhipDrawable objects are kept; objects of other types are dropped after
                // ReadNextObject has applied their state. Results are appended to the drawables
                // field, and that same list is returned.
                foreach (var o in loList)
                {
                    DwfWhipDrawable dr = o as DwfWhipDrawable;
                    if (dr != null)
                    {
                        drawables.Add(dr);
                    }
                }
            }
            finally
            {
                inputStream.Close();
                inputStream.Dispose();
            }
            return drawables;
        }
        /// <summary>
        /// Reads one opcode and builds its object, then merges drawing state: attribute objects
        /// update the current color, visibility, font or the rendition's drawing info, and
        /// drawables and text receive the current values. Returns null when no object could be
        /// built or the object is a SectionTerminator; that null stops ReadObjects.
        /// </summary>
        private DwfWhipObject ReadNextObject()
        {
            if (currentObject != null)
            {
                if (currentObject.IsMaterialized)
                {
                    // do not destroy materialized object 
                }

                currentObject = null;
            }

            // Remembers where this opcode began before the factory consumes it.
            opcodeStart = position;
            objectFactory.ReadOpcode(this, false);
            opcodeCount++;
            // A null here means the factory built no object; a message is written and the method
            // returns null, ending the object loop.
            currentObject = objectFactory.CreateObject(Rendition);
            if (currentObject == null)
            {
                Console.WriteLine(LocalizedMessages.GetString(-1054140336));
            }
            else
            {
                // Two Materialize overloads run in order: first with the factory and this parser,
                // then with this parser and the transformation matrix given to the constructor.
                currentObject.Materialize(objectFactory, this);
                currentObject.Materialize(this, transformMatrix);
            }

            var loDrawabled = currentObject as DwfWhipDrawable;
            var loFont = currentObject as DwfWhipFont;

            // update information
            var loRendition = currentObject as DrawingInfoProvider;
            // Overwrites the revision numbers and color map, so from here on ReadColor picks its
            // byte order from the new DecimalRevision.
            if (loRendition != null)
            {
                Rendition.DrawingInfo.MajorRevision = loRendition.GetMajorRevision();
                Rendition.DrawingInfo.MinorRevision = loRendition.GetMinorRevision();
                Rendition.DrawingInfo.ColorMap = loRendition.GetColorMap();
            }

            var loLwFlag = currentObject as VisibilityProvider;
            if (loLwFlag != null)
            {
                // Visibility persists and applies to every later drawable until another visibility
                // object changes it.
                isVisible = loLwFlag.GetVisibility();
            }

            var loColorBgra = currentObject as ColorProvider;
            if (loColorBgra != null)
            {
                // The color also persists for later drawables; before any color object it is the
                // value from the field initializer.
                currentColor = loColorBgra.GetColor();
            }

            // Runs after the attribute updates above, so an object that is both a drawable and a
            // color or visibility provider gets its own values.
            if (loDrawabled != null)
            {
                loDrawabled.Color = currentColor;
                loDrawabled.IsVisible = isVisible;
                loDrawabled.LineWeight = Rendition.GetLineWeight();
                loDrawabled.LineStyle = Rendition.GetLineStyle();
                loDrawabled.TransformMatrix = Heuristics.Transform;
            }

            if (loFont != null)
            {
                // A new font inherits any rotation or height it leaves null from the previous
                // font. For example, font A with rotation 90 and height 10, followed by font B
                // giving only height 12, leaves B with rotation 90 and height 12.
                if (currentFont != null)
                {
                    if (loFont.Rotation == null)
                    {
                        loFont.Rotation = currentFont.Rotation;
                    }

                    if (loFont.Height == null)
                    {
                        loFont.Height = currentFont.Height;
                    }
                }

                currentFont = loFont;
            }

            var loText = currentObject as DwfWhipText;
            if ((loText != null) && (currentFont != null))
            {
                // Text takes the latest font; text read before any font keeps whatever Font it
                // already had.
                loText.Font = currentFont;
            }
            // END update information

            // a terminator ends the reading
            var loTerminator = currentObject as SectionTerminator;
            if (loTerminator != null)
            {
                // Returning null ends ReadObjects, so nothing after the terminator is read and the
                // terminator itself is not added to the list.
                currentObject = null;
            }

            return currentObject;
        }
        private List<DwfWhipObject> ReadObjects()
        {
            List<DwfWhipObject> loOpList = new List<DwfWhipObject>();
            DwfWhipObject op = null;
            // Loops until ReadNextObject returns null, which happens at a terminator or when no
            // object can be built.
            while ((op = ReadNextObject()) != null)
            {
                loOpList.Add(op);
            }

            return loOpList;
        }
        /// <summary>
        /// Must run before any reading. It sets the stream, the zero position, the factory, the
        /// heuristics and a fresh rendition, and it resets the static first-opcode flag.
        /// </summary>
        private void InitDwfWhipParser(Stream stream, DwfWhipMatrix transformationMatrix)
        {
            transformMatrix = transformationMatrix;
            HaveReadFirstOpcode = false;
            Heuristics = new DwfFileHeuristics();
            inputStream = stream;
            position = 0;
            objectFactory = new WhipObjectFactory();
            // 38 is passed through DwfRendition to its color map constructor.
            SetDwfRendition(new DwfRendition(38));
        }
        /// <summary>
        /// When streamFormat is zero, count bytes come straight from the input stream, and a short
        /// read, such as at end of stream, throws ImageLoadException. For any other format, a
        /// section reader is created and initialized once: compressed when the format equals
        /// compressedStreamFormat, raw otherwise.
        /// </summary>
        private byte[] ReadBytes(int offset, int count)
        {
            byte[] data = null;
            if (streamFormat != 0)
            {
                if (sectionReader == null)
                {
                    if (streamFormat == compressedStreamFormat)
                    {
                        sectionReader = new CompressedStreamReader(inputStream);
                    }
                    else
                    {
                        sectionReader = new RawStreamReader(inputStream);
                    }

                    sectionReader.Initialize();
                }
            }
            else
            {
                data = new byte[count];
                int bytesRead = inputStream.Read(data, 0, data.Length);
                if (bytesRead != count)
                {
                    throw new ImageLoadException(LocalizedMessages.GetString(-1054140290));
                }
            }

            return data;
        }
        /// <summary>
        /// Collects the drawables kept by ReadDrawables; ReadDrawables returns this same list.
        /// </summary>
        private List<DwfWhipDrawable> drawables = new List<DwfWhipDrawable>();

        /// <summary>
        /// Reads the given number of bytes at the current position
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public byte[] Read(int count)
        {
            byte[] output = null;
            int rbytes = count;
            
            // If the position has moved since the pending characters were synchronised, the ones
            // already passed over are dropped. If it moved past all of them, the queue is emptied
            // and bufferPosition advances by its size. Example: bufferPosition 10, position 12 and
            // three pending give two dequeued and bufferPosition 12.
            if ((position != bufferPosition) && (pendingChars.Count > 0))
            {
                if (position - bufferPosition <= pendingChars.Count)
                {
                    for (int i = 0; i < (position - bufferPosition); i++)
                    {
                        pendingChars.Dequeue();
                    }

                    bufferPosition = position;
                }
                else
                {
                    bufferPosition = bufferPosition + pendingChars.Count;
                    pendingChars.Clear();
                }
            }

            // position and bufferPosition both advance by count, so the next call starts in sync.
            output = ReadBytes(position, rbytes);
            position += rbytes;
            bufferPosition = position;

            return output;
        }
        
        /// <summary>
        /// Read string
        /// </summary>
        /// <param name="maxSize"></param>
        /// <param name="allowInitialOpenParen"></param>
        /// <returns></returns>
        public string ReadString(int maxSize, bool allowInitialOpenParen)
        {
            // Leading whitespace is skipped only when a new token starts, not while a quoted
            // string or a partial buffer is in progress.
            if ((stringBuffer.Count == 0) && (!inQuotes))
            {
                EatWhiteSpace();
            }

            do
            {
                byte[] ch = Read(1);
                char chc = Convert.ToChar(ch[0]);
                // The size check counts the character just read, including a delimiter or closing
                // quote. With maxSize 3, "abc" followed by a space throws when the space is read.
                stringBuffer.Enqueue(chc);
                if (stringBuffer.Count > maxSize)
                {
                    throw new Exception(LocalizedMessages.GetString(-1054141240));
                }

                // The character after a backslash is kept as is and never acts as a delimiter,
                // quote or paren.
                if (escaped)
                {
                    escaped = false;
                    continue;
                }

                switch (chc)
                {
                    case '\t':
                    case '\n':
                    case '\r':
                    case ' ':
                    case ')':
                        // Outside quotes, whitespace or ')' ends the token; inside quotes they are
                        // ordinary characters.
                        if (inQuotes)
                        {
                            continue;
                        }

                        // The delimiter is left out of the result, and the stream steps back one
                        // byte so the caller reads it again. Unquoted "abc)" gives abc with ')'
                        // still unread, and a ')' as the first character gives an empty string.
                        int n = stringBuffer.Count;
                        char[] t = new char[n - 1];
                        for (int i = 0; i < n - 1; i++)
                        {
                            t[i] = stringBuffer.Dequeue();
                        }

                        Seek(-1L);
                        stringBuffer.Clear();
                        return new string(t);

                    case '(':
                        if (inQuotes)
                        {
                            break;
                        }

                        // An opening paren is allowed only as the very first character when
                        // allowInitialOpenParen is set, and it then stays in the result; anywhere
                        // else outside quotes it throws.
                        if (allowInitialOpenParen)
                        {
                            if (stringBuffer.Count == 1)
                            {
                                break;
                            }
                        }

                        throw new Exception(LocalizedMessages.GetString(-1054141240));

                    case '{':
                        // '{' is accepted only inside quotes.
                        if (inQuotes)
                        {
                            break;
                        }

                        throw new Exception(LocalizedMessages.GetString(-1054141240));

                    case '"':
                    case '\'':
                        // The matching closing quote ends the string. The quote is left out and
                        // the quote state is reset, so 'ab' returns ab.
                        if (chc == quoteChar && inQuotes)
                        {
                            int len = stringBuffer.Count;
                            char[] text = new char[len - 1];
                            for (int i = 0; i < len - 1; i++)
                            {
                                text[i] = stringBuffer.Dequeue();
                            }

                            inQuotes = false;
                            quoteChar = (byte)'\0';
                            stringBuffer.Clear();
                            return new string(text);
                        }

                        // A quote read as the first character opens a quoted string. The first
                        // such quote fixes quoteChar, and the buffer is cleared so the quote is
                        // not part of the result.
                        if (stringBuffer.Count == 1)
                        {
                            if (quoteChar == '\0')
                            {
                                quoteChar = ch[0];
                            }

                            if (ch[0] == quoteChar)
                            {
                                stringBuffer.Clear();
                                inQuotes = true;
                            }
                        }

                        // With no quote character recorded, a quote in the middle of an unquoted
                        // token is kept literally.
                        if (quoteChar == '\0')
                        {
                            break;
                        }

                        // While a quote character is recorded, a non-closing double quote is kept.
                        // A non-closing single quote is kept only as the first character in the
                        // buffer and throws anywhere else.
                        if (chc != '\'')
                        {
                            continue;
                        }

                        if (stringBuffer.Count <= 1)
                        {
                            continue;
                        }

                        throw new Exception(LocalizedMessages.GetString(-1054141240));

                    case '\\':
                        // Rotates the queue until the backslash is at the front, then removes it,
                        // keeping the other characters in order. The buffer ab\ becomes ab, and
                        // the next character is taken literally.
                        int keep = stringBuffer.Count - 1;
                        for (int i = 0; i < keep; i++)
                        {
                            stringBuffer.Enqueue(stringBuffer.Dequeue());
                        }

                        stringBuffer.Dequeue();
                        escaped = true;
                        break;
                }
            } while (true);
        }
        
        /// <summary>
        /// Read Ascii int32
        /// </summary>
        /// <returns></returns>
        public int ReadAsciiInt32()
        {
            // Accepts an optional '+' or '-', optional whitespace, then at least one decimal
            // digit; the first non-digit is pushed back for the caller. "-42," returns -42 with
            // the comma unread, and a missing digit throws.
            int readValue = 0;
            int sign = 0;
            // strip away the leading whitespaces
            EatWhiteSpace();
            {
                var chArr = Read(1);
                char ch = Convert.ToChar(chArr[0]);
                if (ch == '-')
                {
                    sign = -1;
                }
                else
                {
                    sign = 1;
                    // Any character other than a sign is put back so it can be read as the first
                    // digit.
                    if (ch != '+')
                    {
                        Seek(-1);
                    }
                }
            }
            // Whitespace is also allowed between the sign and the digits.
            EatWhiteSpace();
            {
                var chArr = Read(1);
                if (!AsciiCharClassifier.IsDigit(chArr[0]))
                {
                    throw new Exception(LocalizedMessages.GetString(-1054141240));
                }

                readValue = chArr[0] - AsciiCharClassifier.DigitZero;

                while (true)
                {
                    chArr = Read(1);
                    if (!AsciiCharClassifier.IsDigit(chArr[0]))
                    {
                        break;
                    }

                    readValue = (readValue * 10) + (chArr[0] - AsciiCharClassifier.DigitZero);
                }

                Seek(-1);
            }
            return readValue * sign;
        }

        /// <summary>
        /// Read double
        /// </summary>
        /// <returns></returns>
        public double ReadDouble()
        {
            // Parses an optional sign, integer digits, an optional fraction after '.' or ',', and
            // an optional exponent after 'e' or 'E'; the exponent is read by ReadAsciiInt32.
            char ch;
            byte[] bArr;
            int sign = 0;
            double readValue = 0.0;
            double decimalFactor = 0.0;
            // strip away the leading whitespaces
            EatWhiteSpace();
            {
                bArr = Read(1);
                ch = Convert.ToChar(bArr[0]);
                if (ch == '-')
                {
                    sign = -1;
                }
                else
                {
                    sign = 1;
                    if (ch != '+')
                    {
                        Seek(-1);
                    }
                }
            }
            EatWhiteSpace();
            {
                bArr = Read(1);
                ch = Convert.ToChar(bArr[0]);
                // A leading separator is put back and treated as a zero integer part, so ".5"
                // parses as 0.5.
                if ((ch == '.') || (ch == ','))
                {
                    Seek(-1);
                    ch = '0';
                }
                if (!AsciiCharClassifier.IsDigit((byte)ch))
                {
                    throw new Exception(LocalizedMessages.GetString(-1054141240));
                }

                readValue = ch - AsciiCharClassifier.DigitZero;
                while (true)
                {
                    bArr = Read(1);
                    ch = Convert.ToChar(bArr[0]);
                    if (!AsciiCharClassifier.IsDigit(bArr[0]))
                    {
                        break;
                    }

                    readValue = (readValue * 10) + (bArr[0] - AsciiCharClassifier.DigitZero);
                }
                // The character that ended the integer digits decides the next step. A separator
                // starts the fraction. 'e' or 'E' is put back, so the fraction loop stops on it at
                // once and the exponent is read. Anything else is put back and the integer value
                // is returned.
                if ((ch == '.') || (ch == ','))
                {
                    decimalFactor = 0.1d;
                }
                else if ((ch != 'e') && (ch != 'E'))
                {
                    Seek(-1);
                    return readValue * sign;
                }
                else
                {
                    Seek(-1);
                    decimalFactor = 0.1d;
                }

                while (true)
                {
                    bArr = Read(1);
                    ch = Convert.ToChar(bArr[0]);
                    if (!AsciiCharClassifier.IsDigit(bArr[0]))
                    {
                        break;
                    }

                    // Each fraction digit is weighted by the next power of ten, so "1.25" adds 0.2
                    // then 0.05.
                    readValue += (bArr[0] - AsciiCharClassifier.DigitZero) * decimalFactor;
                    decimalFactor *= 0.1d;
                }
                if ((ch != 'e') && (ch != 'E'))
                {
                    Seek(-1);
                    return readValue * sign;
                }
                // "1.5e2" gives 1.5 × 10^2 = 150, and "3e-1" gives 0.3, because ReadAsciiInt32
                // reads the exponent's sign. The overall sign is applied last.
                int exponent = ReadAsciiInt32();
                readValue *= Math.Pow(10, exponent);
            }
            return readValue * sign;
        }
        
        /// <summary>
        /// Read lo gical box
        /// </summary>
        /// <returns></returns>
        public DwfWhipLogicalBox ReadLogicalBox()
        {
            // Two corner points separated by whitespace, for example "0,0 100,200".
            DwfWhipLogicalPoint pt1 = ReadLogicalPoint();
            EatWhiteSpace();
            DwfWhipLogicalPoint pt2 = ReadLogicalPoint();

            return new DwfWhipLogicalBox(pt1, pt2);
        }
        
        /// <summary>
        /// Read lo gical point
        /// </summary>
        /// <returns></returns>
        public DwfWhipLogicalPoint ReadLogicalPoint()
        {
            // Coordinates are ASCII integers written as x,y. The comma must follow x directly,
            // while whitespace before y is skipped by ReadAsciiInt32.
            int x = ReadAsciiInt32();

            var whitespace = Read(1);
            char ch = Convert.ToChar(whitespace[0]);
            if (ch != ',')
            {
                throw new Exception(LocalizedMessages.GetString(-1054141240));
            }

            int y = ReadAsciiInt32();

            return new DwfWhipLogicalPoint(x, y);
        }
        
        /// <summary>
        /// Read logical points
        /// </summary>
        /// <param name="count"></param>
        /// <param name="bitCount"></param>
        /// <returns></returns>
        public DwfWhipLogicalPoint[] ReadLogicalPoints(int count, int bitCount)
        {
            // Each coordinate is a binary integer of bitCount/8 bytes, allowed from 1 to 4 bytes.
            // Any other size or a negative count throws, and a count of zero returns null.
            int bytesPerValue = bitCount / 8;
            if (count < 0 || bytesPerValue <= 0 || bytesPerValue > sizeof(int))
            {
                throw new Exception(LocalizedMessages.GetString(-1054141240));
            }

            if (count == 0)
            {
                return null;
            }

            // Uses the stream's Length and Position, so the stream must be seekable. The check
            // throws before allocating when fewer bytes remain than count × 2 coordinates need; 6
            // points at 16 bits need 24 bytes.
            long requiredBytes = (long)count * 2 * bytesPerValue;
            if (requiredBytes > inputStream.Length - inputStream.Position)
            {
                throw new ImageLoadException(LocalizedMessages.GetString(-1054140290));
            }

            DwfWhipLogicalPoint[] loLp = new DwfWhipLogicalPoint[count];

            int i = 0;
            for (; i <= count - 4; i += 4)
            {
                // Full groups of four points come from a single Read of eight coordinates, with x
                // and y alternating.
                byte[] p = Read(bytesPerValue * 8); // read in logical point groups of 4
                                                    // 4 (X,Y) byte[] point pairs
                int startIndex = 0;
                for (int j = 0; j < 4; j++)
                {
                    byte[] bytes = new byte[bytesPerValue];
                    System.Array.Copy(p, startIndex, bytes, 0, bytesPerValue);
                    int x = ByteIntegerConverter.ToInt32(bytes, false);
                    startIndex += bytesPerValue;
                    System.Array.Copy(p, startIndex, bytes, 0, bytesPerValue);
                    int y = ByteIntegerConverter.ToInt32(bytes, false);
                    startIndex += bytesPerValue;
                    loLp[i + j] = new DwfWhipLogicalPoint((double)x, (double)y);
                }
            }

            // last group could be less then 4
            for (; i < count; i++)
            {
                // The remaining zero to three points are read one coordinate at a time. With 6
                // points, points 0 to 3 come from one group and points 4 and 5 come from here.
                var pointdata = Read(bytesPerValue);
                int x = ByteIntegerConverter.ToInt32(pointdata, false);
                pointdata = Read(bytesPerValue);
                int y = ByteIntegerConverter.ToInt32(pointdata, false);
                loLp[i] = new DwfWhipLogicalPoint((double)x, (double)y);
            }
            return loLp;
        }
        
        /// <summary>
        /// Eat white space
        /// </summary>
        public void EatWhiteSpace()
        {
            // skip characters until we find one that isn't a white space
            byte[] c;
            do
            {
                // Reads past whitespace bytes and then steps back one, leaving the first
                // non-whitespace byte unread; reaching end of stream here throws from ReadBytes.
                c = Read(1);
            }
            while (AsciiCharClassifier.IsWhiteSpace(c[0]));
            // seek back one character so that the non-white space
            // can be read again
            Seek(-1L);
        }
        
        /// <summary>
        /// Seek by offset
        /// </summary>
        /// <param name="offset"></param>
        public void Seek(long offset)
        {
            // Moves the underlying stream relative to its current position and shifts position by
            // the same amount, so the stream must support seeking; bufferPosition is then
            // resynchronised.
            inputStream.Seek(offset, System.IO.SeekOrigin.Current);
            position += (int)offset;
            bufferPosition = position;
        }
        
        /// <summary>
        /// Increment paren count
        /// </summary>
        public int IncrementParenCount()
        {
            return ++parenCount;
        }

        /// <summary>
        /// Decrement paren count
        /// </summary>
        public int DecrementParenCount()
        {
            return --parenCount;
        }

        /// <summary>
        /// Next  incarnation
        /// </summary>
        public int NextIncarnation()
        {
            // Returns the value before incrementing, so the first call gives 0.
            return incarnation++;
        }

        /// <summary>
        /// Skip past matching paren
        /// </summary>
        /// <param name="terminatingPasyriTia"></param>
        public void SkipPastMatchingParen(int terminatingPasyriTia)
        {
            // Reads until a ')' outside quotes brings the paren count down to terminatingPasyriTia
            // or below; a nested '(' raises the count so its ')' is passed over. Only single
            // quotes toggle quoting, a backslash escapes the next character, and '{' changes
            // nothing. The escape and quote flags are the same ones ReadString uses.
            int count = 0;
            do
            {
                var ch = Read(1);
                char cc = Convert.ToChar(ch[0]);
                count++;
                if (escaped)
                {
                    escaped = false;
                    continue;
                }

                switch (cc)
                {
                    case '\'':
                        inQuotes = !inQuotes;
                        break;
                    case '(':
                        if (inQuotes)
                        {
                            break;
                        }

                        IncrementParenCount();
                        break;
                    case ')':
                        if (inQuotes)
                        {
                            break;
                        }

                        if (DecrementParenCount() > terminatingPasyriTia)
                        {
                            break;
                        }

                        return;
                    case '{':
                        if (inQuotes)
                        {
                            break;
                        }
                        break;
                    case '\\':
                        escaped = true;
                        break;
                }
            }
            while (true);
        }
        
        /// <summary>
        /// De update current point
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public DwfWhipLogicalPoint DeUpdateCurrentPoint(DwfWhipLogicalPoint point)
        {
            // Treats point as an offset from the current point and returns the absolute result,
            // which becomes the new current point: current (10,20) plus (3,-5) gives (13,15).
            var pointReturn = new DwfWhipLogicalPoint();
            pointReturn.X = currentPoint.X + point.X;
            pointReturn.Y = currentPoint.Y + point.Y;
            currentPoint = pointReturn;
            return pointReturn;
        }
        
        /// <summary>
        /// Update current point
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public DwfWhipLogicalPoint UpdateCurrentPoint(DwfWhipLogicalPoint point)
        {
            // The inverse: returns the offset from the current point to point and stores point as
            // the new current point, so current (10,20) and point (13,15) give (3,-5).
            var pointReturn = new DwfWhipLogicalPoint();
            pointReturn.X = point.X - currentPoint.X;
            pointReturn.Y = point.Y - currentPoint.Y;
            currentPoint = point;
            return pointReturn;
        }

        /// <summary>
        /// Initial read and parse
        /// </summary>
        /// <returns></returns>
        private List<DwfWhipObject> InitialReadParse()
        {
            List<DwfWhipObject> dwfOpList = this.ReadObjects();
            return dwfOpList;
        }

        /// <summary>
        /// Read color
        /// </summary>
        /// <returns></returns>
        public Color ReadColor()
        {
            // The four bytes are stored as b, g, r, a. Below revision dwf55Beta2Revision they
            // become alpha, red, green, blue as stored; from that revision on, red and blue are
            // swapped. With major 0 and minor 30, DecimalRevision is 30 and the first branch runs.
            var ary = Read(4);
            if (Rendition.DrawingInfo.DecimalRevision < dwf55Beta2Revision)
            {
                byte b = ary[0];
                byte g = ary[1];
                byte r = ary[2];
                byte a = ary[3];
                return Color.FromArgb(a, r, g, b);
            }
            else
            {
                byte b = ary[0];
                byte g = ary[1];
                byte r = ary[2];
                byte a = ary[3];
                return Color.FromArgb(a, b, g, r);
            }
        }

        /// <summary>
        /// Read count
        /// </summary>
        /// <returns></returns>
        public int ReadCount()
        {
            // A nonzero first byte is the count itself, from 1 to 255. A zero byte is followed by
            // two bytes whose value is added to 256, so larger counts take three bytes.
            var loBytes = Read(1);
            var loValue = 0;
            if (loBytes[0] != 0)
            {
                loValue = loBytes[0];
            }
            else
            {
                loBytes = Read(2);
                loValue = (0x100 + ByteIntegerConverter.ToInt32(loBytes, false));
            }

            return loValue;
        }

        private DwfWhipObject currentObject; // Current token to be returned by Dwf ParseOpcode

        /// <summary>
        /// Kept as an int; Seek casts its offset to int before adding it.
        /// </summary>
        private int position; // Current read position in the stream
        /// <summary>
        /// Read compares it with position to know how many pending characters have been passed
        /// over.
        /// </summary>
        private int bufferPosition; // Position the pending characters are synchronised to
        private int opcodeStart;   //  Start of where we *think* an opcode begins

        private WhipObjectFactory objectFactory;

        private int opcodeCount = 0;
        private Stream inputStream = null;

        // Flags
        private bool escaped = false;
        // Flags
        private bool inQuotes = false;
        // Paren count
        private int parenCount = 0;
        // Incarnation counter
        private int incarnation = 0;
        // The quote character that opened the current string
        private byte quoteChar = 0;

        private Queue<char> pendingChars = new Queue<char>();
        /// <summary>
        /// Characters of the token ReadString is building; emptied whenever a token is returned.
        /// </summary>
        private Queue<char> stringBuffer = new Queue<char>();

        /// <summary>
        /// Reference point for UpdateCurrentPoint and DeUpdateCurrentPoint; it starts at the
        /// default point.
        /// </summary>
        private DwfWhipLogicalPoint currentPoint = new DwfWhipLogicalPoint();
        private Color currentColor = Color.FromArgb(0, 0, 0);
        private bool isVisible = true;
        private DwfWhipFont currentFont = null;

        /// <summary>
        /// Threshold compared with DrawingInfo.DecimalRevision in ReadColor.
        /// </summary>
        private static readonly int dwf55Beta2Revision = 33;
        /// <summary>
        /// The streamFormat value that makes ReadBytes create a CompressedStreamReader.
        /// </summary>
        private static readonly int compressedStreamFormat = 17;

        /// <summary>
        /// Zero makes ReadBytes read straight from the input stream.
        /// </summary>
        private int streamFormat = 0;
        private CompressedStreamReader sectionReader = null;
        private DwfWhipMatrix transformMatrix;
        private DwfRendition rendition;

        /// <summary>
        /// Static, so one flag serves every parser instance.
        /// </summary>
        private static bool haveReadFirstOpcode = false;

        #endregion
    }
}
