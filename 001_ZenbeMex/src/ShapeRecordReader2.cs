/// <summary>
/// Reads its payload from aghx() in a fixed order: a clyh call, an Int32 cast to Glyph2, two
/// singles, then a RecordCodec.cmea result that receives the quick flag.
/// </summary>
internal sealed class ShapeRecordReader2 : RecordReaderBase
{
    readonly bool isQuick;

    public ShapeRecordReader2(bool quick)
    {
        isQuick = quick;
    }

    protected override void ReadPayload()
    {
        aghx().clyh();

        dnnj((Glyph2)aghx().ReadInt32());

        dnnj(aghx().ReadSingle());
        dnnk(aghx().ReadSingle());

        dnnj(RecordCodec.cmea(aghx(), aghy(), isQuick));
    }
}
