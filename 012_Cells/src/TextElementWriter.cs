/// <summary>
/// Wraps a MarkupWriter built for a stream and encoding, and forwards element, text and formatting
/// calls to it. Text and name/value values first pass through Sanitize. Sanitize returns the input
/// unchanged when every code point is allowed; otherwise it rebuilds the string without the
/// disallowed ones, using one StringBuilder that is reused across calls. The attribute helpers
/// combine WriteStart, WriteText and NewLine, optionally skipping empty strings or dates in year 1.
/// </summary>
internal sealed class TextElementWriter
{
    /// <summary>
    /// 使用的文本写入器。
    /// </summary>
    private readonly MarkupWriter writer;

    /// <summary>
    /// 字符串生成器，用于在转义字符串时使用。
    /// </summary>
    private readonly System.Text.StringBuilder escapingSb;

    /// <summary>
    /// 使用一个 <paramref name="stream"/> 和 一个字符编码 和 指定是否 生成字符串 来初始化 <seealso cref="TextElementWriter"/> 类的新实例。
    /// </summary>
    /// <param name="stream">流。</param>
    /// <param name="encoding">字符编码。</param>
    /// <param name="generateString">指定是否生成字符串。</param>
    public TextElementWriter(System.IO.Stream stream, System.Text.Encoding encoding, bool generateString)
    {
        // When the encoding's code page is 65000 and the encoding reports no preamble, the bytes
        // from Codes.GetTable are written to the stream first. This happens before the text writer
        // is created, so they come ahead of all markup.
        if (encoding.CodePage == 65000)
        {
            byte[] preamble = encoding.GetPreamble();
            if (preamble.Length == 0)
            {
                preamble = Codes.GetTable();
                stream.Write(preamble, 0, preamble.Length);
            }
        }

        writer = StreamFactory.CreateTextWriter(stream, encoding);
        // 0x800 (2048) is only the starting capacity. The builder grows for longer strings, and
        // Sanitize clears it rather than allocating a new one.
        escapingSb = new System.Text.StringBuilder(0x800);

        if (generateString)
        {
            // Only when generateString is true does the writer receive SavedState.Indented and a
            // tab character through thg.
            writer.thg(SavedState.Indented);
            writer.thg('\t');
        }
    }

    /// <summary>
    /// 返回一个文本写入器。
    /// </summary>
    public MarkupWriter GetOutput()
    {
        return writer;
    }

    /// <summary>
    /// 开始写入新元素。
    /// </summary>
    [ToggleAttribute(true)]
    public void BeginElement(string name)
    {
        // thj(true) is called before the element name is passed to thj, so this differs from
        // WriteStart by that one extra call.
        writer.thj(true);
        WriteStart(name);
    }

    /// <summary>
    /// 结束当前元素。
    /// </summary>
    [ToggleAttribute(true)]
    public void CloseAll()
    {
        // The order is thh(), thj() and then thk(), all on the same writer.
        writer.thh();
        writer.thj();
        writer.thk();
    }

    /// <summary>
    /// 开始写入新元素。
    /// </summary>
    [ToggleAttribute(true)]
    public void WriteStart(string name)
    {
        writer.thj(name);
    }

    [ToggleAttribute(true)]
    public void NewLine()
    {
        writer.thh();
    }

    [ToggleAttribute(true)]
    public void NewLineAfter(string name)
    {
        writer.thh();
    }

    [ToggleAttribute(true)]
    public void Indent()
    {
        writer.thg();
    }

    [ToggleAttribute(true)]
    public void IndentAfter(string name)
    {
        writer.thg();
    }

    [ToggleAttribute(true)]
    public void WriteRawText(string text)
    {
        writer.thl(text);
    }

    /// <summary>
    /// 写入元素。
    /// </summary>
    public void WriteAttribute(string name, string value)
    {
        // The output sequence is thj(name), then thh with the sanitized value, then thh(), in that
        // order.
        WriteStart(name);
        WriteText(value);
        NewLine();
    }

    /// <summary>
    /// 值不为空时写入元素。
    /// </summary>
    public void WriteAttributeIfNotEmpty(string name, string value)
    {
        // Null or empty values write nothing at all, not even the element name.
        if (IoUtil.IsNotNullOrEmpty(value))
        {
            WriteAttribute(name, value);
        }
    }

    /// <summary>
    /// 写入日期元素。
    /// </summary>
    public void WriteDateAttribute(string name, System.DateTime value)
    {
        // A year of 1 is skipped. For example, default(DateTime) is 0001-01-01 and produces no
        // element.
        if (value.Year > 1)
        {
            WriteAttribute(name, StringConverter.FormatDateTime(value));
        }
    }

    /// <summary>
    /// 写入文本。
    /// </summary>
    [ToggleAttribute(true)]
    public void WriteText(string attributeValue)
    {
        writer.thh(Sanitize(attributeValue));
    }

    /// <summary>
    /// 写入名称和值。
    /// </summary>
    [ToggleAttribute(true)]
    public void WriteElement(string attributeName, string attributeValue)
    {
        writer.thh(attributeName, Sanitize(attributeValue));
    }

    /// <summary>
    /// 清除字符串中的非法字符。
    /// </summary>
    public string Sanitize(string stringToEscape)
    {
        // When nothing needs removing, the same string instance is returned without any copying.
        if (!ContainsInvalidChars(stringToEscape))
        {
            return stringToEscape;
        }

        // The shared builder is cleared first, so leftovers from an earlier call cannot leak in.
        escapingSb.Length = 0;
        foreach (IndexRange2 cd in CharMapper.qsj().qsj(stringToEscape))
        {
            if (IsValidChar(cd.Start))
            {
                escapingSb.Append(CharMapper.qsj().qsk(cd.Start));
            }
        }

        return escapingSb.ToString();
    }

    /// <summary>
    /// 判断字符串中是否含有非法字符。
    /// </summary>
    private static bool ContainsInvalidChars(string source)
    {
        // Null or empty input counts as having no invalid characters, so Sanitize returns it as
        // given, and null stays null.
        if (!IoUtil.IsNotNullOrEmpty(source))
        {
            return false;
        }

        foreach (IndexRange2 cd in CharMapper.qsj().qsj(source))
        {
            if (!IsValidChar(cd.Start))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 判断是否是合法字符。
    /// </summary>
    private static bool IsValidChar(int value)
    {
        // These are the ranges of the XML 1.0 Char production. Surrogate values 0xD800–0xDFFF,
        // 0xFFFE, 0xFFFF and controls below 0x20 other than tab, LF and CR are rejected. For
        // example, 0x1F fails while 0x20 passes.
        if (value == 0x09 ||  // 表格字符。
            value == 0x0A ||  // 换行符。
            value == 0x0D ||  // 回车符。

            (value >= 0x20 && value <= 0xD7FF) ||
            (value >= 0xE000 && value <= 0xFFFD) ||
            (value >= 0x10000 && value <= 0x10FFFF))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Because of Conditional("DEBUG"), calls to these methods are kept only in builds that define
    /// DEBUG.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    private static void VerifyBalanced()
    {
    }

    [System.Diagnostics.Conditional("DEBUG")]
    private static void VerifyEnd(string name)
    {
    }

    [System.Diagnostics.Conditional("DEBUG")]
    private static void VerifyEndTag(string name)
    {
    }
}
