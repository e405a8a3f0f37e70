/*
 * Reads and writes compound line data as an Int32 count followed by that many floats.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using System.IO;
/// <summary>
/// <para>&#1056;&#1072;&#1073;&#1086;&#1090;&#1072; &#1089; &#1082;&#1086;&#1084;&#1087;&#1086;&#1079;&#1080;&#1090;&#1085;&#1099;&#1081;Line form EMFLine.</para>
/// </summary>
internal static class CompoundLineDataSerializer
{
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCompoundLineData ReadCompoundLineData(BinaryReader reader)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCompoundLineData emfpCompoundLineData = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCompoundLineData();

        int count = reader.ReadInt32();
        Stream baseStream = reader.BaseStream;
        // Rejects a negative count, or one larger than the remaining bytes divided by 4. For
        // example, with 10 bytes left at most 2 floats are allowed. Non-seekable streams skip the
        // size check.
        if (count < 0 || (baseStream.CanSeek && count > (baseStream.Length - baseStream.Position) / sizeof(float)))
        {
            throw new EndOfStreamException();
        }

        emfpCompoundLineData.CompoundLineData = BinaryHelpers.ReadFloatArray(count, reader);

        return emfpCompoundLineData;
    }

    public static void WriteCompoundLineData(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCompoundLineData compoundLineData, BinaryWriter writer)
    {
        // The count goes first so that ReadCompoundLineData reads back the same number of floats.
        writer.Write(compoundLineData.CompoundLineData.Length);
        BinaryHelpers.WriteFloatArray(compoundLineData.CompoundLineData, writer);
    }
}
