/*
 * Parses a WHIP vector stream, held in memory, into a sequence of drawing objects, and keeps the
 * running drawing state those objects depend on. The constructor copies the whole input into a
 * buffered reader that all the low-level readers use: integers, doubles, strings, hex blocks,
 * points and colors. When one of these readers reads one byte too far, it hands that byte back
 * with WriteBytes. CollectVisibleDrawables calls ReadNextObject repeatedly; each call hands this
 * parser to the WhipReader and the object, then passes the result through a fixed chain of Apply
 * steps. Those steps record color, visibility, layer, font, viewport and group from attribute
 * objects and stamp them onto later drawables, so the order of objects in the stream decides each
 * drawable's appearance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.Text;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Service;

/// <summary>
/// String, quote, escape, nesting and previous-point state all live in fields, so one instance
/// parses one stream sequentially and its calls are not independent of each other.
/// </summary>
internal sealed class DwfWhipParser : IWhipDataReader
{
    /// <summary>
    /// The stream is copied at once, so later changes to it do not affect parsing; a null stream
    /// throws ArgumentNullException from Initialize.
    /// </summary>
    internal DwfWhipParser(Stream vector, bool rasterImage)
    {
        this.contourSets = new Stack<DwfWhipContourSet>();
        this.Initialize(vector);
        this.isRasterImage = rasterImage;
    }

    public int ReadCount()
    {
        // decompressionOwner and streamReader are the same BufferedStreamReader, both set in
        // Initialize.
        return this.decompressionOwner.GetCount();
    }

    public void SetCount(int length)
    {
        this.decompressionOwner.SetCount(length);
    }

    public ModelHolder GetState()
    {
        return this.state;
    }

    private void SetHeader(WhipStyleContext value)
    {
        this.header = value;
    }

    public void SetState(ModelHolder value)
    {
        this.state = value;
    }

    internal DwfWhipViewPort GetCurrentViewPort()
    {
        return this.currentViewPort;
    }

    internal void SetCurrentViewPort(DwfWhipViewPort value)
    {
        this.currentViewPort = value;
    }

    public bool IsComplete()
    {
        return this.isComplete;
    }

    public void SetComplete(bool value)
    {
        this.isComplete = value;
    }

    public int GetNestingLevel()
    {
        return this.nestingLevel;
    }

    public WhipStyleContext GetHeader()
    {
        return this.header;
    }

    public Stack<DwfWhipContourSet> GetContourSets()
    {
        return this.contourSets;
    }

    private void SetContourSets(Stack<DwfWhipContourSet> value)
    {
        this.contourSets = value;
    }

    /// <summary>
    /// Reads every remaining object until ReadNextObject yields null, and keeps drawables whose
    /// IsVisible was set by ApplyDrawingAttributes from the last FlagAttribute seen. The result is
    /// the visibleDrawables field itself, so a second call appends to the same list and returns it
    /// again.
    /// </summary>
    internal List<DwfWhipDrawable> CollectVisibleDrawables()
    {
        DwfWhipDrawable drawable = null;

        // Iterate through found objects chain while at least one object returned
        foreach (DwfWhipObject whobj in this.ReadObjects())
        {
            drawable = whobj as DwfWhipDrawable;

            // Skip initializer
            if (drawable == null)
                continue;

            // Add visible drawable to collection
            if (drawable.IsVisible)
            {
                this.visibleDrawables.Add(drawable);
            }
        }

        return this.visibleDrawables;
    }

    /// <summary>
    /// Reads four raw bytes and builds an ARGB int with the fourth byte as alpha. Example: bytes
    /// 10, 20, 30, 255 give red 10, green 20, blue 30 from version 33 on, and red 30, green 20,
    /// blue 10 before it. The version comes from the header's first object, which ApplyVersion
    /// updates when a version object is read.
    /// </summary>
    public int ReadIndex()
    {
        var byte4 = this.ReadBytes(4);

        // Earlier versions store the color bytes in reverse order.
        if (this.GetHeader().GetFirstObject().GetVersion() < DwfWhipParser.RgbOrderVersion)
        {
            return Color.MakeArgb(byte4[3], byte4[2], byte4[1], byte4[0]); // A, B, G, R
        }

        return Color.MakeArgb(byte4[3], byte4[0], byte4[1], byte4[2]); // A, R, G, B
    }

    /// <summary>
    /// Accepts either an explicit 'r,g,b,a' quadruple of decimal values 0..255 or, when useColorMap
    /// is true, one index into the page setup's color map; a comma right after the first number
    /// selects the explicit form. Example: '255,128,0,64' gives alpha 64, red 255, green 128, blue
    /// 0, while '5 ' gives colorMap[5]. An out-of-range value, a missing comma, or the index form
    /// without useColorMap throws.
    /// </summary>
    public int ReadColorValue(bool useColorMap)
    {
        int first = this.ReadId();
        byte[] b = this.ReadBytes(1);

        if (Convert.ToChar(b[0]) == ',')
        {
            if (first < 0 || first > 255)
            {
                throw new Exception(ResourceStrings2.GetString(-923366145));
            }
        }
        else
        {
            if (!useColorMap)
            {
                throw new Exception(ResourceStrings2.GetString(-923366145));
            }
            
            if (first < 0 || first >= this.GetHeader().GetPageSetup().GetColorMap().Length)
            {
                throw new Exception(ResourceStrings2.GetString(-923366145));
            }

            int res = this.GetHeader().GetPageSetup().GetColorMap()[first];
            // Only the index form hands its following byte back; in the explicit form every comma
            // is consumed.
            this.WriteBytes(b);
            return res;
        }

        int second = this.ReadId();

        if (second < 0 || second > 255)
        {
            throw new Exception(ResourceStrings2.GetString(-923366145));
        }

        b = this.ReadBytes(1);

        if (Convert.ToChar(b[0]) != ',')
        {
            throw new Exception(ResourceStrings2.GetString(-923366145));
        }

        int third = this.ReadId();

        if (third < 0 || third > 255)
        {
            throw new Exception(ResourceStrings2.GetString(-923366145));
        }

        b = this.ReadBytes(1);

        if (Convert.ToChar(b[0]) != ',')
        {
            throw new Exception(ResourceStrings2.GetString(-923366145));
        }

        int alpha = this.ReadId();

        if (alpha < 0 || alpha > 255)
        {
            throw new Exception(ResourceStrings2.GetString(-923366145));
        }

        return Color.MakeArgb((byte)alpha, (byte)first, (byte)second, (byte)third);
    }

    /// <summary>
    /// Reads length explicit colors in a row; the color map is never used here, so each entry must
    /// be comma-separated. Zero gives an empty array, a negative length throws.
    /// </summary>
    public int[] ReadColors(int length)
    {
        if (length < 0)
        {
            throw new Exception(ResourceStrings2.GetString(-923366145));
        }

        var res = new List<int>();

        for (int i = 0; i < length; i++)
        {
            res.Add(this.ReadColorValue(false));
        }
        
        return res.ToArray();
    }

    /// <summary>
    /// Variable-length value: a nonzero first byte is the value itself (1..255); a zero byte is
    /// followed by two bytes decoded by ByteConverter3 and offset by 256. Example: a first byte 7
    /// returns 7, and a zero byte followed by bytes decoding to 10 returns 266.
    /// </summary>
    public int ReadFlags()
    {
        byte[] code = this.ReadBytes(1);

        if (code[0] != 0)
        {
            return (int)code[0];
        }

        code = this.ReadBytes(2);

        return 256 + ByteConverter3.ReadVariableInt(code, true);
    }

    /// <summary>
    /// Initialize always sets a reader, so in normal use this passes straight through to it.
    /// </summary>
    public byte[] ReadBytes(int length)
    {
        if (this.streamReader != null)
        {
            return this.streamReader.ReadByteArray(length);
        }

        return null;
    }

    /// <summary>
    /// Reads length bytes written as pairs of hex digits, skipping whitespace before each pair but
    /// not between the two digits of a pair. Example: ' 4F 0a' with length 2 gives 79 and 10. A
    /// non-hex character throws from AppendHexDigit; length 0 returns an empty array.
    /// </summary>
    public byte[] ReadBlock(int length)
    {
        if (length < 0)
        {
            throw new Exception(ResourceStrings2.GetString(-923366145));
        }

        int d = 0;
        var res = new List<byte>();
        
        while (d < length)
        {
            this.SkipWhitespace();
            
            byte[] hex = this.ReadBytes(2);

            byte value = 0;
            DwfWhipParser.AppendHexDigit(ref value, hex[0]);
            // Move the high nibble into place before adding the low one; the result stays within
            // 0..255, at most 240 + 15.
            value <<= 4;
            DwfWhipParser.AppendHexDigit(ref value, hex[1]);
            res.Add(value);

            d++;
        }

        return res.ToArray();
    }

    /// <summary>
    /// Adds the value of one ASCII hex digit to res: '0'-'9' give 0..9, and 'A'-'F' and 'a'-'f'
    /// give 10..15. Example: 'c' (99) adds 99 - 97 + 10 = 12. Any other byte throws.
    /// </summary>
    private static void AppendHexDigit(ref byte res, byte ch)
    {
        // Check for figure
        if (ch >= 48 && ch <= 57)
        {
            res += (byte)(ch - 48);
        }
        else
        {
            // Check for capital letter
            if (ch >= 65 && ch <= 70)
            {
                res +=
                    (byte)(ch - 65 + 10);
            }
            else
            {
                // Check for small letter
                if (ch >= 97 && ch <= 102)
                {
                    res +=
                        (byte)(ch - 97 + 10);
                }
                else
                {
                    throw new Exception(ResourceStrings2.GetString(-923366145));
                }
            }
        }
    }

    /// <summary>
    /// Reads a token that is either bare or quoted. A bare token ends before whitespace or ')', and
    /// that byte goes back to the stream. A quoted token, in double or single quotes, ends at the
    /// matching quote, which is dropped, and may hold spaces and braces. A backslash is dropped and
    /// the next character kept literally. Example: '"ab c"' returns 'ab c', and 'abc)' returns
    /// 'abc' leaving ')' to be read next. Going over maxLength characters, the terminator included,
    /// throws.
    /// </summary>
    public string ReadString(int maxLength, bool canBeSingleBrace)
    {
        this.chars = new List<char>();

        // Outside of quotes leading whitespace is skipped
        if (this.chars.Count == 0 && !this.isInQuote)
        {
            this.SkipWhitespace();
        }

        while (true)
        {
            var cdata = this.ReadBytes(1);
            char c = Convert.ToChar(cdata[0]);

            // Add to result list
            this.chars.Add(c);

            if (this.chars.Count > maxLength)
            {
                throw new Exception(ResourceStrings2.GetString(-923366145));
            }

            // The character after a backslash is kept as is and never acts as a terminator, quote
            // or brace.
            if (this.isEscaped)
            {
                this.isEscaped = false;
                continue;
            }

            switch (c)
            {
                case '\t':
                case '\n':
                case '\r':
                case ' ':
                case ')':
                {
                    // If this string is not in quotes then current char breaks this string;
                    if (!this.isInQuote)
                    {
                        // Hand the terminator back so the caller can read the ')' or separator
                        // itself.
                        this.WriteBytes(cdata);
                        this.chars.RemoveAt(this.chars.Count - 1);

                        return new string(this.chars.ToArray());
                    }

                    continue;
                }

                case '"':
                case '\'':
                {
                    // If we found quotation char that equals to last or before-last char, we are not in quote anymore
                    if (c == this.quoteChar && this.isInQuote)
                    {
                        // So we must remove at least quote sign from the output
                        this.chars.RemoveAt(this.chars.Count - 1);
                        
                        this.isInQuote = false;
                        this.quoteChar = 0;

                        // Return result string
                        return new string(this.chars.ToArray());
                    }

                    // If this string is just begins.
                    if (this.chars.Count == 1)
                    {
                        // Save quotation type
                        if (this.quoteChar == 0)
                        {
                            this.quoteChar = cdata[0];
                        }

                        if (cdata[0] == this.quoteChar)
                        {
                            // Drop the opening quote; from here on spaces and braces become part
                            // of the result.
                            this.chars.Clear();
                            this.isInQuote = true;
                        }
                    }

                    // A single quote in the middle of the string is not allowed
                    if (this.quoteChar != 0 && c == '\'' && this.chars.Count > 1)
                    {
                        throw new Exception(ResourceStrings2.GetString(-923366145));
                    }

                    continue;
                }

                // '(' is kept inside quotes, or as the first character when canBeSingleBrace
                // allows it; anywhere else it throws.
                case '(':
                {
                    // If we are in quote string then we must append brace to result string
                    if (this.isInQuote)
                    {
                        continue;
                    }

                    // Check case of one-word string with parentheses
                    if (canBeSingleBrace && this.chars.Count == 1)
                    {
                        continue;
                    }

                    // Unbalanced braces detected
                    throw new Exception(ResourceStrings2.GetString(-923366145));
                }

                case '{':
                {
                    // If we are in quote string then we must append brace to result string
                    if (this.isInQuote)
                    {
                        continue;
                    }

                    // Unbalanced braces detected
                    throw new Exception(ResourceStrings2.GetString(-923366145));
                }

                case '\\':
                {
                    // Remove escape char
                    this.chars.RemoveAt(this.chars.Count - 1);

                    // Skip next char
                    this.isEscaped = true;
                    continue;
                }

                default:
                {
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Reads an optionally signed decimal integer, allowing whitespace before the sign and between
    /// sign and digits. A '+' is consumed, and any other first byte that is not '-' goes back to
    /// the stream. The first non-digit after the digits is handed back. Example: ' - 42,' returns
    /// -42 and leaves ',' to be read next. Having no digit throws.
    /// </summary>
    public int ReadId()
    {
        int result = 0;
        int sign = 0;

        // Find begin of real const part;
        this.SkipWhitespace();

        var temp = this.ReadBytes(1);

        var ch = Convert.ToChar(temp[0]);

        if (ch == '-')
        {
            sign = -1;
        }
        else
        {
            sign = 1;

            if (ch != '+')
            {
                this.WriteBytes(temp);
            }
        }

        this.SkipWhitespace();

        temp = this.ReadBytes(1);

        if (!CharClassifier.IsDigitChar(temp[0]))
        {
            throw new Exception(ResourceStrings2.GetString(-923366145));
        }

        result = (temp[0] - CharClassifier.DigitZero);

        for (; ; )
        {
            temp = this.ReadBytes(1);

            if (!CharClassifier.IsDigitChar(temp[0]))
            {
                break;
            }

            result = result * 10 + (temp[0] - CharClassifier.DigitZero);
        }

        this.WriteBytes(temp);

        return result * sign;
    }

    /// <summary>
    /// Parses a sign, integer digits, an optional fraction after '.' or ',', and an optional
    /// exponent after 'e' or 'E' read by ReadId. Example: '-1.25e2' gives 1, then 1 + 0.2 + 0.05,
    /// then times 10^2, then the sign, so -125. A leading '.' or ',' as in '.5' reads as 0.5. The
    /// byte ending the number goes back to the stream, but a separator straight after the integer
    /// digits is consumed.
    /// </summary>
    public double ReadDouble()
    {
        // Find first none-space char
        this.SkipWhitespace();
        
        var first = this.ReadBytes(1);

        char ch = Convert.ToChar(first[0]);
        int sign;

        if (ch == '-')
        {
            sign = -1;
        }
        else
        {
            sign = 1;
            if (ch != '+')
            {
                this.WriteBytes(first);
            }
        }

        // Find first character of the float or integer
        this.SkipWhitespace();
        
        var temp = this.ReadBytes(1);

        ch = Convert.ToChar(temp[0]);

        if (ch == '.' || ch == ',')
        {
            // Put the separator back so the integer loop below stops on it and enters the fraction
            // branch.
            this.WriteBytes(temp);

            // No integer digits: read the integer part as a zero.
            temp = new byte[] { (byte)'0' };
        }

        if (!CharClassifier.IsDigitChar(temp[0]))
        {
            throw new Exception(ResourceStrings2.GetString(-923366145));
        }

        var res = temp[0] - CharClassifier.DigitZero;

        // Read integer part
        for (;;)
        {
            // Load character to buffer
            temp = this.ReadBytes(1);
            
            // Check character
            ch = Convert.ToChar(temp[0]);

            if (!CharClassifier.IsDigitChar(temp[0]))
            {
                break;
            }

            // Get current numeric value
            res = res * 10.0 + (temp[0] - CharClassifier.DigitZero);
        }

        // Check what we have in character value
        double a;
        
        if (ch == '.' || ch == ',')
        {
            a = 0.1;
        }
        else
        {
            if (ch == 'e' || ch == 'E')
            {
                // Push 'e' back: the fraction loop reads it again at once, stops without adding
                // digits, and reaches the exponent branch with ch still 'e'.
                this.WriteBytes(temp);
                
                a = 0.1;
            }
            else
            {
                this.WriteBytes(temp);
                return res * sign;
            }
        }

        // Read float part
        for (;;)
        {
            // Load character to buffer
            temp = this.ReadBytes(1);
            
            // Validate character
            ch = Convert.ToChar(temp[0]);

            if (!CharClassifier.IsDigitChar(temp[0]))
            {
                break;
            }
            
            // Add numeric value
            res += (temp[0] - CharClassifier.DigitZero) * a;

            // Save next float position
            a *= 0.1;
        }

        // Check exponent
        if (ch != 'e' && ch != 'E')
        {
            // End of number
            this.WriteBytes(temp);
            return res * sign;
        }

        // Evaluate exponent
        var exp = this.ReadId();
        
        res *= Math.Pow(10, exp);

        return res * sign;
    }

    /// <summary>
    /// Reads two 'x,y' points, the second possibly after whitespace, and passes them to
    /// DwfWhipLogicalBox in the order read.
    /// </summary>
    public DwfWhipLogicalBox ReadBox()
    {
        DwfWhipLogicalPoint upperLeft = this.ReadPoint();

        this.SkipWhitespace();
        
        DwfWhipLogicalPoint lowerLeft = this.ReadPoint();

        return new DwfWhipLogicalBox(upperLeft, lowerLeft);
    }

    /// <summary>
    /// Reads an ASCII 'x,y' pair. ReadId hands back the byte right after x's digits, so the comma
    /// must follow at once; whitespace is allowed only after the comma, where ReadId skips it.
    /// Example: '12, -3' gives (12, -3), while '12 ,3' throws.
    /// </summary>
    public DwfWhipLogicalPoint ReadPoint()
    {
        int y;

        // Read X coordinate.
        var x = this.ReadId();
        
        // Validate character.
        var temp = this.ReadBytes(1);

        if (Convert.ToChar(temp[0]) != ',')
        {
            throw new Exception(ResourceStrings2.GetString(-923366145));
        }

        // Read Y coordinate.
        y = this.ReadId();
        
        return new DwfWhipLogicalPoint(x, y);
    }

    /// <summary>
    /// Reads coordCount binary points whose coordinates are coordLength bits each, decoded by
    /// ByteConverter3. Zero points returns null rather than an empty array, and a negative count
    /// throws. Points come four at a time in one block of eight coordinates, then any remainder one
    /// coordinate at a time. Example: coordCount 6 and coordLength 32 give 4-byte coordinates, one
    /// 32-byte read for four points, then four 4-byte reads.
    /// </summary>
    public DwfWhipLogicalPoint[] ReadPoints(int coordCount, int coordLength)
    {
        // Length of a coordinate in bytes
        var byteLength = coordLength / 8;

        if (coordCount < 0)
        {
            throw new Exception(ResourceStrings2.GetString(-923366145));
        }

        // if empty pointer
        if (coordCount == 0)
        {
            return null;
        }

        var res = new List<DwfWhipLogicalPoint>();

        int cnt = 0;

        // Read by groups of 4
        for (; cnt <= coordCount - 4; cnt += 4)
        {
            // Read from stream
            var inp = this.ReadBytes(byteLength * 8);

            // Position in block
            int pos = 0;

            // Buffer for a single coordinate
            var ba = new byte[byteLength];

            // For each coord
            for (int i = 0; i < 4; i++)
            {
                // Dataset X
                Array.Copy(inp, pos, ba, 0, byteLength);

                // Evaluate X
                int x = ByteConverter3.ReadVariableInt(ba, false);
                pos += byteLength;

                // Dataset Y
                Array.Copy(inp, pos, ba, 0, byteLength);

                // Evaluate Y
                int y = ByteConverter3.ReadVariableInt(ba, false);
                
                pos += byteLength;

                // Make point
                res.Add(new DwfWhipLogicalPoint(x, y));
            }
        }

        // Read the remaining points
        for (; cnt < coordCount; cnt++)
        {
            // Make point
            int x = ByteConverter3.ReadVariableInt(this.ReadBytes(byteLength), false);
            int y = ByteConverter3.ReadVariableInt(this.ReadBytes(byteLength), false);

            res.Add(new DwfWhipLogicalPoint(x, y));
        }

        return res.ToArray();
    }

    /// <summary>
    /// Consumes bytes that CharClassifier calls whitespace and hands the first other byte back, so
    /// the next read starts on it.
    /// </summary>
    public void SkipWhitespace()
    {
        while (true)
        {
            var cdata = this.ReadBytes(1);

            if (!CharClassifier.IsWhitespace(cdata[0]))
            {
                this.WriteBytes(cdata);
                break;
            }
        }
    }

    /// <summary>
    /// The readers here call this to give back bytes they read too far, and they expect the next
    /// ReadBytes to return those bytes first. It does nothing when there is no stream reader.
    /// </summary>
    public void WriteBytes(byte[] value)
    {
        if (this.streamReader == null)
        {
            return;
        }

        this.streamReader.WriteByteArray(value);
    }

    /// <summary>
    /// ReadSize and ReadOffset raise and lower nestingLevel and return the new level; SetOffset
    /// uses them to track parentheses.
    /// </summary>
    public int ReadSize()
    {
        return ++this.nestingLevel;
    }

    public int ReadOffset()
    {
        return --this.nestingLevel;
    }

    /// <summary>
    /// Returns the counter before incrementing it, so the first call gives 0, then 1, 2 and so on.
    /// </summary>
    public int ReadLength()
    {
        return this.lengthCounter++;
    }

    /// <summary>
    /// Skips ahead until a ')' outside single quotes brings nestingLevel down to registerCount or
    /// below; '(' raises the level, a single quote toggles quote mode, and a backslash skips the
    /// next byte. Example: level 1, registerCount 0 and input 'a (b) c)': '(' makes 2, the first
    /// ')' makes 1 and scanning goes on, and the second makes 0 and returns with it consumed.
    /// Double quotes and '{' do not change the scan.
    /// </summary>
    public void SetOffset(int registerCount)
    {
        // Get data
        while (true)
        {
            var cdata = this.ReadBytes(1);
            var ch = Convert.ToChar(cdata[0]);

            // Skip character if one was declared as escape-sequence
            if (this.isEscaped)
            {
                this.isEscaped = false;
                continue;
            }

            switch (ch)
            {
                case '\'':
                {
                    // Switch quote mode
                    this.isInQuote = !this.isInQuote;
                    continue;
                }

                case '(':
                {
                    // If in quote mode - parenthesis is on;
                    if (this.isInQuote)
                    {
                        continue;
                    }

                    // Append register
                    this.ReadSize();
                    continue;

                }

                case ')':
                {
                    // If in quote mode - parenthesis is on;
                    if (this.isInQuote)
                    {
                        continue;
                    }

                    if (this.ReadOffset() > registerCount)
                    {
                        continue;
                    }

                    return;
                }

                case '{':
                {
                    // If in quote mode - parenthesis is on;
                    if (this.isInQuote)
                    {
                        continue;
                    }

                    continue;

                }

                case '\\':
                {
                    // Skip symbol bu declaring it by escape-char
                    this.isEscaped = true;
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// returns generated point of adding new point to previous and saves it as previous
    /// </summary>
    public DwfWhipLogicalPoint TransformPoint(DwfWhipLogicalPoint input)
    {
        // Example: previous (10, 20) and input (3, -5) give (13, 15), which becomes the new
        // previous. Shares previousPoint, which starts at (0, 0), with InversePoint.
        var result = new DwfWhipLogicalPoint();
        result.X = this.previousPoint.X + input.X;
        result.Y = this.previousPoint.Y + input.Y;
        this.previousPoint = result;
        return result;
    }

    /// <summary>
    /// returns generated point of subtraction of previous point from new point and saves it as previous
    /// </summary>
    public DwfWhipLogicalPoint InversePoint(DwfWhipLogicalPoint input)
    {
        // Example: previous (10, 20) and input (13, 15) give (3, -5); the input, not the result,
        // becomes the new previous, so absolute points turn into the deltas that TransformPoint
        // turns back.
        var result = new DwfWhipLogicalPoint(input.X - this.previousPoint.X, input.Y - this.previousPoint.Y);
        this.previousPoint = input;
        return result;
    }

    /// <summary>
    /// Reads one object and updates parser state from it. A null from ReadObject passes through
    /// every Apply step without effect and ends the loop in ReadObjects. A MaterializedWhipObject2
    /// ends that loop too: it still goes through every Apply step but is not returned.
    /// </summary>
    private DwfWhipObject ReadNextObject()
    {
        if (this.currentObject != null)
        {
            var unusedFlag = this.currentObject.IsMaterialized;
            this.currentObject = null;
        }

        this.reader.ReadFrom(this, false);
            
        this.currentObject = this.reader.ReadObject(this.GetHeader());

        if (this.currentObject != null)
        {
            this.currentObject.ReadBody(this.reader, this);
            this.currentObject.AfterRead(this, null);
        }

        // Each step acts only on its own object type; drawables take the color, visibility, layer,
        // font and group left by earlier objects in the stream.
        this.ApplyStyle(this.currentObject);
        this.ApplyViewPort(this.currentObject);
        this.ApplyVersion(this.currentObject);
        this.ApplyVisibility(this.currentObject);
        this.ApplyColor(this.currentObject);
        this.ApplyDrawingAttributes(this.currentObject);
        this.ApplyFont(this.currentObject);
        this.ApplyTextFont(this.currentObject);
        this.ApplyLayer(this.currentObject);

        if (this.currentObject is MaterializedWhipObject2)
        {
            // A materialized object ends the sequence
            this.currentObject = null;
        }

        return this.currentObject;
    }

    /// <summary>
    /// Tracks the current viewport. A viewport with no contours is a reference: if named, the
    /// stored viewport of that name becomes current and the new object copies its data through
    /// MakeBaseOn; if unnamed, no viewport is current. A viewport with contours is a full
    /// definition, stored or replaced under its name if it has one, and becomes current. A
    /// reference to a name not stored yet throws KeyNotFoundException from the dictionary.
    /// </summary>
    private void ApplyViewPort(DwfWhipObject eav)
    {
        var vp = eav as DwfWhipViewPort;
        
        if (vp != null)
        {
            this.SetCurrentViewPort(vp);
                            
            // A viewport with a material property replaces the group that ApplyDrawingAttributes
            // attaches to later drawables.
            if (vp.MaterialProperty() != null)
            {
                this.currentGroup = vp.MaterialProperty();
            }

            // Check whether there is any information about contours left in stream
            if (vp.ContourSet == null || vp.ContourSet.ContourNumber == 0)
            {
                // If not then what we have read is just a reference to already placed viewport or nothing to read
                if (!string.IsNullOrEmpty(vp.Name.AsciiString))
                {
                    this.SetCurrentViewPort(this.viewPorts[vp.Name.AsciiString]);

                    // Set data for I-th viewport from (I-1)-th contour set
                    vp.MakeBaseOn(this.GetCurrentViewPort());
                }
                else
                {
                    this.SetCurrentViewPort(null);
                }

                return;
            }

            // Otherwise we have read completely another viewport: add/replace it by key name
            if (!string.IsNullOrEmpty(vp.Name.AsciiString))
            {
                if (this.viewPorts.ContainsKey(vp.Name.AsciiString))
                {
                    this.viewPorts[vp.Name.AsciiString] = vp;
                }
                else
                {
                    this.viewPorts.Add(vp.Name.AsciiString, vp);
                }
            }

            this.SetCurrentViewPort(vp);
        }
    }

    /// <summary>
    /// On a group object, starts a new ModelHolder named after the group header's string with the
    /// group body as its model, and makes the group current so later drawables get it as their
    /// material property.
    /// </summary>
    internal void ApplyStyle(DwfWhipObject whobj)
    {
        var ivpaw = whobj as DwfWhipGroup;

        if (ivpaw != null)
        {
            // Make new state
            this.SetState(new ModelHolder());

            // Copy the group name and body
            this.GetState().SetName(ivpaw.GetHeader().AsciiString);
            this.GetState().SetModel(ivpaw.GetBody());

            // Set viewport-specific material properties
            this.currentGroup = ivpaw;
        }
    }

    /// <summary>
    /// Copies the version fields into the header's first object, which ReadIndex consults to choose
    /// its byte order.
    /// </summary>
    private void ApplyVersion(DwfWhipObject whobj)
    {
        var gausa1 = whobj as WhipVersionObject;

        if (gausa1 != null)
        {
            this.GetHeader().GetFirstObject().SetMajor(gausa1.Major());
            this.GetHeader().GetFirstObject().SetMinor(gausa1.Minor());
            this.GetHeader().GetFirstObject().SetPayload(gausa1.Payload());
        }
    }

    /// <summary>
    /// A FlagAttribute sets visibility for every later drawable until the next one; the default is
    /// visible.
    /// </summary>
    private void ApplyVisibility(DwfWhipObject whobj)
    {
        var rndObj = whobj as FlagAttribute;

        if (rndObj != null)
        {
            this.isVisible = rndObj.GetFlag();
        }
    }

    /// <summary>
    /// The current color starts as black and changes only on IndexedColorAttribute objects.
    /// </summary>
    private void ApplyColor(DwfWhipObject whobj)
    {
        var color = whobj as IndexedColorAttribute;
        
        if (color != null)
        {
            this.currentColor = color.GetColorValue();
        }
    }

    /// <summary>
    /// Drawables get the number of the latest layer object, 0 before any. A named layer is appended
    /// to Layers each time it appears, so a repeated name is listed again; unnamed layers still
    /// change the current number.
    /// </summary>
    private void ApplyLayer(DwfWhipObject whobj)
    {
        if (whobj is DwfWhipDrawable)
        {
            (whobj as DwfWhipDrawable).LayerIndex = this.currentLayer;
        }
        else
        {
            var layer = whobj as DwfWhipLayer;
            
            if (layer == null)
            {
                return;
            }

            this.currentLayer = layer.Number;

            // Store all layers with names (ignore all others)
            if (!string.IsNullOrEmpty(layer.Name.AsciiString))
            {
                this.Layers.Add(layer);
            }
        }
    }

    /// <summary>
    /// Line weight and style are taken from the header when each drawable passes here, while color,
    /// visibility and group come from state set by earlier objects.
    /// </summary>
    private void ApplyDrawingAttributes(DwfWhipObject whobj)
    {
        var drw = whobj as DwfWhipDrawable;
        
        if (drw != null)
        {
            drw.SetColor(this.currentColor);
            drw.IsVisible = this.isVisible;
            drw.LineWeight = this.GetHeader().GetLineWeight();
            drw.LineStyle = this.GetHeader().GetLineStyle();
            drw.SetMaterialProperty(this.currentGroup);
        }
    }

    /// <summary>
    /// A new font takes any missing Rotation, Height or Name from the current font, then becomes
    /// current itself. Example: a font with height 10 and rotation 0, followed by one giving only a
    /// name, yields a second font with height 10 and rotation 0.
    /// </summary>
    private void ApplyFont(DwfWhipObject whobj)
    {
        var fnt = whobj as DwfWhipFont;
        
        if (fnt != null)
        {
            if (this.currentFont != null)
            {
                if (fnt.Rotation == null)
                {
                    fnt.Rotation = this.currentFont.Rotation;
                }

                if (fnt.Height == null)
                {
                    fnt.Height = this.currentFont.Height;
                }
            }

            if (fnt.Name == null && this.currentFont != null && this.currentFont.Name != null)
            {
                fnt.Name = this.currentFont.Name;
            }
            
            this.currentFont = fnt;
        }
    }

    /// <summary>
    /// Text gets the current font object itself; before any font is read, the text's own Font is
    /// left unchanged.
    /// </summary>
    private void ApplyTextFont(DwfWhipObject whobj)
    {
        var txt = whobj as DwfWhipText;
        
        if (txt != null)
        {
            if (this.currentFont != null)
            {
                txt.Font = this.currentFont;
            }
        }
    }

    /// <summary>
    /// Collects objects until ReadNextObject returns null; CollectVisibleDrawables only iterates
    /// the list.
    /// </summary>
    private List<DwfWhipObject> ReadObjects()
    {
        var groupList = new List<DwfWhipObject>();
        DwfWhipObject obj;
        
        while ((obj = this.ReadNextObject()) != null)
        {
            groupList.Add(obj);
        }

        return groupList;
    }

    /// <summary>
    /// Copies the whole input, from its start, into memory while holding a lock on the stream,
    /// which leaves the caller's stream at its end.
    /// </summary>
    private void Initialize(Stream vector)
    {
        if (vector == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923368976));
        }

        var ms = new MemoryStream();
        lock (vector)
        {
            vector.Seek(0, SeekOrigin.Begin);
            vector.CopyTo(ms);
        }

        this.SetComplete(false);

        // Rewind the copy so parsing starts at its first byte.
        ms.Seek(0, SeekOrigin.Begin);

        var newDepot = new BufferedStreamReader(ms);

        // All access to file must be done using file depot .
        this.decompressionOwner = newDepot;
        this.streamReader = newDepot;

        // Global object for change the properties and data while reading;
        this.reader = new WhipReader();

        this.SetHeader(new WhipStyleContext(38));
    }

    private readonly List<DwfWhipDrawable> visibleDrawables = new List<DwfWhipDrawable>();
    private DwfWhipViewPort viewPort;

    private bool isComplete;

    // Saves current object during loading.
    private DwfWhipObject currentObject;

    // Characters of the string being read.
    private List<char> chars = new List<char>();
    /// <summary>
    /// Streams with a version below this store color bytes in the older order handled by ReadIndex.
    /// </summary>
    private static readonly int RgbOrderVersion = 33;
    private WhipReader reader;
    private IStreamReader2 streamReader;
    private DecompressionOwner decompressionOwner;
    /// <summary>
    /// Base point for TransformPoint and InversePoint; starts at (0, 0).
    /// </summary>
    private DwfWhipLogicalPoint previousPoint = new DwfWhipLogicalPoint();
    private int currentColor = Color.Black.ToArgb();
    private bool isVisible = true;
    /// <summary>
    /// isEscaped, isInQuote and quoteChar persist between calls and are shared by ReadString and
    /// SetOffset.
    /// </summary>
    private bool isEscaped;
    private bool isInQuote;
    /// <summary>
    /// Parenthesis depth kept by ReadSize, ReadOffset and SetOffset.
    /// </summary>
    private int nestingLevel;
    private int lengthCounter;
    private byte quoteChar;

    private DwfWhipFont currentFont;
    private int currentLayer;
    /// <summary>
    /// Full viewport definitions by name, used by ApplyViewPort to resolve viewport references.
    /// </summary>
    private readonly Dictionary<string, DwfWhipViewPort> viewPorts = new Dictionary<string, DwfWhipViewPort>();
    public List<DwfWhipLayer> Layers = new List<DwfWhipLayer>();
    private bool isRasterImage;
    /// <summary>
    /// The latest group or viewport material property, attached to each later drawable.
    /// </summary>
    private DwfWhipGroup currentGroup;
    private ModelHolder state;

    private WhipStyleContext header;
    private Stack<DwfWhipContourSet> contourSets;
    private DwfWhipViewPort currentViewPort;
}
