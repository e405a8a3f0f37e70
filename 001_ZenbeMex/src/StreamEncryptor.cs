/*
 * Part handler that keeps validated flags and a byte holder chosen by those flags, and moves the
 * holder's bytes to and from streams. Snapshot writes flags, then holder data, then an ArrayHelper
 * header into a fresh buffer; Submit(Stream) reads flags and data through a tee that records the
 * consumed bytes for CopyHeader. byteHolder is assigned only in those two methods, so one of them
 * must run before Stream, Reset(Stream) or Clear.
 */
using System;

internal sealed class StreamEncryptor : PartHandler
{
    protected FlagSet3 flags;
    protected IDataCodec codec;
    protected IRecordLookup recordLookup;
    protected IByteHolder byteHolder;

    public StreamEncryptor(int type) : this(type, null) { }

    /// <summary>
    /// CheckType runs as the base constructor argument, so only types 17 and 19 reach the base; any
    /// other value throws ArgumentException.
    /// </summary>
    public StreamEncryptor(int type, FlagSet3 flagSet) : base(CheckType(type))
    {
        flags = flagSet;
    }

    private static int CheckType(int type)
    {
        if (type != 17 && type != 19)
            throw new ArgumentException(StringTable2.Lookup(-2077843901), StringTable2.Lookup(-2077843805));

        return type;
    }

    public override void Submit()
    {
        throw new CodecException2(80);
    }

    public override void Submit(IResultProvider provider)
    {
        codec = ArrayHelper.GetCodec(provider);
    }

    public override void Submit(ContentEncryptor encryptor)
    {
        recordLookup = encryptor.GetLookup(0);
    }

    public override bool IsReady()
    {
        return true;
    }

    public override byte[] Snapshot()
    {
        SourceStream2 output = new SourceStream2();
        ValueValidator2.WriteValidated(flags, output);
        // The holder must exist before StoreStream, which writes its Data().
        byteHolder = Options.GetRegistry().Find(flags).CreateHolder();
        this.StoreStream(output);
        ArrayHelper.WriteHeader(Options, codec, null, output);
        return output.ToArray();
    }

    public override void Submit(System.IO.Stream input)
    {
        SourceStream2 header = new SourceStream2();
        System.IO.Stream tee = new TeeStream(input, header);
        flags = ValueValidator2.ReadValidated(Options, tee);
        var data = ArrayHelper.ReadBytes(tee, 1);
        // CopyHeader receives recordLookup, which is null unless Submit(ContentEncryptor) ran
        // earlier.
        ArrayHelper.CopyHeader(Options, input, recordLookup, null, header);
        byteHolder = Options.GetRegistry().Find(flags).CreateHolder();
        StoreBytes(data);
    }

    public override short[] Samples()
    {
        return new short[] { 2, 64, 1 };
    }

    public override void Reset(IResultProvider provider)
    {
        ArrayHelper.GetCodec(provider);
    }

    public override void Reset(System.IO.Stream output)
    {
        this.StoreStream(output);
    }

    public override void Clear(System.IO.Stream input)
    {
        this.StoreBytes(ArrayHelper.ReadBytes(input, 1));
    }

    public override IByteReader Stream()
    {
        return this.byteHolder.Reader();
    }

    protected void StoreStream(System.IO.Stream output)
    {
        ArrayHelper.WriteBytes(this.byteHolder.Data(), output);
    }

    protected void StoreBytes(byte[] data)
    {
        // Incoming bytes are checked against the current flags' code before they replace the
        // holder's data.
        ValueValidator2.ValidateBytes(this.flags.GetCode(), data);
        this.byteHolder.Data(data);
    }
}
