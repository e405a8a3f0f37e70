/*
 * Carries an index, a matrix value, a mode, an entry array and a format version, with only an
 * empty constructor.
 */
using Aspose.PSD.FileFormats.Ai;

internal sealed class AiDocumentData : AiWriterBase
{
    private int index;
    private MatrixValue matrix;
    private int mode;
    private bxa[] entries;
    private AiFormatVersion formatVersion;
    public AiDocumentData()
    {
    }
}
