/// <summary>
/// Writes a record's optional transform and then its trailing data, passing along how many of the
/// configured bytes remain.
/// </summary>
internal sealed class SizedRecordWriter : RecordWriterBase
{
    private readonly BrushDataFlags flags;

    private readonly int size;

    internal SizedRecordWriter(BrushDataFlags flags, int size)
    {
        this.flags = flags;
        this.size = size;
    }

    internal override void WriteTo(Record3 record, System.IO.BinaryWriter writer)
    {
        long start = writer.BaseStream.Position;
        // The record must be a RecordContext, or the cast throws.
        RecordContext context = (RecordContext)record;
        if ((this.flags & BrushDataFlags.Transform) != 0)
        {
            new TransformWriter().WriteComponents(context.GetTransform(), writer);
        }
        // Counts what the transform already wrote, so with a size of 40 and 24 transform bytes,
        // this leaves 16.
        int remaining = this.size - (int)(writer.BaseStream.Position - start);
        if (context.GetTrailingData() != null)
        {
            // When there is no trailing data, nothing further is written.
            new PaddingWriter(null, remaining, remaining).WriteTo(context.GetTrailingData(), writer);
        }
    }
}
