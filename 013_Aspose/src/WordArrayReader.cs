/// <summary>
/// Reads a 32-bit value into a ContainerSource that wraps the given record. Its v() and ogi()
/// results choose one of three BrushDataReader methods for the rest of the data, and the record is
/// then replaced by the container.
/// </summary>
internal sealed class WordArrayReader : ArrayReaderBase
{
    public WordArrayReader() { }

    internal override bool ReadWordArray(ref BoxRecord record, System.IO.Stream stream)
    {
        ContainerSource container = new ContainerSource(record);

        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        container.d(reader.ReadUInt32());
        // v() is tested first, so it wins when ogi() is also true; ldo is used when neither holds.
        if (container.v())
        {
            container.d(BrushDataReader.ldn(container.ogj(), reader));
        }
        else if (container.ogi())
        {
            container.d(BrushDataReader.ldm(container.ogj(), reader));
        }
        else
        {
            container.d(BrushDataReader.ldo(container.ogj(), reader));
        }
        record = container;
        return true;
    }
}
