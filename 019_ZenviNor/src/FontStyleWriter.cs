/*
 * Expands a font shorthand value into its separate longhand declarations. ApplyBorder first reads
 * keyword tables from the resolver's font-related property readers. It then walks the value's
 * children once, sorting each part by its type code into one list per longhand. Finally it writes
 * each list to the sink, with the same important flag, through the base-class list overload. An
 * unknown type code, a missing line-height part or an unknown line-height keyword throws the
 * exception built by FromShort.
 */
using System;
using ZenviNor;
using ZenviNor.Sources;
using ZenviNor.CacheHelpers;
using ZenviNor.Common;
using ZenviNor.ExceptionHelpers;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Bmp.BitWiseStructure.InfoHeader;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Misc;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Variables;
using ZenviNor.FileFormats.Cad.CadObjects.Interfaces;
using ZenviNor.FileFormats.Cad.CadTables;
/// <summary>
/// Splits the font shorthand value into its style, variant, weight, stretch, size, family and line height parts and writes each of them.
/// </summary>
internal sealed partial class FontStyleWriter : PropertyWriterBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923391873);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.Font;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return true;
    }
    /// <summary>
    /// The resolver must return readers of exactly the types cast below for each property.
    /// Otherwise a cast throws InvalidCastException, and a null reader fails on the next member
    /// call.
    /// </summary>
    public override void ApplyBorder(StyleResolver resolver, IFileSink sink, IValueAccessor value, bool important)
    {
        // The shorthand recognises only the keywords found in these longhand tables. Weight, size
        // and line height build their tables through CreateLookup on a different reader type.
        Registry2<CodedValue> fontStyles = ((NamedValueReader2)resolver.GetProperty(CssProperty.FontStyle)).GetLookupTable();
        Registry2<CodedValue> variantAlternates = ((NamedValueReader2)resolver.GetProperty(CssProperty.FontVariantAlternates)).GetLookupTable();
        Registry2<CodedValue> variantCaps = ((NamedValueReader2)resolver.GetProperty(CssProperty.FontVariantCaps)).GetLookupTable();
        Registry2<CodedValue> variantEastAsian = ((NamedValueReader2)resolver.GetProperty(CssProperty.FontVariantEastAsian)).GetLookupTable();
        Registry2<CodedValue> variantLigatures = ((NamedValueReader2)resolver.GetProperty(CssProperty.FontVariantLigatures)).GetLookupTable();
        Registry2<CodedValue> variantNumeric = ((NamedValueReader2)resolver.GetProperty(CssProperty.FontVariantNumeric)).GetLookupTable();
        Registry2<CodedValue> variantPosition = ((NamedValueReader2)resolver.GetProperty(CssProperty.FontVariantPosition)).GetLookupTable();
        Registry2<CodedValue> weights = ((SymbolReferenceReader)resolver.GetProperty(CssProperty.FontWeight)).CreateLookup();
        Registry2<CodedValue> stretches = ((NamedValueReader2)resolver.GetProperty(CssProperty.FontStretch)).GetLookupTable();
        Registry2<CodedValue> sizes = ((SymbolReferenceReader)resolver.GetProperty(CssProperty.FontSize)).CreateLookup();
        Registry2<CodedValue> lineHeights = ((SymbolReferenceReader)resolver.GetProperty(CssProperty.LineHeight)).CreateLookup();
        string keyword;
        System.Collections.Generic.List<IValueAccessor> styleValues = new System.Collections.Generic.List<IValueAccessor>();
        System.Collections.Generic.List<IValueAccessor> variantValues = new System.Collections.Generic.List<IValueAccessor>();
        System.Collections.Generic.List<IValueAccessor> weightValues = new System.Collections.Generic.List<IValueAccessor>();
        System.Collections.Generic.List<IValueAccessor> stretchValues = new System.Collections.Generic.List<IValueAccessor>();
        System.Collections.Generic.List<IValueAccessor> sizeValues = new System.Collections.Generic.List<IValueAccessor>();
        System.Collections.Generic.List<IValueAccessor> familyValues = new System.Collections.Generic.List<IValueAccessor>();
        System.Collections.Generic.List<IValueAccessor> lineHeightValues = new System.Collections.Generic.List<IValueAccessor>();
        // The enumerator is driven by hand so that the type 4 case can advance it and consume the
        // part that follows.
        System.Collections.Generic.IEnumerator<IValueAccessor> parts = ChildCollector.GetChildren(value).GetEnumerator();
        while (parts.MoveNext())
        {
            IValueAccessor part = parts.Current;
            short partType = part.GetShortValue();
            switch(partType)
            {
                // A single part of this type counts for style, variant, weight, stretch and size
                // at once, but not for family or line height.
                case 12:
                    styleValues.Add(part);
                    variantValues.Add(part);
                    weightValues.Add(part);
                    stretchValues.Add(part);
                    sizeValues.Add(part);
                    break;
                case 35:
                    // Every table lookup below uses the invariant lower-case form of the part's
                    // description.
                    keyword = part.GetDescription().ToLowerInvariant();
                    // The checks are ordered, and the first match wins. Style is taken only while
                    // the style list is empty. A second style keyword, or one after a type 12
                    // part, falls through to the later tables, and if it is in none of them it
                    // ends up as a family name.
                    if (styleValues.Count == 0 && fontStyles.Find(keyword) != null)
                    {
                        styleValues.Add(part);
                    }
                    else if (variantAlternates.Find(keyword) != null || variantCaps.Find(keyword) != null || variantEastAsian.Find(keyword) != null || variantLigatures.Find(keyword) != null || variantNumeric.Find(keyword) != null || variantPosition.Find(keyword) != null)
                    {
                        variantValues.Add(part);
                    }
                    else if (weights.Find(keyword) != null)
                    {
                        weightValues.Add(part);
                    }
                    else if (stretches.Find(keyword) != null)
                    {
                        stretchValues.Add(part);
                    }
                    else if (sizes.Find(keyword) != null)
                    {
                        sizeValues.Add(part);
                    }
                    else if (resolver.GetInitialValues().ContainsFont(keyword))
                    {
                        TextFont font = resolver.GetInitialValues().GetFont(keyword);
                        familyValues.Add(ChildCollector.CreateString(null, font.GetFamily().GetName()));
                        sizeValues.Add(ChildCollector.CreateDimension(null, 21, font.GetSizeInPoints()));
                    }
                    else
                    {
                        // A keyword that matches no table is taken as a family name.
                        familyValues.Add(part);
                    }
                    break;
                case 0:
                case 36:
                    familyValues.Add(part);
                    break;
                // Type codes 14 through 23 are size values. Code 13 is handled separately below.
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                    sizeValues.Add(part);
                    break;
                // Only the nine integers from 100 to 900 in steps of 100 are kept as weights. Any
                // other integer, such as 450, is dropped without an error.
                case 13:
                    switch(part.GetIntValue())
                    {
                        case 100:
                        case 200:
                        case 300:
                        case 400:
                        case 500:
                        case 600:
                        case 700:
                        case 800:
                        case 900:
                            weightValues.Add(part);
                            break;
                    }
                    break;
                // The type 4 part is not stored itself. It marks the next part as the line height,
                // so that part must exist.
                case 4:
                    {
                        if (!parts.MoveNext())
                        {
                            throw FromShort(part.GetShortValue());
                        }
                        part = parts.Current;
                        short lineHeightType = part.GetShortValue();
                        switch(lineHeightType)
                        {
                            // Type 12 is accepted here as a line height without its also counting
                            // for the other longhands.
                            case 12:
                                lineHeightValues.Add(part);
                                break;
                            // An unknown line-height keyword is an error rather than a family
                            // name.
                            case 35:
                                string lineHeightKeyword = part.GetDescription().ToLowerInvariant();
                                if (lineHeights.Find(lineHeightKeyword) != null)
                                {
                                    lineHeightValues.Add(part);
                                }
                                else
                                {
                                    throw FromShort(part.GetShortValue());
                                }
                                break;
                            // Here code 13 counts as a line height along with 14 through 23. A
                            // next part of any other type is skipped silently.
                            case 13:
                            case 14:
                            case 15:
                            case 16:
                            case 17:
                            case 18:
                            case 19:
                            case 20:
                            case 21:
                            case 22:
                            case 23:
                                lineHeightValues.Add(part);
                                break;
                        }
                        // This break leaves the outer switch, so control does not reach the
                        // default case.
                        break;
                    }
                // Any other type code throws during parsing, before anything has been written to
                // the sink.
                default:
                    throw FromShort(part.GetShortValue());
            }
        }
        // Style and variant are passed on even when their lists are empty, unlike line height at
        // the end.
        ApplyBorder(sink, ResourceStrings2.GetString(-923513664), styleValues, important);
        ApplyBorder(sink, ResourceStrings2.GetString(-923513633), variantValues, important);
        // When a size and a family were found but no weight, a keyword weight value built from a
        // resource string is added. This happens before the weight list is written.
        if (sizeValues.Count != 0 && familyValues.Count != 0 && weightValues.Count == 0)
        {
            weightValues.Add(ChildCollector.CreateKeyword(null, ResourceStrings2.GetString(-923434261)));
        }

        ApplyBorder(sink, ResourceStrings2.GetString(-923513684), weightValues, important);
        ApplyBorder(sink, ResourceStrings2.GetString(-923513613), stretchValues, important);
        ApplyBorder(sink, ResourceStrings2.GetString(-923519617), sizeValues, important);
        ApplyBorder(sink, ResourceStrings2.GetString(-923514100), familyValues, important);
        // Line height is written only when a type 4 part supplied one.
        if (lineHeightValues.Count != 0)
        {
            ApplyBorder(sink, ResourceStrings2.GetString(-923513707), lineHeightValues, important);
        }
    }
}
