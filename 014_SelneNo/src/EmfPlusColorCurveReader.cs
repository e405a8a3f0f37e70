using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

/// <summary>
/// Reads EmfPlus Colour Curve Effect
/// </summary>
internal sealed class EmfPlusColorCurveReader
{
    /// <summary>
    /// Reads EmfPlus Colour Curve Effect
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>EmfPlus Colour Curve Effect</returns>
    public static EmfPlusColorCurveEffect ReadColorCurveEffect(BinaryReader reader)
    {
        var ret = new EmfPlusColorCurveEffect();
        // Reads three Int32 values in order, little-endian as BinaryReader does: adjustment,
        // channel, intensity. The enum casts do not validate, so unknown values pass through, and
        // fewer than 12 bytes throws EndOfStreamException.
        ret.CurveAdjustment = (EmfPlusCurveAdjustments)reader.ReadInt32();
        ret.CurveChannel = (EmfPlusCurveChannel)reader.ReadInt32();
        ret.AdjustmentIntensity = reader.ReadInt32();
        return ret;
    }
}
