/// <summary>
/// Decides whether two brush option objects describe the same fill. AreNodesEqual requires equal
/// kinds and then casts both sides to the type for that kind. Each typed comparer first runs
/// AreBaseEqual on the shared fields and then checks its own, and the AreSequencesEqual overloads
/// compare path, stop and color data element by element. Every comparer returns false at the first
/// difference, and the compareTransform flag reaches only the transform check in AreBaseEqual.
/// </summary>
internal static class ComparisonHelper
{
    public static bool AreNodesEqual(BrushOptions lhs, BrushOptions rhs, bool compareTransform)
    {
        // Checked before the switch so both casts below succeed for the matched kind.
        if (lhs.GetKind() != rhs.GetKind())
            return false;
        
        switch (lhs.GetKind())
        {
            case ShapeKind2.Pattern:
                return AreRunsEqual((GradientSource) lhs, (GradientSource) rhs, compareTransform);
            case ShapeKind2.Gradient:
                return AreFieldsEqual((BitmapImage) lhs, (BitmapImage) rhs, compareTransform);
            case ShapeKind2.Texture:
                return AreShapesEqual((TextureBrush2) lhs, (TextureBrush2) rhs, compareTransform);
            // Kinds outside the three handled here are never equal, even when both arguments are
            // the same object.
            default:
                return false;
        }
    }

    public static bool AreRunsEqual(GradientSource lhs, GradientSource rhs, bool compareTransform)
    {
        if (!AreBaseEqual(lhs, rhs, compareTransform))
            return false;

        if (!ColorValue2.AreEqual(lhs.GetForeColor(), rhs.GetForeColor()))
            return false;

        if (!ColorValue2.AreEqual(lhs.GetBackColor(), rhs.GetBackColor()))
            return false;

        if (!lhs.GetStyle().Equals((object)rhs.GetStyle()))
            return false;
        
        return true;
    }

    public static bool AreShapesEqual(TextureBrush2 lhs, TextureBrush2 rhs, bool compareTransform)
    {
        if (!AreBaseEqual(lhs, rhs, compareTransform))
            return false;

        if (lhs.GetWrapMode() != rhs.GetWrapMode())
            return false;

        if (!lhs.GetRect().Equals(rhs.GetRect()))
            return false;

        // Images and ratios are compared source first, then target; any mismatch ends the
        // comparison.
        if (!ImageReference.AreEqual(lhs.GetSourceImage(), rhs.GetSourceImage()))
            return false;

        if (!FloatFlagKey.AreEqual(lhs.GetSourceRatio(), rhs.GetSourceRatio()))
            return false;

        if (!ImageReference.AreEqual(lhs.GetTargetImage(), rhs.GetTargetImage()))
            return false;

        if (!FloatFlagKey.AreEqual(lhs.GetTargetRatio(), rhs.GetTargetRatio()))
            return false;

        return true;
    }

    public static bool AreFieldsEqual(BitmapImage lhs, BitmapImage rhs, bool compareTransform)
    {
        // Transforms are compared only when compareTransform is true.
        if (!AreBaseEqual(lhs, rhs, compareTransform))
            return false;

        if (!ColorValue2.AreEqual(lhs.GetColor(), rhs.GetColor()))
            return false;

        if (!lhs.GetBounds().Equals(rhs.GetBounds()))
            return false;

        if (!AreSequencesEqual(lhs.GetStops(), rhs.GetStops()))
            return false;

        if (!AreSequencesEqual(lhs.GetColors(), rhs.GetColors()))
            return false;
        
        return true;
    }

    private static bool AreBaseEqual(BrushOptions lhs, BrushOptions rhs, bool compareTransform)
    {
        // When compareTransform is false, two brushes that differ only by transform still count as
        // equal.
        if (compareTransform && !TransformMatrix.AreEqual(lhs.GetTransform(), rhs.GetTransform()))
            return false;
            
        if (lhs.GetWrapMode() != rhs.GetWrapMode())
            return false;

        if (!ArrayUtil2.AreEqual(lhs.GetBlendFactors(), rhs.GetBlendFactors()))
            return false;

        if (!ArrayUtil2.AreEqual(lhs.GetBlendPositions(), rhs.GetBlendPositions()))
            return false;

        // The path goes through the PathData overload, which treats two null paths as equal.
        if (!AreSequencesEqual(lhs.GetPath(), rhs.GetPath()))
            return false;

        return true;
    }

    private static bool AreSequencesEqual(PathData lhs, PathData rhs)
    {
        // The same reference, or two nulls, is equal; exactly one null is not.
        if ((object)lhs == (object)rhs)
            return true;

        if (lhs == null || rhs == null)
            return false;

        if (lhs.GetFillMode() != rhs.GetFillMode())
            return false;

        if (lhs.GetSegmentCount() != rhs.GetSegmentCount())
            return false;

        // Segments are matched by index, so the same segments in a different order compare
        // unequal.
        for (int i = 0; i < lhs.GetSegmentCount(); i++)
        {
            if (lhs.GetSegments()[i].GetKind() != rhs.GetSegments()[i].GetKind())
                return false;

            if (lhs.GetSegments()[i].IsClosed() != rhs.GetSegments()[i].IsClosed())
                return false;

            // Point counts must match before the points are compared pairwise.
            if (lhs.GetSegments()[i].GetPoints().Count != rhs.GetSegments()[i].GetPoints().Count)
                return false;

            for (int j = 0; j < lhs.GetSegments()[i].GetPoints().Count; j++)
            {
                // Example: two segments of three points each that differ only in the third point
                // return false at j = 2.
                if (!lhs.GetSegments()[i].GetPoints()[j].IsEqualTo(rhs.GetSegments()[i].GetPoints()[j]))
                    return false;
            }
        }

        return true;
    }
    
    private static bool AreSequencesEqual(GradientStop3[] lhs, GradientStop3[] rhs)
    {
        // Reference equality covers two null arrays. A null array against an empty one is unequal,
        // while two empty arrays are equal.
        if (lhs == rhs)
            return true;

        if (lhs == null || rhs == null)
            return false;

        if (lhs.Length != rhs.Length)
            return false;

        for (int i = 0; i < lhs.Length; i++)
        {
            if (!GradientStop3.AreEqual(lhs[i], rhs[i]))
                return false;
        }

        return true;
    }

    private static bool AreSequencesEqual(ColorValue2[] lhs, ColorValue2[] rhs)
    {
        if (lhs == rhs)
            return true;

        if (lhs == null || rhs == null)
            return false;

        if (lhs.Length != rhs.Length)
            return false;

        for (int i = 0; i < lhs.Length; i++)
        {
            // Colors are paired by index, so the same colors in a different order differ.
            if (!ColorValue2.AreEqual(lhs[i], rhs[i]))
                return false;
        }

        return true;
    }
}
