/// <summary>
/// Reads a 32-bit flags value, then a float array read using those flags, and returns both together
/// as a ValueSet.
/// </summary>
internal sealed class CadObjectReader : RecordParserBase
{
    internal override KindedBase ReadPayload(System.IO.BinaryReader binaryReader)
    {
        var valueSet = new ValueSet();
        valueSet.SetFlags(binaryReader.ReadUInt32());
        valueSet.SetValues(BinaryReadHelpers.ReadSingleArray(valueSet.GetFlags(), binaryReader));

        return valueSet;
    }
}
