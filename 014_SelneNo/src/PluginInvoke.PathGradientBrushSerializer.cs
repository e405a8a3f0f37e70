/*
 * Reads and writes the optional part of a path gradient brush, with the brush data flags deciding
 * which items appear. Both directions handle the items in the same order: transform matrix, then
 * one blend pattern, then focus scale data. Data written with one set of flags reads back
 * correctly only with that same set.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class PathGradientBrushSerializer
{
    /// <summary>
    /// True when any of six flags is set. BlendFactorsV and IsGammaCorrected count here, yet the
    /// methods below never read or write anything for them.
    /// </summary>
    public static bool HasOptionalFields(EmfPlusBrushDataFlags value)
    {
        return (value & (EmfPlusBrushDataFlags.BrushDataTransform
                         | EmfPlusBrushDataFlags.BrushDataPresetColors
                         | EmfPlusBrushDataFlags.BrushDataBlendFactorsH
                         | EmfPlusBrushDataFlags.BrushDataBlendFactorsV
                         | EmfPlusBrushDataFlags.BrushDataFocusScales
                         | EmfPlusBrushDataFlags.BrushDataIsGammaCorrected)) != 0;
    }

    public static EmfPlusPathGradientBrushOptionalData ReadOptionalData(
        EmfPlusBrushDataFlags value, BinaryReader reader)
    {
        EmfPlusPathGradientBrushOptionalData optionalData = new EmfPlusPathGradientBrushOptionalData();
        if ((value & EmfPlusBrushDataFlags.BrushDataTransform) == EmfPlusBrushDataFlags.BrushDataTransform)
        {
            optionalData.TransformMatrix = MatrixIO2.ReadMatrix(reader);
        }

        EmfPlusBlendBase blendPattern = null;
        // Either flag brings in one blend pattern, and when neither is set BlendPattern stays
        // null. For example, flags Transform plus FocusScales read a matrix, then focus data, and
        // no blend.
        if ((value & (EmfPlusBrushDataFlags.BrushDataPresetColors | EmfPlusBrushDataFlags.BrushDataBlendFactorsH)) != 0)
        {
            // BlendFactorsH picks the factors layout over the colors layout.
            blendPattern = ((value & EmfPlusBrushDataFlags.BrushDataBlendFactorsH) != 0)
                ? EmfPlusBlendFactorsSerializer.ReadBlendFactors(reader)
                : BlendColorsSerializer.ReadBlendColors(reader);
        }

        optionalData.BlendPattern = blendPattern;
        if ((value & EmfPlusBrushDataFlags.BrushDataFocusScales) == EmfPlusBrushDataFlags.BrushDataFocusScales)
        {
            optionalData.FocusScaleData = FocusScaleIO.ReadFocusScaleData(reader);
        }

        return optionalData;
    }

    public static void WriteOptionalData(EmfPlusPathGradientBrushOptionalData value, EmfPlusBrushDataFlags brushDataFlags, BinaryWriter writer)
    {
        if ((brushDataFlags & EmfPlusBrushDataFlags.BrushDataTransform) == EmfPlusBrushDataFlags.BrushDataTransform)
        {
            MatrixIO2.WriteMatrix(value.TransformMatrix, writer);
        }
        if ((brushDataFlags & (EmfPlusBrushDataFlags.BrushDataPresetColors | EmfPlusBrushDataFlags.BrushDataBlendFactorsH)) != 0)
        {
            // Both patterns are cast with as, so a pattern of the other blend type reaches its
            // serializer as null.
            if ((brushDataFlags & EmfPlusBrushDataFlags.BrushDataBlendFactorsH) != 0)
            {
                var blendPattern = value.BlendPattern as EmfPlusBlendFactors;
                EmfPlusBlendFactorsSerializer.WriteBlendFactors(blendPattern, writer);
            }
            else
            {
                BlendColorsSerializer.WriteBlendColors(value.BlendPattern as EmfPlusBlendColors, writer);
            }
        }
        if ((brushDataFlags & EmfPlusBrushDataFlags.BrushDataFocusScales) == EmfPlusBrushDataFlags.BrushDataFocusScales)
        {
            FocusScaleIO.WriteFocusScaleData(value.FocusScaleData, writer);
        }
    }
}
