/// <summary>
/// Writes the record's duplicate cloning flag through ccum as its footer.
/// </summary>
internal class DuplicateCloningFlagWriter : XRecordObject2
{
    protected override void WriteFooter()
    {
        base.ccum(this.GetRecord().DuplicateCloningFlag);
    }
}
