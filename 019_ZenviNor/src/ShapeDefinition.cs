/*
 * Reads a shape record from a stream: a number, a pair count, a list of 16-bit codes and a list of
 * 16-bit pairs. It then checks the pairs against the number.
 */
using System.Collections.Generic;

internal sealed class ShapeDefinition : RangeElementBase
{
    private int shapeNumber;

    private List<UShortPair> subShapes = new List<UShortPair>();

    private List<ushort> codes = new List<ushort>();

    public ShapeDefinition()
    {
    }

    public int GetShapeNumber()
    {
        return shapeNumber;
    }

    public int GetSubShapeCount()
    {
        return subShapes.Count;
    }

    public UShortPair GetSubShape(int index)
    {
        return subShapes[index];
    }

    public int GetCodeCount()
    {
        return codes.Count;
    }

    public ushort GetShapeCode(int index)
    {
        return codes[index];
    }

    public ushort[] GetCodes()
    {
        // Returns a new array, so changing it leaves the stored codes as they are.
        return codes.ToArray();
    }

    internal override void ReadBody(BinaryStreamReader3 reader)
    {
        reader.SetPosition(egco);
        shapeNumber = reader.ReadUInt16();
        int subShapeCount = reader.ReadUInt16();
        // The first value also sets the code count: shapeNumber 4 reads 3 codes, and 0 or 1 reads
        // none.
        for (int i = 0; i < shapeNumber - 1; i++)
        {
            codes.Add(reader.ReadUInt16());
        }
        for (int j = 0; j < subShapeCount; j++)
        {
            subShapes.Add(new UShortPair(reader.ReadUInt16(), reader.ReadUInt16()));
        }
        RangeElementBase.ValidateItemBounds(subShapes, shapeNumber);
    }
}
