using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

/// <summary>
/// Reads and writes EmfPlusCompoundLineData
/// </summary>
internal static class EmfPlusCompoundLineDataSerializer
{
    /// <summary>
    /// Read EmfPlusCompoundLineData
    /// </summary>
    /// <param name="reader">Reader</param>
    /// <returns>Returns EmfPlusCompoundLineData object</returns>
    public static EmfPlusCompoundLineData ReadCompoundLineData(BinaryReader reader)
    {
        var result = new EmfPlusCompoundLineData();

        var reallndataLength = reader.ReadInt32();
        var stream = reader.BaseStream;
        // The count is checked against the bytes left, so a corrupt length fails before any array
        // is allocated. For example, 40 bytes left allow at most 10 floats. Streams that cannot
        // seek skip this check.
        if (stream.CanSeek && reallndataLength > (stream.Length - stream.Position) / sizeof(float))
        {
            throw new EndOfStreamException();
        }

        result.CompoundLineData = AlignmentHelper.ReadSingleArray(reallndataLength, reader);

        return result;
    }

    /// <summary>
    /// Write EmfPlusCompoundLineData
    /// </summary>
    /// <param name="obj">EmfPlusCompoundLineData object to write</param>
    /// <param name="writer">Writer</param>
    public static void WriteCompoundLineData(EmfPlusCompoundLineData obj, BinaryWriter writer)
    {
        // A count prefix followed by the values, in the same order ReadCompoundLineData expects.
        writer.Write(obj.CompoundLineData.Length);
        AlignmentHelper.WriteSingleArray(obj.CompoundLineData, writer);
    }
}
