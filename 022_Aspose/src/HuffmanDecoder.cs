/// <summary>
/// Decodes one symbol by walking the BitMath node table from node 1. A read bit of true follows nzp
/// and false follows nzo, until a node's nzq is non-negative. The final node is then passed to aqil
/// before the symbol is returned.
/// </summary>
internal sealed class HuffmanDecoder
{
    public HuffmanDecoder(BitReader3 reader, int nBitsPerChar)
    {
        this.table = new BitMath(nBitsPerChar);
        this.reader = reader;
    }

    public short DecodeSymbol()
    {
        short suffix = 1;

        bool charReadResult;
        short result;

        do
        {
            charReadResult = this.reader.ReadBit();
            suffix = charReadResult ? this.table.nzj[suffix].nzp : this.table.nzj[suffix].nzo;
            result = this.table.nzj[suffix].nzq;
        } while (result < 0);

        this.table.aqil(suffix);

        return result;
    }

    private BitReader3 reader;
    private BitMath table;
}
