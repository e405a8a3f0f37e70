using SelneNo;
using SelneNo.FileFormats.Cdr.Objects;

/// <internal>
/// Record processor that ignores its records.
/// </internal>
internal sealed class CdrNoOpRenderer : RecordProcessorBase
{
    /// <internal>
    /// Initializes a new instance of the <see cref="CdrNoOpRenderer"/> class.
    /// </internal>
    public CdrNoOpRenderer()
    {
    }

    /// <internal>
    /// Processes the record.
    /// </internal>
    /// <param name="reader">The binary reader.</param>
    /// <param name="cdrReader">The reader.</param>
    /// <param name="parent">The parent.</param>
    /// <param name="chunkLength">Length of the chunk.</param>
    protected override void ProcessRecord(CdrBinaryReader reader, CdrReader cdrReader, CdrObject parent, int chunkLength)
    {
    }
}
