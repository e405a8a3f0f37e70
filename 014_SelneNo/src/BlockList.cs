/// <summary>
/// Holds an array of ParserState2 entries behind a plain getter and setter.
/// </summary>
internal sealed class BlockList : PixelBuffer2
{
    private ParserState2[] blocks;

    public ParserState2[] GetBlocks() { return blocks ; }
    public void SetBlocks( ParserState2[] value ) { blocks = value ; }
}
