/// <summary>
/// Static helpers for axis-dependent geometry. Bit 0 of ArcFlags chooses between the X and Y
/// components. The comparers order CurveStepper instances by frame X or Y for sorting.
/// ComputeFraction maps an integer to a fraction, and FindFirstMatch scans a linked chain of nodes
/// for a constraint hit.
/// </summary>
internal sealed class GeometryHelpers {
    /// <summary>
    /// Sets parity to bit 0 and halves the fraction once for each remaining bit. It then adds twice
    /// the fraction for each step in the low bits of half minus one. For example, 6 gives parity 0,
    /// level 2, fraction 0.125, index 2 and a result of 0.625, while 0 and 1 both return 0.5.
    /// </summary>
    public static double ComputeFraction(int value, ref int parity) {
        double fraction = 0.5;
        parity = value & 1;
        int half = value >> 1;
        int level = 0;
        while ((value = value >> 1) != 0) {
            fraction /= 2d;
            level++;
        }
        if (level != 0) {
            int index = half - 1 & (1 << level) - 1;
            fraction += fraction * 2d * index;
        }
        return fraction;
    }
    public static int GetLowBit(ArcFlags flags) {
        return (int)flags & 1;
    }
    public static float PickFloatOrDefault(Vector22 vector, ArcFlags flags) {
        // A clear bit 0 selects X and a set bit selects Y; the Alternate variants invert this
        // choice.
        if (GetLowBit(flags) == 0) {
            return vector.X;
        }
        return vector.Y;
    }
    public static float PickFloatAlternate(Vector22 vector, ArcFlags flags) {
        if (GetLowBit(flags) != 0) {
            return vector.X;
        }
        return vector.Y;
    }
    public static double PickDoubleOrDefault(Vector2D vector, ArcFlags flags) {
        if (GetLowBit(flags) == 0) {
            return vector.GetX();
        }
        return vector.GetY();
    }
    public static double PickDoubleAlternate(Vector2D vector, ArcFlags flags) {
        if (GetLowBit(flags) != 0) {
            return vector.GetX();
        }
        return vector.GetY();
    }
    public static float GetComponent(FloatRect2 rect, ArcFlags flags) {
        // Only an exact single flag matches; combined or other values return 0.
        switch (flags) {
        case ArcFlags.Left:
            return rect.Left;
        case ArcFlags.Top:
            return rect.Top;
        case ArcFlags.Right:
            return rect.Right;
        case ArcFlags.Bottom:
            return rect.Bottom;
        default:
            return 0f;
        }
    }
    /// <summary>
    /// A set bit 0 passes X with Left and Right to the comparer; otherwise it passes Y with Top and
    /// Bottom.
    /// </summary>
    public static bool IsInside(FloatRect2 rect, Vector22 point, ArcFlags flags) {
        if (GetLowBit(flags) != 0) {
            return NumericComparer.IsOrderedSingle(rect.Left, point.X, rect.Right);
        }
        return NumericComparer.IsOrderedSingle(rect.Top, point.Y, rect.Bottom);
    }
    public static bool IsFlagClear(ArcFlags flags) {
        return (flags & ArcFlags.Right) == 0;
    }
    public static int CompareXAscending(CurveStepper first, CurveStepper second) {
        // Returns -1, 0 or 1 for use as a Comparison, and a NaN coordinate compares as equal. The
        // Descending variants swap the operands.
        if (first.Frame.X > second.Frame.X) {
            return 1;
        }
        if (first.Frame.X < second.Frame.X) {
            return -1;
        }
        return 0;
    }
    public static int CompareXDescending(CurveStepper first, CurveStepper second) {
        if (second.Frame.X > first.Frame.X) {
            return 1;
        }
        if (second.Frame.X < first.Frame.X) {
            return -1;
        }
        return 0;
    }
    public static int CompareYAscending(CurveStepper first, CurveStepper second) {
        if (first.Frame.Y > second.Frame.Y) {
            return 1;
        }
        if (first.Frame.Y < second.Frame.Y) {
            return -1;
        }
        return 0;
    }
    public static int CompareYDescending(CurveStepper first, CurveStepper second) {
        if (second.Frame.Y > first.Frame.Y) {
            return 1;
        }
        if (second.Frame.Y < first.Frame.Y) {
            return -1;
        }
        return 0;
    }
    public static bool IsOpposite(Vector2D vector, ArcFlags flags) {
        // A flag value of 1 returns true when X > 0, 0 when Y <= 0, 2 when Y > 0, and 3 when X <=
        // 0.
        bool positive = PickDoubleAlternate(vector, flags) > 0d;
        bool expected = ((int)flags + 1 & 2) != 0;
        return positive == expected;
    }
    public static ConstraintNode FindFirstMatch(ElementNode3 start) {
        // Repeats the full walk from start up to 10 times, skipping dirty nodes, and returns null
        // if no pass yields a hit.
        for (int attempt = 0; attempt < 10; attempt++) {
            ElementNode3 node = start;
            do {
                if (!node.IsDirty()) {
                    ConstraintNode hit = node.TryHit(start);
                    if (hit != null) {
                        return hit;
                    }
                }
                node = node.GetNext();
            } while (node != null);
        }
        return null;
    }
}
