/// <summary>
/// Cache of boxed constants.
/// </summary>
internal static class BoxingCache
{
    /// <summary>
    /// true constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedTrue = true;

    /// <summary>
    /// false constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedFalse = false;

    /// <summary>
    /// -1 constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedMinusOne = -1;

    /// <summary>
    /// 0 constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedZero = 0;

    /// <summary>
    /// 1 constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedOne = 1;

    /// <summary>
    /// 2 constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedTwo = 2;

    /// <summary>
    /// 3 constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedThree = 3;

    /// <summary>
    /// 4 constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedFour = 4;

    /// <summary>
    /// 5 constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedFive = 5;

    /// <summary>
    /// 6 constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedSix = 6;

    /// <summary>
    /// 7 constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedSeven = 7;

    /// <summary>
    /// 8 constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedEight = 8;

    /// <summary>
    /// -1L constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedMinusOneLong = -1L;

    /// <summary>
    /// 0L constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedZeroLong = 0L;

    /// <summary>
    /// 1L constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedOneLong = 1L;

    /// <summary>
    /// 2L constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedTwoLong = 2L;

    /// <summary>
    /// 3L constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedThreeLong = 3L;

    /// <summary>
    /// 4L constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedFourLong = 4L;

    /// <summary>
    /// 5L constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedFiveLong = 5L;

    /// <summary>
    /// 6L constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedSixLong = 6L;

    /// <summary>
    /// 7L constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedSevenLong = 7L;

    /// <summary>
    /// 8L constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedEightLong = 8L;

    /// <summary>
    /// NaN constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedNaN = double.NaN;

    /// <summary>
    /// PositiveInfinity constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedPositiveInfinity = double.PositiveInfinity;

    /// <summary>
    /// NegativeInfinity constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedNegativeInfinity = double.NegativeInfinity;

    /// <summary>
    /// +0.0 (Positive) constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedZeroDouble = 0.0;

    /// <summary>
    /// -0.0 (Negative) constant boxed into an object.
    /// </summary>
    internal static readonly object BoxedNegativeZeroDouble = -0.0;

    /// <summary>
    /// Returns shared boxes for common values so that frequent boxing does not allocate. Callers
    /// must not rely on reference identity for values outside the cached set.
    /// </summary>
    internal static object Box(bool value)
    {
        return value ? BoxedTrue : BoxedFalse;
    }

    /// <summary>
    /// Only -1 through 8 share a cached box, and every other value is boxed freshly.
    /// </summary>
    internal static object Box(int value)
    {
        object result = null;
        switch (value)
        {
            default:
                result = value;
                break;
            case -1:
                result = BoxedMinusOne;
                break;
            case 0:
                result = BoxedZero;
                break;
            case 1:
                result = BoxedOne;
                break;
            case 2:
                result = BoxedTwo;
                break;
            case 3:
                result = BoxedThree;
                break;
            case 4:
                result = BoxedFour;
                break;
            case 5:
                result = BoxedFive;
                break;
            case 6:
                result = BoxedSix;
                break;
            case 7:
                result = BoxedSeven;
                break;
            case 8:
                result = BoxedEight;
                break;
        }
        return result;
    }

    /// <summary>
    /// This matches the int cache, so only -1L through 8L are shared.
    /// </summary>
    internal static object Box(long value)
    {
        object result = null;
        switch (value)
        {
            default:
                result = value;
                break;
            case -1L:
                result = BoxedMinusOneLong;
                break;
            case 0L:
                result = BoxedZeroLong;
                break;
            case 1L:
                result = BoxedOneLong;
                break;
            case 2L:
                result = BoxedTwoLong;
                break;
            case 3L:
                result = BoxedThreeLong;
                break;
            case 4L:
                result = BoxedFourLong;
                break;
            case 5L:
                result = BoxedFiveLong;
                break;
            case 6L:
                result = BoxedSixLong;
                break;
            case 7L:
                result = BoxedSevenLong;
                break;
            case 8L:
                result = BoxedEightLong;
                break;
        }
        return result;
    }

    /// <summary>
    /// Decimals are never cached, so every call returns a new box.
    /// </summary>
    internal static object Box(decimal value)
    {
        return value;
    }

    /// <summary>
    /// Zero is tested first because +0.0 and -0.0 compare equal. Dividing 1.0 by the value tells
    /// them apart, since -0.0 gives negative infinity.
    /// </summary>
    internal static object Box(double value)
    {
        if (value == 0.0)
        {
            if (double.IsNegativeInfinity(1.0 / value))
            {
                return BoxedNegativeZeroDouble;
            }
            return BoxedZeroDouble;
        }
        if (double.IsInfinity(value))
        {
            if (!double.IsPositiveInfinity(value))
            {
                return BoxedNegativeInfinity;
            }
            return BoxedPositiveInfinity;
        }
        // NaN never equals itself, so it is detected with IsNaN rather than in the zero test.
        if (double.IsNaN(value))
        {
            return BoxedNaN;
        }
        return value;
    }
}
