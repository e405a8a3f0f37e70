/// <summary>
/// Loads a TextFont3 from an entry stream in a fixed order. It reads a short header, then tables,
/// then an image body located by run bounds, then index and palette data. When IsBold is true, it
/// also reads a set of extra image bodies and a buffer. All the helper readers share the one
/// stream, so each step depends on the position left by the previous step or set by SeekTo.
/// </summary>
internal sealed class DocumentLoader4
{
    private EntryStreamReader _reader;

    private TextFont3 _font;

    private byte _headerSize;

    private TableWriter3 _tableWriter;

    private ImageDataWriter4 _imageWriter;

    private IndexTableDecoder _indexDecoder;

    private PaletteFiller _paletteFiller;

    private BufferWriter2 _bufferWriter;

    public DocumentLoader4(EntryStreamReader stream, TextFont3 container)
    {
        _reader = stream;
        _font = container;
        _tableWriter = new TableWriter3(stream);
        _imageWriter = new ImageDataWriter4(this, stream);
        _indexDecoder = new IndexTableDecoder(container, stream);
        _paletteFiller = new PaletteFiller(container, stream);
        _bufferWriter = new BufferWriter2(container, stream);
    }

    public TextFont3 Load()
    {
        // The first, second and fourth reads only advance the stream; the third byte is the header
        // size that SeekTo then jumps to.
        _reader.ReadByteOrThrow();
        _reader.ReadByteOrThrow();
        _headerSize = _reader.ReadByteOrThrow();
        _reader.ReadByteOrThrowCopy();
        _reader.SeekTo(_headerSize);
        _font.ajpz().fjbi().bbds(_headerSize);
        _tableWriter.WriteTables(_font.ajpz().fjbk());
        _tableWriter.WriteTables(_font.ajpz().fjbl());
        _tableWriter.WriteTables(_font.ajpz().fjbm());
        _tableWriter.WriteTables(_font.ajpz().fjbn());
        _font.ajqd(new ImageResources(true));
        int offset;
        int length;
        _font.ajpz().fjbl().FindRunBounds(0, out offset, out length);
        _imageWriter.WriteBody(_font.ajqc(), _font.ajpz().fjbl().GetData(), offset, length);
        _reader.SeekTo(_font.ajqc().Colors.cbdh);
        _tableWriter.WriteTables(_font.ajpz().fjbo());
        _indexDecoder.Decode(_font.ajpz().fjbq());
        if (!_font.IsBold())
        {
            _paletteFiller.FillPalette(_font.ajpz().fjbr());
        }
        if (_font.IsBold())
        {
            _reader.SeekTo(_font.ajqc().Colors.cbdw);
            _tableWriter.WriteTables(_font.ajpz().fjbp());
            _font.ajqb(new ImageResources[_font.ajpz().fjbp().GetCount()]);
            // The body of entry i spans from run i to the next nonzero run in fjbp's data.
            for (int i = 0; i < _font.ajpz().fjbp().GetCount(); i++)
            {
                _font.ajqa()[i] = new ImageResources(false);
                _font.ajpz().fjbp().FindRunBounds(i, out offset, out length);
                _imageWriter.WriteBody(_font.ajqa()[i], _font.ajpz().fjbp().GetData(), offset, length);
            }
            _bufferWriter.WriteBuffer(_font.ajpz().fjbj());
        }
        _font.ajpz().fjbi().bbdq(ComputeLimit((ushort)_font.ajpz().fjbn().GetCount()));
        return _font;
    }

    /// <summary>
    /// Returns 0 when cbcy is 1; otherwise the result depends on count. For example, 1000 gives
    /// 107, 5000 gives 1131 and 40000 gives 32768.
    /// </summary>
    internal int ComputeLimit(ushort count)
    {
        int limit;
        if (_font.ajqc().Colors.cbcy == 1)
        {
            limit = 0;
        }
        else if (count < 1240)
        {
            limit = 107;
        }
        else if (count < 33900)
        {
            limit = 1131;
        }
        else
        {
            limit = 32768;
        }
        return limit;
    }
}
