internal sealed partial class BitmapFileHeader
{
    private short signature;
    private int fileSize;
    private short reserved1;
    private short reserved2;
    private int dataOffset;
    public BitmapFileHeader()
    {
        // This is the only constructor step: mlw receives the fixed short 19778 for every new
        // header.
        mlw((short)19778);
    }
}
