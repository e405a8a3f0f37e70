/// <summary>
/// Reader implementation that provides access to code-value pairs of an ASCII file.
/// </summary>
[Label]
internal sealed class TagValueReader : IPageContainer
{
    private System.IO.TextReader _textReader;

    private readonly System.IO.Stream _stream;

    private int _curCode;

    private bool _undoRead;

    private ChannelSettings _context;

    private CodePage2 _encoding;

    /// <summary>
    /// Initializes a new instance of the <see cref="TagValueReader"/> class.
    /// </summary>
    /// <param name="stream">stream containing the file.</param>
    /// <param name="context">Reading context.</param>
    public TagValueReader(System.IO.Stream stream, ChannelSettings context)
    {
        this._stream = stream;
        this._context = context;

        // The secondary code page from the context is kept so that SetSection can later replace
        // it, unless it is already UTF-8.
        _encoding = context.GetSecondary();

        // Code page 28591 maps each byte to one char, so the raw bytes of a line survive;
        // DecodeString turns them back into bytes for the real decoding.
        this._textReader = new System.IO.StreamReader(stream, System.Text.Encoding.GetEncoding(28591));
        this._undoRead = false;
    }

    /// <summary>
    /// Gets the type of the reader.
    /// </summary>
    /// <returns>The type of the reader.</returns>
    public DumpFormat GetContent()
    {
        return DumpFormat.Ascii;
    }

    public void Clear()
    {
    }

    /// <summary>
    /// Read a code-value pair from the stream.
    /// </summary>
    /// <returns>Tag value.</returns>
    public CadEntityValue GetHeader()
    {
        // When the last call read one code too many, that code is still in _curCode and is reused
        // instead of reading a new line.
        if (!this._undoRead)
        {
            this.ReadCode();
        }
        else
        {
            this._undoRead = false;
        }

        // The kind of value, and so how the value line is read, depends only on the numeric code.
        CadEntityKind tag = CadAttributeFactory.GetTag(this._curCode);

        switch (tag)
        {
            case CadEntityKind.DwfString:
                int beginCode = this._curCode;
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // Consecutive lines with the same string code are joined into one value. Reading
                // past them consumes the next code, so _undoRead is set to hand that code to the
                // next call.
                do
                {
                    string data = this._textReader.ReadLine();
                    sb.Append(data);
                    this.ReadCode();
                }
                while (this._curCode == beginCode);

                this._undoRead = true;
                return new CadEntityValue(beginCode, sb.ToString());
            case CadEntityKind.DwfBinaryData:
            case CadEntityKind.DwfHandle:
            case CadEntityKind.DwfChar:
                string chars = this._textReader.ReadLine();
                string value = this.DecodeString(chars);
                return new CadEntityValue(this._curCode, value);
            // An xdata sentinel pair is consumed and dropped, and the pair after it is returned in
            // its place. Many sentinels in a row recurse once per pair.
            case CadEntityKind.DwfXDataSentinel:
                string dummy = this._textReader.ReadLine();
                return this.GetHeader(); // skip xdata code and get next tag

            default:
                string rv = this._textReader.ReadLine();
                return new CadEntityValue(this._curCode, rv);
        }
    }

    /// <summary>
    /// Read a code-value pair from the stream.
    /// </summary>
    /// <returns>Tag value, or null when no valid code can be read.</returns>
    public CadEntityValue GetFooter()
    {
        if (!this._undoRead)
        {
            if (!this.TryReadCode())
            {
                return null;
            }
        }
        else
        {
            this._undoRead = false;
        }

        CadEntityKind tag = CadAttributeFactory.GetTag(this._curCode);

        switch (tag)
        {
            case CadEntityKind.DwfString:
                int beginCode = this._curCode;
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                do
                {
                    string data = this._textReader.ReadLine();
                    sb.Append(data);
                    // A failed code read inside a joined string drops the text gathered so far.
                    if (!this.TryReadCode())
                    {
                        return null;
                    }
                }
                while (this._curCode == beginCode);

                this._undoRead = true;
                return new CadEntityValue(beginCode, sb.ToString());
            case CadEntityKind.DwfBinaryData:
            case CadEntityKind.DwfHandle:
            case CadEntityKind.DwfChar:
                string chars = this._textReader.ReadLine();
                string value = this.DecodeString(chars);
                return new CadEntityValue(this._curCode, value);

            default:
                string rv = this._textReader.ReadLine();
                return new CadEntityValue(this._curCode, rv);
        }
    }

    public void SetSection(CodePage2 encoding)
    {
        // Once the encoding is UTF-8, later section encodings never override it.
        if (_encoding != CodePage2.Utf8)
        {
            _encoding = encoding;
        }
    }

    /// <summary>
    /// Read a code from the stream.
    /// </summary>
    /// <exception cref="DxfImageException">Invalid tag code</exception>
    private void ReadCode()
    {
        // A missing line (null at end of stream) also fails to parse and throws.
        if (!int.TryParse(this._textReader.ReadLine(), out this._curCode))
        {
            throw new DxfImageException(StringTable.GetString(1522672057));
        }
    }

    /// <summary>
    /// Try read a key from the stream.
    /// </summary>
    /// <returns>True when a code was read.</returns>
    private bool TryReadCode()
    {
        if (!int.TryParse(this._textReader.ReadLine(), out this._curCode))
        {
            return false;
        }

        return true;
    }

    private string DecodeString(string txt)
    {
        return EscapedTextDecoder.DecodeText(System.Text.Encoding.GetEncoding(28591).GetBytes(txt), _encoding, _context.GetPrimary(),
            _context.GetOverlay(), _context.GetEnabled());
    }
}
