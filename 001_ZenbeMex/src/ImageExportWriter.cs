/*
 * Writes shapes through the eoy base to a stream. WriteShapeStart opens an element stamped with a
 * running shape number and two block values, WriteShapeEnd closes it, and the header reports how
 * many shapes have started. Drawing of the body is passed to the drawable, and FlushContent writes
 * nothing.
 */
using System.IO;

internal sealed class ImageExportWriter : eoy
{
    private readonly SaveArgs saveArgs;
    /// <summary>
    /// Starts at 1; each shape is stamped with it, and then it is incremented.
    /// </summary>
    private int shapeIndex = 1;

    public ImageExportWriter(Stream stream, SaveArgs saveArgs, zx data)
        : base(stream, data)
    {
        this.saveArgs = saveArgs;
    }

    public override void WriteBody(Drawable drawable)
    {
        drawable.aaec(this.bmwl());
    }

    public override void FlushContent()
    {
    }

    public override void FinishWriting()
    {
        this.bcnv();
    }

    protected override void WriteHeader(StreamWriter writer)
    {
        writer.WriteLine(StringTable2.Lookup(-2076718167));
        writer.WriteLine(StringTable2.Lookup(-2076715238), this.saveArgs.coex());
        // After three WriteShapeStart calls the index is 4, so 3 is written.
        writer.WriteLine(StringTable2.Lookup(-2076718116), this.shapeIndex - 1);
    }

    public override void WriteShapeStart(BlockData block)
    {
        this.bcnn.clbx(StringTable2.Lookup(-2076718143), this.shapeIndex.ToString());
        this.bcnn.cnqj();
        this.bcnn.cnqf(StringTable2.Lookup(-2076718101), new float[]
            {
                block.aadw(),
                block.aadx()
            });

        this.bcnn.cnqf(StringTable2.Lookup(-2076718565), block.aaea());
        this.bcnn.cnqk();
        this.bcnn.clby(StringTable2.Lookup(-2076718578));
        this.bcnw();
        this.bcnu(block.aadx());
        this.shapeIndex++;
    }

    public override void WriteShapeEnd(BlockData block)
    {
        this.bcnx();
        this.bcnn.clby(StringTable2.Lookup(-2076718542));
    }
}
