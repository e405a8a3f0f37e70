/*
 * Reads a transformed entry in this order: a page header, a section header, an id and flags, a
 * flag field, start and end points, a 3-by-3 matrix, a center point, and finally records parsed
 * against the page header.
 */
using System.IO;

internal struct TransformedRecord : IAbfkProvider, RecordBase6
{
    private FlaggedRecord page;

    private SectionHeader header;

    public uint id;

    public ushort flags;

    public FlagField2 flagField;

    public Point3D5 start;

    public Point3D5 end;

    public double[,] matrix;

    public Point3D5 center;

    public ColorTable2[] records;

    [System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage()
    {
        
        return this.page;
    }

    private void SetPage(FlaggedRecord value)
    {
        
        this.page = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public SectionHeader GetAbfk()
    {
        
        return this.header;
    }

    private void SetHeader(SectionHeader value)
    {
        
        this.header = value;
    }

    public TransformedRecord ReadFrom(BinaryReader reader)
    {
        int row;
        int col;
        
        this.SetPage(default(FlaggedRecord).ReadFrom(reader));
        this.SetHeader(default(SectionHeader).Read(reader));
        this.id = reader.ReadUInt32();
        this.flags = reader.ReadUInt16();
        this.flagField = default(FlagField2).Read(reader);
        this.start = default(Point3D5).Read(reader);
        this.end = default(Point3D5).Read(reader);
        // A new array is made on every read, and the matrix fills row by row, so matrix[0,1] is
        // the second of the nine doubles, which take 72 bytes in all.
        this.matrix = new double[3, 3];
        for (row = 0; row < 3; row++)
        {
            for (col = 0; col < 3; col++)
                this.matrix[row, col] = reader.ReadDouble();
        }

        this.center = default(Point3D5).Read(reader);
        this.records = RecordReader7.ReadRecords(reader, this.GetPage(), false);
        // Because this is a struct, the result is a copy, but every copy shares the same matrix
        // and records arrays.
        return this;
    }
}
