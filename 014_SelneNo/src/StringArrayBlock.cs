/*
 * Serializes a counted list of entries. Each entry holds two big-endian Int32 values and a Unicode
 * name. GetDataLength predicts the size of what WriteData emits.
 */
using SelneNo;
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class StringArrayBlock : BinaryRecord
{
    private int count;
    private int[] firstValues;
    private int[] secondValues;
    private string[] names;

    [DefaultConstructor]
    public StringArrayBlock()
    {
        this.SetFlags(1054);
    }

    [Serialized]
    public int Count
    {
        get { return this.count; }
        set { this.count = value; }
    }

    [Serialized]
    public int[] FirstValues
    {
        get { return this.firstValues; }
        set { this.firstValues = value; }
    }

    [Serialized]
    public int[] SecondValues
    {
        get { return this.secondValues; }
        set { this.secondValues = value; }
    }

    [Serialized]
    public string[] Names
    {
        get { return this.names; }
        set { this.names = value; }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDataLength()
    {
        // Starts at 4 for the count field. Each entry adds 8 for its two Int32 values plus its
        // name's size; for example, two names of sizes 10 and 6 give 4 + 18 + 14 = 36.
        int length = 4;
        for (int i = 0; i < this.Count; i++)
        {
            length += 8 + PsdStrings.GetUnicodeStringSize(this.Names[i]);
        }

        return length;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFixedLength()
    {
        return 6;
    }

    /// <summary>
    /// FirstValues, SecondValues and Names must each hold at least Count items, or indexing throws.
    /// </summary>
    protected override void WriteData(StreamContainer stream)
    {
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.Count));
        for (int i = 0; i < this.Count; i++)
        {
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.FirstValues[i]));
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.SecondValues[i]));
            PsdStrings.WriteUnicodeString(stream, this.Names[i]);
        }
    }
}
