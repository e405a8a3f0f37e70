/*
 * Reads one simple CSS value and turns it into a value of the coordinate type chosen by TCoord.
 * The parsed value's content kind picks a branch. Within that branch, the runtime type of TCoord
 * is compared against a fixed list of ten types, either to select a shared keyword instance or to
 * build one from a length. A value the type does not accept yields null, while a TCoord missing
 * from the list or an unknown content kind throws InvalidOperationException.
 */
using System;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

/// <summary>
/// CSS grammar element coordinates recognizer by its internal constituent (keyword or length)
/// </summary>
internal static class CoordinateRecognizer
{
    /// <summary>
    /// The method tries to recognize the value read by the specified <paramref name="parser"/> as the specified <typeparamref name="TCoord"/>.
    /// </summary>
    /// <typeparam name="TCoord"></typeparam>
    /// <param name="parser"></param>
    /// <returns><c>null</c> if the value was invalid, otherwise a new instance of the specified type.</returns>
    internal static ICssLengthValue TryParseCoordinate<TCoord>(CssValueParser3 parser) where TCoord : struct, ICssLengthValue
    {
        // When ParseSimpleValue yields nothing, the method returns null at once. This is the same
        // result as a value the type rejects, so callers cannot tell the two cases apart.
        CssValue5 container = CssStylesheetParser.ParseSimpleValue(parser);
        if (container == null)
            return null;

        // Because TCoord is constrained to a struct, new TCoord() is never null and GetType()
        // returns exactly TCoord. The instance exists only to get that Type for the exact-match
        // equality checks below.
        var coordType = new TCoord().GetType();
        // Each case repeats the same ten type checks, so a new coordinate type has to be added to
        // all five cases. A type listed in one case but missing from another reaches that case's
        // throw instead of returning a value or null.
        switch (container.GetContentType())
        {
            // The CSS-wide keywords map to each type's shared instance; CssRightValue exposes them
            // under different member names (InheritValue, InitialValue, UnsetValue), so its line
            // differs from the rest.
            case CssValue5.ContentKind.Inherit:
                if (coordType == typeof(CssTopValue)) return CssTopValue.Inherit;
                if (coordType == typeof(CssLengthValue)) return CssLengthValue.Inherit;
                if (coordType == typeof(CssOffsetValue)) return CssOffsetValue.Inherit;
                if (coordType == typeof(CssRightValue)) return CssRightValue.InheritValue;
                if (coordType == typeof(CssHeight)) return CssHeight.Inherit;
                if (coordType == typeof(CssLength6)) return CssLength6.Inherit;
                if (coordType == typeof(MinHeightValue2)) return MinHeightValue2.Inherit;
                if (coordType == typeof(MinWidth)) return MinWidth.Inherit;
                if (coordType == typeof(MaxHeight)) return MaxHeight.Inherit;
                if (coordType == typeof(OutlineCoordinate)) return OutlineCoordinate.Inherit;
                // Reaching this throw means TCoord is a struct implementing ICssLengthValue but
                // not one of the listed types. That is treated as a programming error, not as
                // invalid input.
                throw new InvalidOperationException(string.Format("Internal error - Unexpected specified type parameter TCoord '{0}' for Inherit case", coordType.FullName));
            case CssValue5.ContentKind.Initial:
                if (coordType == typeof(CssTopValue)) return CssTopValue.Initial;
                if (coordType == typeof(CssLengthValue)) return CssLengthValue.Initial;
                if (coordType == typeof(CssOffsetValue)) return CssOffsetValue.Initial;
                if (coordType == typeof(CssRightValue)) return CssRightValue.InitialValue;
                if (coordType == typeof(CssHeight)) return CssHeight.Initial;
                if (coordType == typeof(CssLength6)) return CssLength6.Initial;
                if (coordType == typeof(MinHeightValue2)) return MinHeightValue2.Initial;
                if (coordType == typeof(MinWidth)) return MinWidth.Initial;
                if (coordType == typeof(MaxHeight)) return MaxHeight.Initial;
                if (coordType == typeof(OutlineCoordinate)) return OutlineCoordinate.Unset;
                throw new InvalidOperationException(string.Format("Internal error - Unexpected specified type parameter TCoord '{0}' for Initial case", coordType.FullName));
            case CssValue5.ContentKind.Unset:
                if (coordType == typeof(CssTopValue)) return CssTopValue.Unset;
                if (coordType == typeof(CssLengthValue)) return CssLengthValue.Unset;
                if (coordType == typeof(CssOffsetValue)) return CssOffsetValue.Unset;
                if (coordType == typeof(CssRightValue)) return CssRightValue.UnsetValue;
                if (coordType == typeof(CssHeight)) return CssHeight.Unset;
                if (coordType == typeof(CssLength6)) return CssLength6.Unset;
                if (coordType == typeof(MinHeightValue2)) return MinHeightValue2.Unset;
                if (coordType == typeof(MinWidth)) return MinWidth.Unset;
                if (coordType == typeof(MaxHeight)) return MaxHeight.Unset;
                if (coordType == typeof(OutlineCoordinate)) return OutlineCoordinate.Auto;
                throw new InvalidOperationException(string.Format("Internal error - Unexpected specified type parameter TCoord '{0}' for Unset case", coordType.FullName));
            // Each type accepts exactly one keyword, matched with an ordinal case-insensitive
            // comparison: "auto" for most types, and "none" for MaxHeight and OutlineCoordinate.
            // For example, with TCoord = CssHeight, "AUTO" returns CssHeight.Auto while "none"
            // returns null.
            case CssValue5.ContentKind.Keyword:
                // The cast to ICssLengthValue gives both branches of the conditional a common
                // reference type that null fits, and it boxes the struct instance.
                if (coordType == typeof(CssTopValue))
                    return string.Equals("auto", container.GetKeyword(), StringComparison.OrdinalIgnoreCase) ? (ICssLengthValue)CssTopValue.Auto : null;
                if (coordType == typeof(CssLengthValue))
                    return string.Equals("auto", container.GetKeyword(), StringComparison.OrdinalIgnoreCase) ? (ICssLengthValue)CssLengthValue.Auto : null;
                if (coordType == typeof(CssOffsetValue))
                    return string.Equals("auto", container.GetKeyword(), StringComparison.OrdinalIgnoreCase) ? (ICssLengthValue)CssOffsetValue.Auto : null;
                if (coordType == typeof(CssRightValue))
                    return string.Equals("auto", container.GetKeyword(), StringComparison.OrdinalIgnoreCase) ? (ICssLengthValue)CssRightValue.AutoValue : null;
                if (coordType == typeof(CssHeight))
                    return string.Equals("auto", container.GetKeyword(), StringComparison.OrdinalIgnoreCase) ? (ICssLengthValue)CssHeight.Auto : null;
                if (coordType == typeof(CssLength6))
                    return string.Equals("auto", container.GetKeyword(), StringComparison.OrdinalIgnoreCase) ? (ICssLengthValue)CssLength6.Auto : null;
                if (coordType == typeof(MinHeightValue2))
                    return string.Equals("auto", container.GetKeyword(), StringComparison.OrdinalIgnoreCase) ? (ICssLengthValue)MinHeightValue2.Auto : null;
                if (coordType == typeof(MinWidth))
                    return string.Equals("auto", container.GetKeyword(), StringComparison.OrdinalIgnoreCase) ? (ICssLengthValue)MinWidth.Auto : null;
                if (coordType == typeof(MaxHeight))
                    return string.Equals("none", container.GetKeyword(), StringComparison.OrdinalIgnoreCase) ? (ICssLengthValue)MaxHeight.None : null;
                if (coordType == typeof(OutlineCoordinate))
                    return string.Equals("none", container.GetKeyword(), StringComparison.OrdinalIgnoreCase) ? (ICssLengthValue)OutlineCoordinate.Initial : null;
                throw new InvalidOperationException(string.Format("Internal error - Unexpected specified type parameter TCoord '{0}' for Keyword case", coordType.FullName));
            // GetLength is read once and shared by every check below. For eight of the types, a
            // length is accepted only when IsUnitless is false, and FromLength builds the value
            // from it.
            case CssValue5.ContentKind.Length:
                var len = container.GetLength();
                if (coordType == typeof(CssTopValue)) return !len.IsUnitless ? (ICssLengthValue)CssTopValue.FromLength(len) : null;
                if (coordType == typeof(CssLengthValue)) return !len.IsUnitless ? (ICssLengthValue)CssLengthValue.FromLength(len) : null;
                if (coordType == typeof(CssOffsetValue)) return !len.IsUnitless ? (ICssLengthValue)CssOffsetValue.FromLength(len) : null;
                if (coordType == typeof(CssRightValue)) return !len.IsUnitless ? (ICssLengthValue)CssRightValue.FromLength(len) : null;
                if (coordType == typeof(CssHeight)) return !len.IsUnitless ? (ICssLengthValue)CssHeight.FromLength(len) : null;
                if (coordType == typeof(CssLength6)) return !len.IsUnitless ? (ICssLengthValue)CssLength6.FromLength(len) : null;
                if (coordType == typeof(MaxHeight)) return !len.IsUnitless ? (ICssLengthValue)MaxHeight.FromLength(len) : null;
                if (coordType == typeof(OutlineCoordinate)) return !len.IsUnitless ? (ICssLengthValue)OutlineCoordinate.FromLength(len) : null;
                // MinHeightValue2 and MinWidth use a different test: they reject lengths flagged
                // IsUnitlessNonZero or IsNegative. So for these two types negative lengths are
                // refused, a check this method does not make for the other eight.
                if (coordType == typeof(MinHeightValue2)) return (!len.IsUnitlessNonZero && !len.IsNegative) ? (ICssLengthValue)MinHeightValue2.FromLength(len) : null;
                if (coordType == typeof(MinWidth)) return (!len.IsUnitlessNonZero && !len.IsNegative) ? (ICssLengthValue)MinWidth.FromLength(len) : null;
                throw new InvalidOperationException(string.Format("Internal error - Unexpected specified type parameter TCoord '{0}' for Length case", coordType.FullName));
            // Any content kind other than the five handled throws, and the message reports the
            // kind's name and numeric value.
            default: throw new InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'", container.GetContentType(), (int)container.GetContentType(), "CoordinateRecognizer.TryParse"));
        }
    }
}
