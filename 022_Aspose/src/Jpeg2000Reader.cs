/*
 * Opens a JPEG 2000 stream by sniffing its first 12 bytes to choose between a Jp2 container and a
 * J2K codestream, then builds the matching decoder and resets its header state. The constructor
 * order matters. DetectCodec must set codec before CreateDecoder reads it, and the decoder must
 * exist before InitializeState reaches its cached state.
 */
using System;
using System.IO;
using Aspose.PSD.FileFormats.Jpeg2000;

internal sealed class Jpeg2000Reader
{
    private readonly Jpeg2000Codec codec;
    private Stream stream;
    private Jpeg2000DecoderBase decoder;

    public Jpeg2000Reader(Stream stream)
    {
        this.stream = stream;
        DetectCodec(stream, true, out codec);
        this.SetDecoder(CreateDecoder());
        InitializeState();
    }

    /// <summary>
    /// Runs the sniffing constructor first, then replaces the freshly zeroed header with the
    /// caller's state.
    /// </summary>
    public Jpeg2000Reader(Stream stream, NumericState state) : this(stream)
    {
        this.Decoder().GetCachedState().DrawOptions().SetHeader(state);
    }

    public Jpeg2000DecoderBase Decoder()
    {
        return decoder;
    }

    public void SetDecoder(Jpeg2000DecoderBase value)
    {
        decoder = value;
    }

    public NumericState GetParameters()
    {
        RenderContext2 context = this.Decoder().GetCachedState();
        return context.DrawOptions().Header();
    }

    /// <summary>
    /// Seeks to 0, reads 12 bytes and seeks back to 0, so the stream must be seekable and is left
    /// at its start. The data counts as Jp2 when all 12 bytes match jp2Signature, or when the first
    /// four match jp2Marker or 0, 0, 0, 12. It counts as J2K when the first four match
    /// codestreamMarker. Otherwise the method throws if throwOnUnknown is set, or returns false
    /// with codec left as J2K.
    /// </summary>
    public static bool DetectCodec(Stream stream, bool throwOnUnknown, out Jpeg2000Codec codec)
    {
        byte[] prefix, header, lengthPrefix;
        byte[] jp2Signature = new byte[] { 0, 0, 0, 12, 106, 80, 32, 32, 13, 10, 135, 10 };
        byte[] jp2Marker = new byte[] { 13, 10, 135, 10 };
        byte[] codestreamMarker = new byte[] { 255, 79, 255, 81 };

        lengthPrefix = new byte[4];
        lengthPrefix[3] = 12;
        byte[] boxLength = lengthPrefix;
        codec = Jpeg2000Codec.J2K;
        Jpeg2000Codec? detected = default(Jpeg2000Codec?);
        stream.Seek(0L, SeekOrigin.Begin);
        header = new byte[12];
        stream.Read(header, 0, 12);
        stream.Seek(0L, SeekOrigin.Begin);
        prefix = new byte[4];
        System.Array.Copy(header, prefix, 4);
        if (ByteComparer.BytesEqual(header, jp2Signature) || ByteComparer.BytesEqual(prefix, jp2Marker) || ByteComparer.BytesEqual(prefix, boxLength))
        {
            detected = Jpeg2000Codec.Jp2;
        }
        else if (ByteComparer.BytesEqual(prefix, codestreamMarker))
        {
            detected = Jpeg2000Codec.J2K;
        }
        else
        {
            if (throwOnUnknown && !detected.HasValue)
            {
                throw new Exception(StringTable.DecodeString(2109618783));
            }
            return false;
        }
        if (detected.HasValue)
        {
            codec = detected.Value;
            return true;
        }
        return false;
    }

    private Jpeg2000DecoderBase CreateDecoder()
    {
        switch (codec)
        {
            case Jpeg2000Codec.J2K:
                return new PermissiveValidator();
            case Jpeg2000Codec.Jp2:
                return new ExtendedPropertyReader();
            default:
                throw new Jpeg2000CustomException(StringTable.DecodeString(2109618572));
        }
    }

    private void InitializeState()
    {
        RenderContext2 context = this.Decoder().GetCachedState();
        if (context.DrawOptions() == null)
        {
            context.SetDrawOptions(new TiffDirectory2());
        }
        context.DrawOptions().SetHeader(new NumericState());
        NumericState state = context.DrawOptions().Header();
        state.SetGreen(0);
        state.SetRed(0);
    }
}
