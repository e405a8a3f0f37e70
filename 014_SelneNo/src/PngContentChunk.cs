/// <summary>
/// Writes GetVersion's value (the header's own value plus 8) first, then the fixed integer
/// 1919251232, then the ResolutionHeaderRecord built from the same writer state.
/// </summary>
internal sealed class PngContentChunk : ExportWriterBase
{
    private readonly ResolutionHeaderRecord header;

    public PngContentChunk(WriterState state) : base(state)
    {
        header = new ResolutionHeaderRecord(state);
    }

    public override uint GetVersion()
    {
        return header.GetVersion() + 8u;
    }

    public override void WriteTo(BinaryStreamWriter2 stream)
    {
        stream.Write(GetVersion());
        
        stream.Write(1919251232);
        header.WriteTo(stream);            
    }
}
