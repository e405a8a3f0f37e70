/// <summary>
/// Supplies a TextBlockWriter built from the given XRecord and the inherited cctu value.
/// </summary>
internal class XRecordConverter : DefaultFlagSetter
{
    protected override XRecordWriter CreateWriter(ZenviNor.FileFormats.Cad.CadObjects.CadXRecord record)
    {
        return new TextBlockWriter(record, cctu);
    }
}
