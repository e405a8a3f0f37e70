using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

/// <summary>
/// Object handler of <see cref="EmfPlusDashedLineData" /> record
/// </summary>
internal static class EmfPlusDashedLineSerializer
{
    #region Methods

    /// <summary>
    /// Reads the EmfPlusDashedLineData record
    /// </summary>
    /// <param name="reader">The EMF image reader</param>
    /// <returns>
    /// An instance of the <see cref="EmfPlusDashedLineData" /> class
    /// </returns>
    public static EmfPlusDashedLineData ReadDashedLineData(BinaryReader reader)
    {
        var result = new EmfPlusDashedLineData();

        var count = reader.ReadInt32();
        result.DashedLineData = AlignmentHelper.ReadSingleArray(count, reader);
        return result;
    }

    /// <summary>
    /// Writes the specified EmfPlusDashedLineData
    /// </summary>
    /// <param name="dash">The dash.</param>
    /// <param name="writer">The EMF binary writer</param>
    public static void WriteDashedLineData(EmfPlusDashedLineData dash, BinaryWriter writer)
    {
        writer.Write(dash.DashedLineData.Length);

        AlignmentHelper.Write(dash.DashedLineData, writer);
    }
    #endregion
}
