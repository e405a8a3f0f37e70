/*
 * Parses a binary record of three ushort lists and a list of code pairs, starting from the
 * record's stored offset. The pairs are then checked against the count of the second list. The
 * list getters return array copies, and the first and third lists stay null until Read has run.
 */
using System;
using System.Collections.Generic;

internal sealed class IndexTable2 : BinaryRecord
{
    private List<UInt16> extraIndices = new List<UInt16>();
    private List<ushort> indices;
    private List<ushort> secondaryIndices;
    private List<CodeRange> pairs = new List<CodeRange>();

    internal IndexTable2(System.Int64 a) : base((a))
    {
    }

    public System.Int32 GetIndexCount() => this.indices.Count;

    public ushort[] GetIndices() => this.indices.ToArray();

    /// <summary>
    /// Adds back the one entry that Read does not store, so this returns the count read from the
    /// stream. Example: a stored count of 3 reads two values and reports 3.
    /// </summary>
    public System.Int32 GetExtraIndexCount() => this.extraIndices.Count + 1;

    public ushort[] GetExtraIndices() => this.extraIndices.ToArray();

    public System.Int32 GetSecondaryIndexCount() => this.secondaryIndices.Count;

    public ushort[] GetSecondaryIndices() => this.secondaryIndices.ToArray();

    public System.Int32 GetPairCount() => this.pairs.Count;

    public CodeRange GetPair(System.Int32 index)
    {
        return this.pairs[index];
    }

    public CodeRange[] GetPairs() => this.pairs.ToArray();

    internal override void Read(BinaryStreamReader reader)
    {
        reader.Seek(this.cjbp);
        this.indices = BinaryRecord.ReadUShortList(reader);
        // The count is a ushort promoted to int, so a stored 0 makes the loop bound -1. Then no
        // values are read, and GetExtraIndexCount reports 1.
        var num1 = reader.ReadUInt16();
        for (var i = 0; i < (num1 - 1); i++)
        {
            this.extraIndices.Add(reader.ReadUInt16());
        }

        this.secondaryIndices = BinaryRecord.ReadUShortList(reader);
        // Each pair is two consecutive ushorts, read first value then second, so num2 pairs
        // consume 4 × num2 bytes.
        var num2 = reader.ReadUInt16();
        for (var j = 0; j < num2; j++)
        {
            var num3 = reader.ReadUInt16();
            var num4 = reader.ReadUInt16();
            this.pairs.Add(new CodeRange(num3, num4));
        }

        // Validation runs only after all pairs are read, using the reconstructed count rather than
        // the number of values actually stored.
        RangeInitializer.ValidateOffsets(this.pairs, this.GetExtraIndexCount());
    }
}
