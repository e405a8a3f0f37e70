/*
 * CssValueFactory turns a token stream into one of ten sizing value structs, selected by the type
 * argument. Parsing happens once, and the kind of the parsed value picks the route. The inherit,
 * initial and unset kinds map to one fixed static member per type. Other keywords go to
 * ResolveKeyword, and lengths go to ResolveLength. A type outside the ten throws
 * InvalidOperationException, while a keyword that does not match or a length that is rejected
 * yields null.
 */
using System;

internal static class CssValueFactory
{
    /// <summary>
    /// The struct constraint makes CreateInstance build a default value. That value is used only
    /// for its runtime type, which for a struct equals typeof(TCoord).
    /// </summary>
    internal static IDescribable ResolveValue<TCoord>(CssTokenStream generic) where TCoord : struct, IDescribable
    {
        var distinctType = Activator.CreateInstance<TCoord>().GetType();
        var generic2 = CssTreeBuilder.ParseComponentValue(generic);
        // A failed parse also returns null, so callers cannot tell a parse failure from a rejected
        // value.
        if (generic2 == null)
        {
            return null;
        }
        switch (generic2.dsq())
        {
            // Each global-keyword branch returns the static member named in its matching test. For
            // MinWidthValue, an inherit token gives InheritKeyword (kind 2).
            case CssValue4.ValueKind.Inherit:
                if (distinctType == typeof(LengthValue))
                {
                    return LengthValue.Percentage;
                }
                if (distinctType == typeof(PositionValue3))
                {
                    return PositionValue3.Left;
                }
                if (distinctType == typeof(LeftOffsetItem))
                {
                    return LeftOffsetItem.Fixed;
                }
                if (distinctType == typeof(DimensionValue))
                {
                    return DimensionValue.Auto;
                }
                if (distinctType == typeof(HeightValue))
                {
                    return HeightValue.Auto;
                }
                if (distinctType == typeof(xa))
                {
                    return xa.fhj;
                }
                if (distinctType == typeof(MinHeight))
                {
                    return MinHeight.MaxContent;
                }
                if (distinctType == typeof(MinWidthValue))
                {
                    return MinWidthValue.InheritKeyword;
                }
                if (distinctType == typeof(MaxHeight))
                {
                    return MaxHeight.Auto;
                }
                if (distinctType == typeof(MaxWidthValue))
                {
                    return MaxWidthValue.MinContent;
                }
                // Reached only when TCoord is none of the ten types listed. The message carries
                // the type's full name.
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678511720), distinctType.FullName));
            case CssValue4.ValueKind.Initial:
                if (distinctType == typeof(LengthValue))
                {
                    return LengthValue.Fraction;
                }
                if (distinctType == typeof(PositionValue3))
                {
                    return PositionValue3.Center;
                }
                if (distinctType == typeof(LeftOffsetItem))
                {
                    return LeftOffsetItem.Dynamic;
                }
                if (distinctType == typeof(DimensionValue))
                {
                    return DimensionValue.Inherit;
                }
                if (distinctType == typeof(HeightValue))
                {
                    return HeightValue.MinContent;
                }
                if (distinctType == typeof(xa))
                {
                    return xa.fhk;
                }
                if (distinctType == typeof(MinHeight))
                {
                    return MinHeight.FitContent;
                }
                if (distinctType == typeof(MinWidthValue))
                {
                    return MinWidthValue.InitialKeyword;
                }
                if (distinctType == typeof(MaxHeight))
                {
                    return MaxHeight.MinContent;
                }
                if (distinctType == typeof(MaxWidthValue))
                {
                    return MaxWidthValue.MaxContent;
                }
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678517687), distinctType.FullName));
            case CssValue4.ValueKind.Unset:
                if (distinctType == typeof(LengthValue))
                {
                    return LengthValue.Ratio;
                }
                if (distinctType == typeof(PositionValue3))
                {
                    return PositionValue3.Right;
                }
                if (distinctType == typeof(LeftOffsetItem))
                {
                    return LeftOffsetItem.Wildcard;
                }
                if (distinctType == typeof(DimensionValue))
                {
                    return DimensionValue.Initial;
                }
                if (distinctType == typeof(HeightValue))
                {
                    return HeightValue.MaxContent;
                }
                if (distinctType == typeof(xa))
                {
                    return xa.fhl;
                }
                if (distinctType == typeof(MinHeight))
                {
                    return MinHeight.Stretch;
                }
                if (distinctType == typeof(MinWidthValue))
                {
                    return MinWidthValue.UnsetKeyword;
                }
                if (distinctType == typeof(MaxHeight))
                {
                    return MaxHeight.gen;
                }
                if (distinctType == typeof(MaxWidthValue))
                {
                    return MaxWidthValue.FitContent;
                }
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678517726), distinctType.FullName));
            // Keyword text comes from lth() and length data from ltg(), each used only in its own
            // case.
            case CssValue4.ValueKind.Keyword:
                return ResolveKeyword(distinctType, generic2.lth());
            case CssValue4.ValueKind.Length:
                return ResolveLength(distinctType, generic2.ltg());
            default:
                // The message includes both the kind's name and its numeric byte value.
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678502208), generic2.dsq(), (int)(byte)generic2.dsq(), StringTable.Lookup(678517462)));
        }
    }

    private static bool MatchesKeyword(string keyword, int textId)
    {
        // Ordinal and case-insensitive, so only letter case may differ. A null keyword gives
        // false.
        return StringTable.Lookup(textId).Equals(keyword, StringComparison.OrdinalIgnoreCase);
    }

    private static IDescribable ResolveKeyword(Type distinctType, string keyword)
    {
        // Eight of the types test one text id, and MaxHeight and MaxWidthValue test another. A
        // keyword that does not match returns null, not an exception.
        if (distinctType == typeof(LengthValue))
        {
            return MatchesKeyword(keyword, 678474246) ? LengthValue.Auto : (IDescribable)null;
        }
        if (distinctType == typeof(PositionValue3))
        {
            return MatchesKeyword(keyword, 678474246) ? PositionValue3.Default : (IDescribable)null;
        }
        if (distinctType == typeof(LeftOffsetItem))
        {
            return MatchesKeyword(keyword, 678474246) ? LeftOffsetItem.Empty : (IDescribable)null;
        }
        if (distinctType == typeof(DimensionValue))
        {
            return MatchesKeyword(keyword, 678474246) ? DimensionValue.Empty : (IDescribable)null;
        }
        if (distinctType == typeof(HeightValue))
        {
            return MatchesKeyword(keyword, 678474246) ? HeightValue.Default : (IDescribable)null;
        }
        if (distinctType == typeof(xa))
        {
            return MatchesKeyword(keyword, 678474246) ? xa.fhi : (IDescribable)null;
        }
        if (distinctType == typeof(MinHeight))
        {
            return MatchesKeyword(keyword, 678474246) ? MinHeight.MinContent : (IDescribable)null;
        }
        if (distinctType == typeof(MinWidthValue))
        {
            return MatchesKeyword(keyword, 678474246) ? MinWidthValue.AutoKeyword : (IDescribable)null;
        }
        if (distinctType == typeof(MaxHeight))
        {
            return MatchesKeyword(keyword, 678501645) ? MaxHeight.None : (IDescribable)null;
        }
        if (distinctType == typeof(MaxWidthValue))
        {
            return MatchesKeyword(keyword, 678501645) ? MaxWidthValue.Default : (IDescribable)null;
        }
        throw new InvalidOperationException(string.Format(StringTable.Lookup(678517607), distinctType.FullName));
    }

    private static IDescribable ResolveLength(Type distinctType, CssLength2 length)
    {
        if (distinctType == typeof(LengthValue))
        {
            // For the first eight types, a length whose ltj() reads as byte 0 is rejected with
            // null before any factory is called.
            return (byte)length.ltj() != 0 ? LengthValue.FromLength(length) : (IDescribable)null;
        }
        if (distinctType == typeof(PositionValue3))
        {
            return (byte)length.ltj() != 0 ? PositionValue3.FromLength(length) : (IDescribable)null;
        }
        if (distinctType == typeof(LeftOffsetItem))
        {
            return (byte)length.ltj() != 0 ? LeftOffsetItem.FromValue(length) : (IDescribable)null;
        }
        if (distinctType == typeof(DimensionValue))
        {
            return (byte)length.ltj() != 0 ? DimensionValue.FromLength(length) : (IDescribable)null;
        }
        if (distinctType == typeof(HeightValue))
        {
            return (byte)length.ltj() != 0 ? HeightValue.FromLength(length) : (IDescribable)null;
        }
        if (distinctType == typeof(xa))
        {
            return (byte)length.ltj() != 0 ? xa.fhm(length) : (IDescribable)null;
        }
        if (distinctType == typeof(MaxHeight))
        {
            return (byte)length.ltj() != 0 ? MaxHeight.FromValue(length) : (IDescribable)null;
        }
        if (distinctType == typeof(MaxWidthValue))
        {
            return (byte)length.ltj() != 0 ? MaxWidthValue.FromLength(length) : (IDescribable)null;
        }
        if (distinctType == typeof(MinHeight))
        {
            // MinHeight and MinWidthValue instead require dti() and dtg() to be false. For
            // MinWidthValue, this turns the dtg() case that FromLength would throw on into null,
            // but FromLength can still throw for dta() false with ltj() 0.
            return !length.dti() && !length.dtg() ? MinHeight.FromLength(length) : (IDescribable)null;
        }
        if (distinctType == typeof(MinWidthValue))
        {
            return !length.dti() && !length.dtg() ? MinWidthValue.FromLength(length) : (IDescribable)null;
        }
        throw new InvalidOperationException(string.Format(StringTable.Lookup(678517390), distinctType.FullName));
    }
}
