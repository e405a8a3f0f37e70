/*
 * Reads the line type alignment code as a short and reports no text area.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class ShortValueReader : LineTypeTextLoader
{
    protected override short ReadAlignmentCode()
    {
        return this.ReadShort();
    }

    protected override bool HasTextArea()
    {
        return false;
    }
}
