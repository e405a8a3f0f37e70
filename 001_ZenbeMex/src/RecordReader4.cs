/// <summary>
/// Reads one record of kind 2881 in order: an Int32 blend mode, a dayy value, an Int16 skipped
/// unless cowy() holds, another dayy value, then the stream position. It reports itself as
/// seekable.
/// </summary>
internal sealed class RecordReader4 : lku
{
    public RecordReader4()
    {
    }
    protected override void ReadRecord()
    {
        this.cowt(lku.cowt(dvsl(), (RecordKind2)2881));
        this.cowt((BlendMode)dvsi().ReadInt32());
        cowu(dvsi().dayy());
        if (!cowy())
        {
            dvsi().ReadInt16();
        }
        this.cowt(dvsi().dayy());
        this.cowt(dvsi().BaseStream.Position);
    }
    public override bool IsSeekable()
    {
        return true;
    }
}
