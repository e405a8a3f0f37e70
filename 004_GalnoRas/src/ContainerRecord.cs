/// <summary>
/// A record with a fixed type GUID. ReadFields reads a 16-bit item count, then that many
/// ContainerItem2 entries, one after another, from a BinaryStreamReader.
/// </summary>
internal sealed class ContainerRecord : TelraraObject
{
    private ushort count;

    private ContainerItem2[] items;

    public static readonly System.Guid TypeGuid = new System.Guid("C5F8CBEA-5BAF-4877-8467-AA8C44FA4CCA");

    [System.Runtime.CompilerServices.SpecialName]
    public override System.Guid GetTypeGuid()
    {
        System.Guid result = TypeGuid;
        return result;
    }

    public ushort GetCount()
    {
        ushort result = count;
        return result;
    }

    private void SetCount(ushort value)
    {
        count = value;
    }

    public ContainerItem2[] GetItems()
    {
        ContainerItem2[] result = items;
        return result;
    }

    private void SetItems(ContainerItem2[] value)
    {
        items = value;
    }

    protected override void ReadFields(BinaryStreamReader reader)
    {
        SetCount(reader.ReadUInt16());
        // The count is unsigned 16-bit, so there are at most 65535 items. A count of zero gives an
        // empty array, not null.
        ContainerItem2[] array = new ContainerItem2[GetCount()];
        for (int i = 0; i < array.Length; i++)
        {
            // atks parses each item from the reader's current position, so items are read back to
            // back in stored order.
            array[i] = ContainerItem2.atks(reader);
        }
        SetItems(array);
    }
}
