/*
 * Reads and writes the optional part of an EMF+ linear gradient brush: an optional transform
 * matrix, then blend data whose kind and slot the flags decide. Both methods walk the same flag
 * tree, so data written with a set of flags reads back into the same slots of the two-element
 * BlendPattern array.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class EmfPlusBrushDataSerializer2
{
    public static EmfPlusLinearGradientBrushOptionalData ReadLinearGradientBrushOptionalData(EmfPlusBrushDataFlags flags, BinaryReader reader)
    {
        var data = new EmfPlusLinearGradientBrushOptionalData();

        // In case, when BrushDataTransform is set
        if ((flags & EmfPlusBrushDataFlags.BrushDataTransform) > 0)
        {
            data.TransformMatrix = MatrixIO2.ReadMatrix(reader);
        }

        // Slot 0 and slot 1 are fixed positions, so a blend read for one direction keeps its place
        // even when the other slot stays null.
        var blends = new EmfPlusBlendBase[2];
        // Without preset colors, H alone fills slot 1, H together with V fills slot 0 then slot 1,
        // V alone fills slot 0, and neither reads nothing.
        if ((flags & EmfPlusBrushDataFlags.BrushDataPresetColors) == 0)
        {
            if ((flags & EmfPlusBrushDataFlags.BrushDataBlendFactorsH) == 0)
            {
                if ((flags & EmfPlusBrushDataFlags.BrushDataBlendFactorsV) > 0)
                {
                    blends[0] = EmfPlusBlendFactorsSerializer.ReadBlendFactors(reader);
                }
            }
            else
            {
                if ((flags & EmfPlusBrushDataFlags.BrushDataBlendFactorsV) == 0)
                {
                    blends[1] = EmfPlusBlendFactorsSerializer.ReadBlendFactors(reader);
                }
                else
                {
                    blends[0] = EmfPlusBlendFactorsSerializer.ReadBlendFactors(reader);
                    blends[1] = EmfPlusBlendFactorsSerializer.ReadBlendFactors(reader);
                }
            }
        }
        else
        {
            // With preset colors, blend colors fill slot 0 when neither H nor V is set, V alone
            // reads factors into slot 0, and any H flag reads nothing.
            if ((flags & EmfPlusBrushDataFlags.BrushDataBlendFactorsH) == 0)
            {
                if ((flags & EmfPlusBrushDataFlags.BrushDataBlendFactorsV) == 0)
                {
                    blends[0] = BlendColorsSerializer.ReadBlendColors(reader);
                }
                else
                {
                    blends[0] = EmfPlusBlendFactorsSerializer.ReadBlendFactors(reader);
                }
            }
        }

        // BlendPattern stays null when no blend data was read, for example when only the transform
        // flag is set.
        data.BlendPattern = blends[0] != null || blends[1] != null ? blends : null;

        return data;
    }
    public static void WriteLinearGradientBrushOptionalData(EmfPlusLinearGradientBrushOptionalData data, EmfPlusBrushDataFlags flags, BinaryWriter writer)
    {
        // The transform is written first, matching the order in which the reader expects it.
        if ((flags & EmfPlusBrushDataFlags.BrushDataTransform) > 0)
        {
            MatrixIO2.WriteMatrix(data.TransformMatrix, writer);
        }

        // blends is indexed whenever a blend flag or the preset colors flag calls for data, so
        // BlendPattern must then be non-null, with each used slot holding the type written for it.
        var blends = data.BlendPattern;
        if ((flags & EmfPlusBrushDataFlags.BrushDataPresetColors) == 0)
        {
            if ((flags & EmfPlusBrushDataFlags.BrushDataBlendFactorsH) == 0)
            {
                // Only the vertical blend factors can follow the transform in this case.
                if ((flags & EmfPlusBrushDataFlags.BrushDataBlendFactorsV) > 0)
                {
                    EmfPlusBlendFactorsSerializer.WriteBlendFactors((blends[0] as EmfPlusBlendFactors), writer);
                }
                return;
            }
            else
            {
                if ((flags & EmfPlusBrushDataFlags.BrushDataBlendFactorsV) == 0)
                {
                    // H alone writes from slot 1, matching where the reader puts a lone horizontal
                    // blend.
                    EmfPlusBlendFactorsSerializer.WriteBlendFactors((blends[1] as EmfPlusBlendFactors), writer);
                }
                else
                {
                    EmfPlusBlendFactorsSerializer.WriteBlendFactors((blends[0] as EmfPlusBlendFactors), writer);
                    EmfPlusBlendFactorsSerializer.WriteBlendFactors((blends[1] as EmfPlusBlendFactors), writer);
                }
            }
        }
        else
        {
            // Mirrors the reader's preset branch, so nothing is written when H is set.
            if ((flags & EmfPlusBrushDataFlags.BrushDataBlendFactorsH) == 0)
            {
                if ((flags & EmfPlusBrushDataFlags.BrushDataBlendFactorsV) == 0)
                {
                    BlendColorsSerializer.WriteBlendColors((blends[0] as EmfPlusBlendColors), writer);
                }
                else
                {
                    EmfPlusBlendFactorsSerializer.WriteBlendFactors((blends[0] as EmfPlusBlendFactors), writer);
                }
            }
        }
    }
}
