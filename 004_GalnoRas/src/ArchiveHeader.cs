/// <summary>
/// A header record that carries a GUID and two string arrays on top of a FileHeader. One
/// constructor builds it from values and gives it the Custom record kind. The other reads the three
/// fields from a stream whose FileHeader the caller has already parsed. The save override writes
/// the base header, then the same three fields in the order the reading constructor takes them:
/// GUID, primary names, secondary names.
/// </summary>
internal sealed class ArchiveHeader : ContentSerializer
{
    private System.Guid id;

    private string[] primaryNames;

    private string[] secondaryNames;

    public ArchiveHeader(int first, int second, int third, int fourth, System.Guid id, string[] primaryNames, string[] secondaryNames)
        : base(new FileHeader(first, second, third, fourth, RecordKind2.Custom))
    {
        SetId(id);
        SetPrimaryNames(primaryNames);
        SetSecondaryNames(secondaryNames);
    }

    public ArchiveHeader(FileHeader header, System.IO.Stream input)
        : base(header)
    {
        // The read order must match the write order in the save override, or the names land in the
        // wrong arrays.
        SetId(BinarySerializer.ReadGuid(input));
        SetPrimaryNames(BinarySerializer.ReadStrings(input));
        SetSecondaryNames(BinarySerializer.ReadStrings(input));
    }

    public System.Guid GetId()
    {
        System.Guid result = id;
        return result;
    }

    private void SetId(System.Guid value)
    {
        id = value;
    }

    public string[] GetPrimaryNames()
    {
        string[] result = primaryNames;
        return result;
    }

    private void SetPrimaryNames(string[] value)
    {
        primaryNames = value;
    }

    public string[] GetSecondaryNames()
    {
        string[] result = secondaryNames;
        return result;
    }

    private void SetSecondaryNames(string[] value)
    {
        secondaryNames = value;
    }

    public override void __n805860f32ba0bbbba2e99c4e(System.IO.Stream output)
    {
        // The header from the parameterless overload is written first, so a reader can parse the
        // FileHeader before passing the stream to the reading constructor.
        __n805860f32ba0bbbba2e99c4e().Save(output);
        BinarySerializer.Write(GetId(), output);
        BinarySerializer.Write(GetPrimaryNames(), output);
        BinarySerializer.Write(GetSecondaryNames(), output);
    }
}
