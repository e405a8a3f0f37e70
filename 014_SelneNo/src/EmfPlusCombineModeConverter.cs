/*
 * Maps each of the six EMF+ combine modes to the System.Drawing.Drawing2D CombineMode member of
 * the same name. Any other value throws NotSupportedException.
 */
using System;
using System.Drawing.Drawing2D;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

internal static class EmfPlusCombineModeConverter
{
    public static CombineMode ToCombineMode(EmfPlusCombineMode compositeMode)
    {
        switch (compositeMode)
        {
            case EmfPlusCombineMode.CombineModeIntersect:
                return CombineMode.Intersect;

            case EmfPlusCombineMode.CombineModeUnion:
                return CombineMode.Union;

            case EmfPlusCombineMode.CombineModeXor:
                return CombineMode.Xor;

            case EmfPlusCombineMode.CombineModeExclude:
                return CombineMode.Exclude;

            case EmfPlusCombineMode.CombineModeReplace:
                return CombineMode.Replace;

            case EmfPlusCombineMode.CombineModeComplement:
                return CombineMode.Complement;

            // A value outside the six named modes, such as a number cast to the enum, is rejected
            // rather than passed through.
            default:
                throw new NotSupportedException();
        }
    }
}
