/*
 * Exports integer values by passing them, with the target stream, to the ArrayStreamWriter2 held
 * in _writer, which GetWriter returns.
 */
using System.IO;

/// <exclude />
internal sealed class ArrayWriter : ImageExporterBase
{
    private readonly ArrayStreamWriter2 _writer;

    private ArrayStreamWriter2 GetWriter()
    {
        return this._writer;
    }

    protected internal override void WriteValues(int[] values, Stream stream)
    {
        this.GetWriter().Write(values, stream);
    }
}
