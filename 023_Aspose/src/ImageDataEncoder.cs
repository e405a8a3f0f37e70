/*
 * Encodes image data through a Compressor, collecting each byte it returns in an EncoderState2,
 * and exposes the collected bytes through GetData after Finish. Reset discards earlier output and
 * builds a fresh compressor. Initialize then creates the state from the current ColorType, so
 * ColorType must be set before initialization. ProcessRow passes the base's buffered entry at the
 * given index through the compressor. Finish copies the collected bytes, skipping a leading count
 * taken from the base stream.
 */
using System;
using System.Text;

internal sealed class ImageDataEncoder : ChunkedStream, IEncoderState
{
    private byte[] data;

    private EncoderState2 state;

    private Compressor compressor;

    private int colorType;

    private int bitDepth;

    public ImageDataEncoder(StreamOptions dictionary, ChunkedStream outputStream)
        : base(dictionary, outputStream)
    {
        t(true);
        // The four-entry fen and ten-entry fem tables are base-class fields, filled here with
        // ASCII bytes of cached resource strings.
        fen = new byte[][]
        {
            Encoding.ASCII.GetBytes(ResourceCache.Lookup(596711180)),
            Encoding.ASCII.GetBytes(ResourceCache.Lookup(596711282)),
            Encoding.ASCII.GetBytes(ResourceCache.Lookup(596733305)),
            Encoding.ASCII.GetBytes(ResourceCache.Lookup(596733296))
        };
        fem = new byte[][]
        {
            Encoding.ASCII.GetBytes(ResourceCache.Lookup(596711096)),
            Encoding.ASCII.GetBytes(ResourceCache.Lookup(596711087)),
            Encoding.ASCII.GetBytes(ResourceCache.Lookup(596711058)),
            Encoding.ASCII.GetBytes(ResourceCache.Lookup(596711064)),
            Encoding.ASCII.GetBytes(ResourceCache.Lookup(596710644)),
            Encoding.ASCII.GetBytes(ResourceCache.Lookup(596710542)),
            Encoding.ASCII.GetBytes(ResourceCache.Lookup(596710553)),
            Encoding.ASCII.GetBytes(ResourceCache.Lookup(596710544)),
            Encoding.ASCII.GetBytes(ResourceCache.Lookup(596711054)),
            Encoding.ASCII.GetBytes(ResourceCache.Lookup(596711162))
        };
    }

    public byte[] GetData()
    {
        return data;
    }

    public int BitDepth
    {
        get
        {
            return bitDepth;
        }
        set
        {
            bitDepth = value;
        }
    }

    public int ColorType
    {
        get
        {
            return colorType;
        }
        set
        {
            colorType = value;
        }
    }

    public override void Reset()
    {
        // Clearing data makes GetData return null until the next Finish completes.
        data = null;
        state = null;
        compressor = new Compressor(CompressionMode2.Default);
        base.Reset();
    }

    protected override void ProcessRow(int valueIndex)
    {
        byte b = compressor.d(fep[valueIndex]);
        state.d(b);
        base.ProcessRow(valueIndex);
    }

    protected override void Initialize()
    {
        base.Initialize();
        state = new EncoderState2(((IEncoderState)this).ColorType);
    }

    protected override void Finish()
    {
        // The output length is the state's collected count minus base.d().low(), which is also the
        // source offset; 120 collected with low 20 copies 100 bytes starting at offset 20.
        data = new byte[state.liw() - base.d().low()];
        Array.Copy(state.d(), base.d().low(), data, 0, state.liw() - base.d().low());
        base.Finish();
    }
}
