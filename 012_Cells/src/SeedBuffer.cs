/// <summary>
/// Builds a record with type code 412 and a 30-byte body: a header written from the target,
/// followed by 16 bytes from target.bkad.
/// </summary>
internal sealed class SeedBuffer : RecordBase3
{
    [TrackedAttribute]
    private Workbook workbook;
    [TrackedAttribute]
    private HyperlinkTarget target;
    internal SeedBuffer(HyperlinkTarget target, Workbook workbook)
    {
        this.workbook = workbook;
        this.target = target;
        this.typeCode = 412;
        Initialize();
    }

    private void Initialize()
    {
        this.bodyBytes = new System.Byte[30];
        HeaderWriter4 writer = new HeaderWriter4(target);
        System.Int32 offset = writer.xex(this.bodyBytes);
        // The header must end at offset 14 or earlier, or Array.Copy throws.
        System.Array.Copy(target.bkad, 0, this.bodyBytes, offset, 16);
    }
}
