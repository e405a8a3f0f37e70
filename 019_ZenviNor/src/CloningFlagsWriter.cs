/// <summary>
/// Writes a dictionary entry header: the cloning flag first, then the hard-owner flag as a byte.
/// </summary>
internal class CloningFlagsWriter : DictionaryObject
{
    protected override void WriteEntryHeader()
    {
        base.ccum(this.GetCadDictionary().CloningFlag);
        base.ccul((byte)this.GetCadDictionary().HardOwnerFlag);
    }
}
