/*
 * Parses one CSS component value from the token reader into the value struct chosen by TCoord. The
 * method reads a single component value and finds the concrete type by comparing TCoord against a
 * fixed list of ten struct types. For each content kind it returns that type's matching value:
 * Inherit, Initial or Unset, Auto or None for a keyword, or a FromLength result for a length.
 * Input the type does not accept yields null, while a TCoord outside the list or an unknown
 * content kind throws InvalidOperationException.
 */
using System;

static class CoordinateParser
{
    /// <summary>
    /// Callers must handle a null result as well as the struct returned boxed through
    /// IIdentityItem.
    /// </summary>
    internal static IIdentityItem ParseCoordinate<TCoord>(CssTokenReader reader)
        where TCoord : struct, IIdentityItem
    {
        // When no component value can be read, the method returns null before any type check, so
        // an unsupported TCoord does not throw for this input.
        CssValue4 topContainer = CssRuleParser.ParseComponentValue(reader);
        if ( topContainer == null )
            return null;

        // The default instance exists only to get its runtime type. Because TCoord is a struct,
        // GetType gives exactly TCoord, so each equality check below matches one type and never a
        // derived one.
        var typeTInstance = Activator.CreateInstance<TCoord>();
        var actualTCoordType = typeTInstance.GetType();

        // Each case tests the same ten types. Adding a coordinate type means adding a branch in
        // every case, or that case throws for it.
        switch (topContainer.GetContentType())
        {
            // CSS-wide keywords map straight to each type's own static value, with no further
            // validation.
            case CssValue4.ValueKind.Inherit:
                if (actualTCoordType == typeof(SizeValue))
                    return SizeValue.Inherit;
                else if (actualTCoordType == typeof(OffsetValue))
                    return OffsetValue.Inherit;
                else if (actualTCoordType == typeof(ExtentValue))
                    return ExtentValue.Inherit;
                else if (actualTCoordType == typeof(HorizontalPosition))
                    return HorizontalPosition.Inherit;
                else if (actualTCoordType == typeof(CssLength4))
                    return CssLength4.Inherit;
                else if (actualTCoordType == typeof(InsetValue))
                    return InsetValue.Inherit;
                else if (actualTCoordType == typeof(MinHeightValue))
                    return MinHeightValue.Inherit;
                else if (actualTCoordType == typeof(MinWidthValue))
                    return MinWidthValue.Inherit;
                else if (actualTCoordType == typeof(MaxHeightValue))
                    return MaxHeightValue.Inherit;
                else if (actualTCoordType == typeof(CssMaxWidth))
                    return CssMaxWidth.Inherit;
                // Reached only when TCoord is none of the listed types. The message names the type
                // and the case; the Initial, Unset, Keyword and Length cases end the same way.
                throw new InvalidOperationException(string.Format("Internal error - Unexpected specified type parameter TCoord '{0}' for {1} case", actualTCoordType.FullName, "Inherit"));
            // Same dispatch as Inherit, returning each type's Initial value.
            case CssValue4.ValueKind.Initial:
                if (actualTCoordType == typeof(SizeValue))
                    return SizeValue.Initial;
                else if (actualTCoordType == typeof(OffsetValue))
                    return OffsetValue.Initial;
                else if (actualTCoordType == typeof(ExtentValue))
                    return ExtentValue.Initial;
                else if (actualTCoordType == typeof(HorizontalPosition))
                    return HorizontalPosition.Initial;
                else if (actualTCoordType == typeof(CssLength4))
                    return CssLength4.Initial;
                else if (actualTCoordType == typeof(InsetValue))
                    return InsetValue.Initial;
                else if (actualTCoordType == typeof(MinHeightValue))
                    return MinHeightValue.Initial;
                else if (actualTCoordType == typeof(MinWidthValue))
                    return MinWidthValue.Initial;
                else if (actualTCoordType == typeof(MaxHeightValue))
                    return MaxHeightValue.Initial;
                else if (actualTCoordType == typeof(CssMaxWidth))
                    return CssMaxWidth.Initial;
                throw new InvalidOperationException(string.Format("Internal error - Unexpected specified type parameter TCoord '{0}' for {1} case", actualTCoordType.FullName, "Initial"));
            // Same dispatch again, returning each type's Unset value.
            case CssValue4.ValueKind.Unset:
                if (actualTCoordType == typeof(SizeValue))
                    return SizeValue.Unset;
                else if (actualTCoordType == typeof(OffsetValue))
                    return OffsetValue.Unset;
                else if (actualTCoordType == typeof(ExtentValue))
                    return ExtentValue.Unset;
                else if (actualTCoordType == typeof(HorizontalPosition))
                    return HorizontalPosition.Unset;
                else if (actualTCoordType == typeof(CssLength4))
                    return CssLength4.Unset;
                else if (actualTCoordType == typeof(InsetValue))
                    return InsetValue.Unset;
                else if (actualTCoordType == typeof(MinHeightValue))
                    return MinHeightValue.Unset;
                else if (actualTCoordType == typeof(MinWidthValue))
                    return MinWidthValue.Unset;
                else if (actualTCoordType == typeof(MaxHeightValue))
                    return MaxHeightValue.Unset;
                else if (actualTCoordType == typeof(CssMaxWidth))
                    return CssMaxWidth.Unset;
                throw new InvalidOperationException(string.Format("Internal error - Unexpected specified type parameter TCoord '{0}' for {1} case", actualTCoordType.FullName, "Unset"));
            // Only one keyword is accepted per type, compared case-insensitively: auto for eight
            // types and none for MaxHeightValue and CssMaxWidth. Any other keyword gives null, not
            // an exception. For example, ParseCoordinate<MaxHeightValue> with keyword AUTO returns
            // null, but with None it returns MaxHeightValue.None, and ParseCoordinate<SizeValue>
            // with Auto returns SizeValue.Auto.
            case CssValue4.ValueKind.Keyword:
                if (actualTCoordType == typeof(SizeValue))
                    return "auto".Equals(topContainer.GetKeywordValue(), StringComparison.OrdinalIgnoreCase) ? (IIdentityItem)SizeValue.Auto : null;
                else if (actualTCoordType == typeof(OffsetValue))
                    return "auto".Equals(topContainer.GetKeywordValue(), StringComparison.OrdinalIgnoreCase) ? (IIdentityItem)OffsetValue.Auto : null;
                else if (actualTCoordType == typeof(ExtentValue))
                    return "auto".Equals(topContainer.GetKeywordValue(), StringComparison.OrdinalIgnoreCase) ? (IIdentityItem)ExtentValue.Auto : null;
                else if (actualTCoordType == typeof(HorizontalPosition))
                    return "auto".Equals(topContainer.GetKeywordValue(), StringComparison.OrdinalIgnoreCase) ? (IIdentityItem)HorizontalPosition.Auto : null;
                else if (actualTCoordType == typeof(CssLength4))
                    return "auto".Equals(topContainer.GetKeywordValue(), StringComparison.OrdinalIgnoreCase) ? (IIdentityItem)CssLength4.Auto : null;
                else if (actualTCoordType == typeof(InsetValue))
                    return "auto".Equals(topContainer.GetKeywordValue(), StringComparison.OrdinalIgnoreCase) ? (IIdentityItem)InsetValue.Auto : null;
                else if (actualTCoordType == typeof(MinHeightValue))
                    return "auto".Equals(topContainer.GetKeywordValue(), StringComparison.OrdinalIgnoreCase) ? (IIdentityItem)MinHeightValue.Auto : null;
                else if (actualTCoordType == typeof(MinWidthValue))
                    return "auto".Equals(topContainer.GetKeywordValue(), StringComparison.OrdinalIgnoreCase) ? (IIdentityItem)MinWidthValue.Auto : null;
                else if (actualTCoordType == typeof(MaxHeightValue))
                    return "none".Equals(topContainer.GetKeywordValue(), StringComparison.OrdinalIgnoreCase) ? (IIdentityItem)MaxHeightValue.None : null;
                else if (actualTCoordType == typeof(CssMaxWidth))
                    return "none".Equals(topContainer.GetKeywordValue(), StringComparison.OrdinalIgnoreCase) ? (IIdentityItem)CssMaxWidth.None : null;
                throw new InvalidOperationException(string.Format("Internal error - Unexpected specified type parameter TCoord '{0}' for {1} case", actualTCoordType.FullName, "Keyword"));
            // Length values are accepted under two different rules, depending on the type.
            case CssValue4.ValueKind.Length:
                var lengthV = topContainer.GetLengthValue();
                // For the eight types up to CssMaxWidth, a unit value of 0 is rejected with null.
                // MinHeightValue and MinWidthValue instead reject percentage and typographic
                // absolute units and do not check for unit 0. The order of these branches has no
                // effect, because each compares one exact type.
                if (actualTCoordType == typeof(SizeValue))
                    return (lengthV.GetUnit() != 0) ? (IIdentityItem)SizeValue.FromLength(lengthV) : null;
                else if (actualTCoordType == typeof(OffsetValue))
                    return (lengthV.GetUnit() != 0) ? (IIdentityItem)OffsetValue.FromLength(lengthV) : null;
                else if (actualTCoordType == typeof(ExtentValue))
                    return (lengthV.GetUnit() != 0) ? (IIdentityItem)ExtentValue.FromLength(lengthV) : null;
                else if (actualTCoordType == typeof(HorizontalPosition))
                    return (lengthV.GetUnit() != 0) ? (IIdentityItem)HorizontalPosition.FromLength(lengthV) : null;
                else if (actualTCoordType == typeof(CssLength4))
                    return (lengthV.GetUnit() != 0) ? (IIdentityItem)CssLength4.FromLength(lengthV) : null;
                else if (actualTCoordType == typeof(InsetValue))
                    return (lengthV.GetUnit() != 0) ? (IIdentityItem)InsetValue.FromLength(lengthV) : null;
                else if (actualTCoordType == typeof(MaxHeightValue))
                    return (lengthV.GetUnit() != 0) ? (IIdentityItem)MaxHeightValue.FromLength(lengthV) : null;
                else if (actualTCoordType == typeof(CssMaxWidth))
                    return (lengthV.GetUnit() != 0) ? (IIdentityItem)CssMaxWidth.FromLength(lengthV) : null;
                else if (actualTCoordType == typeof(MinHeightValue))
                    return (!lengthV.IsPercentageUnit() && !lengthV.IsTypographicAbsoluteUnit()) ? (IIdentityItem)MinHeightValue.FromLength(lengthV) : null;
                else if (actualTCoordType == typeof(MinWidthValue))
                    return (!lengthV.IsPercentageUnit() && !lengthV.IsTypographicAbsoluteUnit()) ? (IIdentityItem)MinWidthValue.FromLength(lengthV) : null;
                throw new InvalidOperationException(string.Format("Internal error - Unexpected specified type parameter TCoord '{0}' for {1} case", actualTCoordType.FullName, "Length"));
            // Reached for a content kind not handled above; the message gives the kind both by
            // name and by its integer value.
            default:
                throw new InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'", topContainer.GetContentType(), (int)topContainer.GetContentType(), "CoordinateRecognizer.TryParse"));
        }
    }
}
