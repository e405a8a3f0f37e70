/// <summary>
/// Reads and writes the optional trailing parts of an EMF+ path gradient brush, choosing each part
/// by the brush data flags and handing it to its own serializer. Both directions follow the same
/// order: transform matrix, then blend, then focus scales. This keeps a writer and a reader given
/// the same flags aligned on the byte stream.
/// </summary>
internal static class BrushOptionalDataCodec {
    /// <summary>
    /// True if any of the six flags is set. BrushDataIsGammaCorrected counts here but selects no
    /// part in ReadOptionalData or WriteOptionalData. With only that flag set, this returns true,
    /// yet reading fills no part and writing emits nothing.
    /// </summary>
    public static bool HasOptionalData(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags flags) {
        return (flags & (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataTransform | SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataPresetColors | SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataBlendFactorsH | SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataBlendFactorsV | SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataFocusScales | SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataIsGammaCorrected)) != 0;
    }
    /// <summary>
    /// Builds a new object and fills only the parts whose flags are set; BlendPattern is assigned
    /// null when no blend is read. Example: BrushDataTransform plus BrushDataFocusScales reads a
    /// matrix, then focus scale data, and skips the blend.
    /// </summary>
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPathGradientBrushOptionalData ReadOptionalData(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags flags, System.IO.BinaryReader reader) {
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPathGradientBrushOptionalData data = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPathGradientBrushOptionalData();
        if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataTransform) == SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataTransform) {
            data.TransformMatrix = MatrixSerializer2.ReadMatrix(reader);
        }
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBlendBase blend = null;
        // A blend is read when BrushDataPresetColors or BrushDataBlendFactorsH is set.
        // BrushDataBlendFactorsH picks the format: clear means preset colors, set means blend
        // factors. BrushDataBlendFactorsV alone causes no read.
        if ((flags & (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataPresetColors | SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataBlendFactorsH)) != 0) {
            if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataBlendFactorsH) == 0) {
                blend = EmfPlusBlendColorsSerializer.Read(reader);
            } else {
                blend = BlendFactorsIO.ReadBlendFactors(reader);
            }
        }
        data.BlendPattern = blend;
        if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataFocusScales) == SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataFocusScales) {
            data.FocusScaleData = FocusScaleDataSerializer.ReadFocusScaleData(reader);
        }
        return data;
    }
    /// <summary>
    /// Must test the flags in the same order and under the same conditions as ReadOptionalData, or
    /// the bytes written here will not read back. Only the parts the flags select are written,
    /// whatever else data holds.
    /// </summary>
    public static void WriteOptionalData(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPathGradientBrushOptionalData data, SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags flags, System.IO.BinaryWriter writer) {
        if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataTransform) == SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataTransform) {
            MatrixSerializer2.WriteMatrix(data.TransformMatrix, writer);
        }
        // The as casts below give null when BlendPattern is not the blend type the flags call for,
        // so the flags and the stored blend type must agree before writing.
        if ((flags & (SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataPresetColors | SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataBlendFactorsH)) != 0) {
            if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataBlendFactorsH) == 0) {
                EmfPlusBlendColorsSerializer.Write(data.BlendPattern as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBlendColors, writer);
            } else {
                BlendFactorsIO.WriteBlendFactors(data.BlendPattern as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBlendFactors, writer);
            }
        }
        if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataFocusScales) == SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataFocusScales) {
            FocusScaleDataSerializer.WriteFocusScaleData(data.FocusScaleData, writer);
        }
    }
}
