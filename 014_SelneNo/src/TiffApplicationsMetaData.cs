/// <summary>
/// Value that always serializes to one fixed string-table entry and cannot be deserialized;
/// Deserialize throws a StatusException instead.
/// </summary>
internal sealed class TiffApplicationsMetaData : ValueCodeBase
{
    public TiffApplicationsMetaData() : base(0)
    {
    }

    public override string Serialize()
    {
        return StringTable.GetString(1522944625);
    }

    public override void Deserialize(string value)
    {
        throw new StatusException(15);
    }
}
