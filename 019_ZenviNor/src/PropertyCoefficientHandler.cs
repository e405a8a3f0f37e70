/*
 * Moves the four 16-bit coefficients of a CoefficientBlock between binary form and the object.
 * WriteChunk reads four Int16 values into coefficients 1 to 4 in order. WriteHeader writes them
 * back as one Int16 array in the same order. Both throw ArgumentException, naming the handler and
 * element types, when the element is not a CoefficientBlock.
 */
using System;

/// <summary>
/// Reads and writes the four values of a <see cref="CoefficientBlock"/>.
/// </summary>
internal sealed class PropertyCoefficientHandler : ChunkWriterBase
{
    /// <inheritdoc/>
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        CoefficientBlock block = element as CoefficientBlock;
        if (block == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }
        block.SetCoefficient1(reader.ReadInt16());
        block.SetCoefficient2(reader.ReadInt16());
        block.SetCoefficient3(reader.ReadInt16());
        block.SetCoefficient4(reader.ReadInt16());
    }

    /// <inheritdoc/>
    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        CoefficientBlock block = element as CoefficientBlock;
        if (block == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }
        // The values carry no tags, so this order must match the order of WriteChunk's reads.
        writer.WriteInt16Array(new short[]
        {
            block.GetCoefficient1(),
            block.GetCoefficient2(),
            block.GetCoefficient3(),
            block.GetCoefficient4()
        });
    }
}
