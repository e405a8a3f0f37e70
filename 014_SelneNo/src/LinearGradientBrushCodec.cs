/// <summary>
/// Reads and writes the optional data of a linear gradient brush.
/// </summary>
internal static class LinearGradientBrushCodec
{
    /// <summary>
    /// Reads the transform matrix first if its flag is set, then the blend data into a two-slot
    /// array; which slot is filled, and with what, depends on the preset-colour, horizontal and
    /// vertical blend flags.
    /// </summary>
    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusLinearGradientBrushOptionalData ReadBrushOptionalData(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags flags, System.IO.BinaryReader reader)
    {
        var emfPlusLinearGradientBrushOptionalData = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusLinearGradientBrushOptionalData();
        if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataTransform) != 0)
        {
            emfPlusLinearGradientBrushOptionalData.TransformMatrix = MatrixSerializer2.ReadMatrix(reader);
        }
        // With preset colours off, H alone fills slot 1, V alone fills slot 0, and both together
        // read slot 0 and then slot 1.
        var array = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBlendBase[2];
        if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataPresetColors) == 0)
        {
            if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataBlendFactorsH) != 0)
            {
                if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataBlendFactorsV) == 0)
                {
                    array[1] = BlendFactorsIO.ReadBlendFactors(reader);
                }
                else
                {
                    array[0] = BlendFactorsIO.ReadBlendFactors(reader);
                    array[1] = BlendFactorsIO.ReadBlendFactors(reader);
                }
            }
            else if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataBlendFactorsV) != 0)
            {
                array[0] = BlendFactorsIO.ReadBlendFactors(reader);
            }
        }
        else if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataBlendFactorsH) == 0)
        {
            // When preset colours and H are both set, no blend data is read at all.
            if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataBlendFactorsV) == 0)
            {
                array[0] = EmfPlusBlendColorsSerializer.Read(reader);
            }
            else
            {
                array[0] = BlendFactorsIO.ReadBlendFactors(reader);
            }
        }
        // BlendPattern is null when no slot was read; otherwise it is the two-slot array, which
        // may still hold one null slot.
        emfPlusLinearGradientBrushOptionalData.BlendPattern = array[0] != null || array[1] != null ? array : null;
        return emfPlusLinearGradientBrushOptionalData;
    }

    /// <summary>
    /// Writes the optional data of a linear gradient brush.
    /// </summary>
    public static void WriteBrushOptionalData(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusLinearGradientBrushOptionalData optionalData, SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags flags, System.IO.BinaryWriter writer)
    {
        // Mirrors ReadBrushOptionalData flag for flag, so data read under a set of flags is
        // written back in the same order and from the same slots.
        if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataTransform) != 0)
        {
            MatrixSerializer2.WriteMatrix(optionalData.TransformMatrix, writer);
        }
        // BlendPattern is indexed whenever a blend flag calls for it, so it must be non-null then,
        // and each slot must hold the type that the flags imply.
        var blendPattern = optionalData.BlendPattern;
        if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataPresetColors) == 0)
        {
            if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataBlendFactorsH) == 0)
            {
                if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataBlendFactorsV) != 0)
                {
                    BlendFactorsIO.WriteBlendFactors(blendPattern[0] as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBlendFactors, writer);
                }
                // With H clear and preset colours off, nothing more is written after the optional
                // slot 0 factors.
                return;
            }
            if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataBlendFactorsV) == 0)
            {
                BlendFactorsIO.WriteBlendFactors(blendPattern[1] as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBlendFactors, writer);
                return;
            }
            // With both H and V set, slot 0 is written before slot 1, matching the order of the
            // reads.
            BlendFactorsIO.WriteBlendFactors(blendPattern[0] as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBlendFactors, writer);
            BlendFactorsIO.WriteBlendFactors(blendPattern[1] as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBlendFactors, writer);
            return;
        }
        // Preset colours with H set write no blend data, matching the reader.
        if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataBlendFactorsH) == 0)
        {
            if ((flags & SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBrushDataFlags.BrushDataBlendFactorsV) == 0)
            {
                EmfPlusBlendColorsSerializer.Write(blendPattern[0] as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBlendColors, writer);
            }
            else
            {
                BlendFactorsIO.WriteBlendFactors(blendPattern[0] as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBlendFactors, writer);
            }
        }
    }
}
