/*
 * Reads one record body in a fixed field order and reports the record as fixed-length.
 */
using System.Runtime.CompilerServices;

internal sealed class RecordReader2 : RecordReader3
{
    public RecordReader2()
    {
    }

    protected override void ReadBody()
    {
        this.SetText(RecordReader3.ReadText(this.GetTextSource(), LanguageCode.Default));
        this.SetColor((ColorCode) this.GetReader().ReadInt32());
        this.SetStart(this.GetReader().ReadPoint());
        // Long-form records carry an extra 16-bit value between the two points, and it is read
        // only to move the stream past it.
        if (!this.IsShortForm())
            this.GetReader().ReadInt16();
        this.SetEnd(this.GetReader().ReadPoint());
        // Records the stream position after the end point.
        this.SetDataPosition(this.GetReader().BaseStream.Position);
    }

    [SpecialName]
    public override bool IsFixedLength()
    {
        return true;
    }
}
