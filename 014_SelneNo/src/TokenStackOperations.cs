/// <summary>
/// Operand-stack operators for interpreter files. They push or flush the current file, replace a
/// value with false, and wrap a source in a codec that is pushed back as a new file entry.
/// </summary>
internal sealed class TokenStackOperations : OperationBase
{
    public void FlushCurrentFile()
    {
        var currentEntry = GetOperands().Pop() as ColorProfileEntry;
        if (ReferenceEquals(GetInterpreter().CurrentFile, currentEntry))
        {
            currentEntry.TokenReader.Flush();
        }
    }

    public void PushConvertedStream()
    {
        // Operands are taken top first: the codec name, then the codec's own parameters, then the
        // source the codec reads from.
        var codec = CodecFactory.CreateCodec(GetOperands().PopString());
        codec.ReadParameters(GetOperands());
        codec.SetSource(CreateTokenReader(GetOperands().Pop()));
        GetOperands().Push(CreateEntry(codec));
    }

    public void PushCurrentFile()
    {
        GetOperands().Push(GetInterpreter().CurrentFile);
    }

    public void PopDiscardPushFalse()
    {
        GetOperands().Pop();
        GetOperands().Push(false);
    }

    private TokenReader CreateTokenReader(object source)
    {
        if (source is ByteSegment2)
        {
            return new TokenReader(source as ByteSegment2);
        }
        else if (source is ArrayValue)
        {
            return new TokenReader(new PairedBinding(Context, source as ArrayValue));
        }
        else if (source is ColorProfileEntry)
        {
            return (source as ColorProfileEntry).TokenReader;
        }

        return null;
    }

    private static ColorProfileEntry CreateEntry(ByteReaderBase codec)
    {
        var tokenReader = new TokenReader(new PixelDataWrapper(codec));
        return new ColorProfileEntry(tokenReader, codec is BitmapPngExporter);
    }
}
