/// <summary>
/// Holds sixteen CodeTable instances, created once by CreateTable with indexes 0 to 15 and shared
/// by every instance through a static array. Each CodeTable allocates 256 CodeEntry slots pairing a
/// code with a length. The constructor only forwards its reader source, tables and writer to the
/// base class.
/// </summary>
internal sealed class CodeTableSet : TableSetBase
{
    public CodeTableSet(ReaderSource source, TableSource tables, IImageDataWriter writer)
        : base(source, tables, writer)
    {
    }

    private static CodeTable[] codeTables = new CodeTable[]
    {
        CreateTable(0), CreateTable(1), CreateTable(2), CreateTable(3),
        CreateTable(4), CreateTable(5), CreateTable(6), CreateTable(7),
        CreateTable(8), CreateTable(9), CreateTable(10), CreateTable(11),
        CreateTable(12), CreateTable(13), CreateTable(14), CreateTable(15)
    };

    internal sealed class CodeTable
    {
        private readonly CodeEntry[] entries;

        public CodeTable()
        {
            this.entries = new CodeEntry[256];
        }
    }

    internal struct CodeEntry
    {
        private int code;
        private int length;

        public CodeEntry(int code, int length)
        {
            this.code = code;
            this.length = length;
        }
    }
}
