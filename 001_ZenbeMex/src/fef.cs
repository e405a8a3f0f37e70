/// <summary>
/// Holds several independent internal helpers: a set adapter that forwards every read-only query to
/// a wrapped ISet, a mapper that turns section and note setting enums into string-table tokens and
/// back, a linked node record, a routine that draws random big numbers until a weight test passes,
/// a layout step that places a text label beside an optional resized shape group, a streaming JSON
/// writer, and a render state holder with lazily created fill and borders. In each of the mapper's
/// Parse and Format pairs, the two methods look up the same table keys, one in each direction.
/// TextBlockLayout's result getters return null or an empty size until LayoutBlock has run.
/// JsonWriter keeps comma, indent and nesting state between calls, so its output is well formed
/// only when Begin and End calls come in matching order.
/// </summary>
internal sealed class SetWrapper<T> : SetBase<T>
{
    /// <summary>
    /// Every query below is answered by this set. The debugger attribute hides it in the debugger's
    /// variable view, so the wrapper shows only its own members there.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.ISet<T> innerSet;
    /// <summary>
    /// The wrapper stores the reference it is given, so later changes made to that set through
    /// other references are seen by every query here.
    /// </summary>
    internal SetWrapper(System.Collections.Generic.ISet<T> set)
    {
        
        // Rejecting null here makes a missing set fail once, at construction, rather than on the
        // first Contains or Count call.
        if (set == null)
        {
            
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077837012));
        }
        this.innerSet = set;
        
    }
    
    public override bool Contains(T item)
    {
        
        return this.innerSet.Contains(item);
        
    }
    
    /// <summary>
    /// Bounds checks and exceptions for a short array or a bad index come from the wrapped set's
    /// own CopyTo, since nothing is checked here.
    /// </summary>
    public override void CopyTo(T[] array, int arrayIndex)
    {
        
        this.innerSet.CopyTo(array, arrayIndex);
        
    }
    
    public override int Count
    {
        get
        {
            return this.innerSet.Count;
        }
    }
    
    /// <summary>
    /// Enumeration order, and what happens if the wrapped set changes while it is being enumerated,
    /// are those of the wrapped set's enumerator.
    /// </summary>
    public override System.Collections.Generic.IEnumerator<T> GetEnumerator()
    {
        
        return this.innerSet.GetEnumerator();
        
    }
    
    /// <summary>
    /// All five set comparisons below pass other straight through, so null handling and duplicate
    /// handling in other follow the wrapped set's rules.
    /// </summary>
    public override bool IsProperSubsetOf(System.Collections.Generic.IEnumerable<T> other)
    {
        
        return this.innerSet.IsProperSubsetOf(other);
        
    }
    
    public override bool IsProperSupersetOf(System.Collections.Generic.IEnumerable<T> other)
    {
        
        return this.innerSet.IsProperSupersetOf(other);
        
    }
    
    public override bool IsSubsetOf(System.Collections.Generic.IEnumerable<T> other)
    {
        
        return this.innerSet.IsSubsetOf(other);
        
    }
    
    public override bool IsSupersetOf(System.Collections.Generic.IEnumerable<T> other)
    {
        
        return this.innerSet.IsSupersetOf(other);
        
    }
    
    public override bool Overlaps(System.Collections.Generic.IEnumerable<T> other)
    {
        
        return this.innerSet.Overlaps(other);
        
    }
}
/// <summary>
/// Each Parse method compares its input with ==, which is ordinal and case sensitive, against table
/// strings. Many values accept two spellings. The matching Format method writes the first spelling
/// when primaryForm is true and the second when it is false. Input that matches nothing, including
/// null, falls back to a fixed value that differs from method to method.
/// </summary>
internal static class DocumentEnumMapper
{
    /// <summary>
    /// Null or unmatched input yields Continuous, never Default, even though
    /// FormatFootnoteNumbering treats Default as a separate case. Both spellings of RestartSection
    /// and of RestartPage are accepted.
    /// </summary>
    internal static ZenbeMex.Notes.FootnoteNumberingRule ParseFootnoteNumbering(string value)
    {
        
        if (value == StringTable2.Lookup(-2076272491))
        {
            return ZenbeMex.Notes.FootnoteNumberingRule.Continuous;
        }
        
        if (value == StringTable2.Lookup(-2076272508) || value == StringTable2.Lookup(-2076272459))
        {
            return ZenbeMex.Notes.FootnoteNumberingRule.RestartSection;
        }
        
        if (value == StringTable2.Lookup(-2076272475) || value == StringTable2.Lookup(-2076192197))
        {
            return ZenbeMex.Notes.FootnoteNumberingRule.RestartPage;
        }
        
        return ZenbeMex.Notes.FootnoteNumberingRule.Continuous;
        
    }
    
    /// <summary>
    /// Default and unknown values give an empty string. Continuous has one spelling, so primaryForm
    /// matters only for the two restart values. For example, RestartPage with primaryForm false
    /// returns the string under the second key that ParseFootnoteNumbering accepts for RestartPage.
    /// </summary>
    internal static string FormatFootnoteNumbering(ZenbeMex.Notes.FootnoteNumberingRule value, bool primaryForm)
    {
        
        if (value == ZenbeMex.Notes.FootnoteNumberingRule.Default)
        {
            
            return string.Empty;
            
        }
        
        switch (value)
        {
            case ZenbeMex.Notes.FootnoteNumberingRule.Continuous:
            {
                
                return StringTable2.Lookup(-2076272491);
                
            }
            
            case ZenbeMex.Notes.FootnoteNumberingRule.RestartSection:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076272459);
                    
                }
                
                return StringTable2.Lookup(-2076272508);
                
            }
            
            case ZenbeMex.Notes.FootnoteNumberingRule.RestartPage:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076192197);
                    
                }
                
                return StringTable2.Lookup(-2076272475);
                
            }
            
            default:
            {
                
                return string.Empty;
                
            }
        }
        
    }
    
    /// <summary>
    /// Unlike the footnote parsers, unmatched input here returns the Default member rather than one
    /// of the concrete modes. LineGrid has a single accepted spelling, while Grid and SnapToChars
    /// each have two.
    /// </summary>
    internal static ZenbeMex.SectionLayoutMode ParseSectionLayoutMode(string value)
    {
        
        if (value == StringTable2.Lookup(-2076272426) || value == StringTable2.Lookup(-2076272390))
        {
            return ZenbeMex.SectionLayoutMode.Grid;
        }
        
        if (value == StringTable2.Lookup(-2076272404))
        {
            return ZenbeMex.SectionLayoutMode.LineGrid;
        }
        
        if (value == StringTable2.Lookup(-2076271848) || value == StringTable2.Lookup(-2076271858))
        {
            return ZenbeMex.SectionLayoutMode.SnapToChars;
        }
        
        return ZenbeMex.SectionLayoutMode.Default;
        
    }
    
    /// <summary>
    /// Default and any other unlisted value produce an empty string. LineGrid ignores primaryForm
    /// because it has only one token.
    /// </summary>
    internal static string FormatSectionLayoutMode(ZenbeMex.SectionLayoutMode value, bool primaryForm)
    {
        
        switch (value)
        {
            case ZenbeMex.SectionLayoutMode.Grid:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076272390);
                    
                }
                
                return StringTable2.Lookup(-2076272426);
                
            }
            
            case ZenbeMex.SectionLayoutMode.LineGrid:
            {
                
                return StringTable2.Lookup(-2076272404);
                
            }
            
            case ZenbeMex.SectionLayoutMode.SnapToChars:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076271858);
                    
                }
                
                return StringTable2.Lookup(-2076271848);
                
            }
            
            default:
            {
                
                return string.Empty;
                
            }
        }
        
    }
    
    /// <summary>
    /// The token picks the kind (even, first or primary), and isHeader picks the header or footer
    /// family. Any other token, including null, gives the primary kind. For example, the even token
    /// with isHeader false yields FooterEven.
    /// </summary>
    internal static ZenbeMex.HeaderFooterType ParseHeaderFooterType(string value, bool isHeader)
    {
        
        if (value == StringTable2.Lookup(-2076430280))
        {
            
            if (isHeader == false)
            {
                
                return ZenbeMex.HeaderFooterType.FooterEven;
                
            }
            
            return ZenbeMex.HeaderFooterType.HeaderEven;
        }
        
        if (value == StringTable2.Lookup(-2076922638))
        {
            
            if (isHeader == false)
            {
                
                return ZenbeMex.HeaderFooterType.FooterFirst;
                
            }
            
            return ZenbeMex.HeaderFooterType.HeaderFirst;
        }
        
        if (isHeader == false)
        {
            
            return ZenbeMex.HeaderFooterType.FooterPrimary;
            
        }
        
        return ZenbeMex.HeaderFooterType.HeaderPrimary;
        
    }
    
    /// <summary>
    /// Header and footer members of the same kind share one token, so the header/footer distinction
    /// is not written here and has to be supplied again through isHeader when parsing. The primary
    /// kind has two spellings, which ParseHeaderFooterType does not test for; it reaches them
    /// through its fallback.
    /// </summary>
    internal static string FormatHeaderFooterType(ZenbeMex.HeaderFooterType value, bool primaryForm)
    {
        
        switch (value)
        {
            case ZenbeMex.HeaderFooterType.HeaderEven:
            case ZenbeMex.HeaderFooterType.FooterEven:
            {
                
                return StringTable2.Lookup(-2076430280);
                
            }
            
            case ZenbeMex.HeaderFooterType.HeaderFirst:
            case ZenbeMex.HeaderFooterType.FooterFirst:
            {
                
                return StringTable2.Lookup(-2076922638);
                
            }
            
            case ZenbeMex.HeaderFooterType.HeaderPrimary:
            case ZenbeMex.HeaderFooterType.FooterPrimary:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076430283);
                    
                }
                
                return StringTable2.Lookup(-2076997250);
                
            }
            
            // This is the only Format method in the class that throws on an unlisted value. All
            // the others return an empty string.
            default:
            {
                
                throw new System.InvalidOperationException(StringTable2.Lookup(-2076271822));
                
            }
        }
        
    }
    
    /// <summary>
    /// Null or unmatched input gives BottomOfPage, which is also what the first pair of spellings
    /// maps to.
    /// </summary>
    internal static ZenbeMex.Notes.FootnotePosition ParseFootnotePosition(string value)
    {
        
        if (value == StringTable2.Lookup(-2076271792) || value == StringTable2.Lookup(-2076271801))
        {
            return ZenbeMex.Notes.FootnotePosition.BottomOfPage;
        }
        
        if (value == StringTable2.Lookup(-2076271755) || value == StringTable2.Lookup(-2076192068))
        {
            return ZenbeMex.Notes.FootnotePosition.BeneathText;
        }
        
        return ZenbeMex.Notes.FootnotePosition.BottomOfPage;
        
    }
    
    /// <summary>
    /// Null or unmatched input gives EndOfDocument, the same result as its own two spellings.
    /// </summary>
    internal static ZenbeMex.Notes.EndnotePosition ParseEndnotePosition(string value)
    {
        
        if (value == StringTable2.Lookup(-2076271717) || value == StringTable2.Lookup(-2076271723))
        {
            return ZenbeMex.Notes.EndnotePosition.EndOfSection;
        }
        
        if (value == StringTable2.Lookup(-2076271738) || value == StringTable2.Lookup(-2076271695))
        {
            return ZenbeMex.Notes.EndnotePosition.EndOfDocument;
        }
        
        return ZenbeMex.Notes.EndnotePosition.EndOfDocument;
        
    }
    
    internal static string FormatFootnotePosition(ZenbeMex.Notes.FootnotePosition value, bool primaryForm)
    {
        
        switch (value)
        {
            case ZenbeMex.Notes.FootnotePosition.BottomOfPage:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076271801);
                    
                }
                
                return StringTable2.Lookup(-2076271792);
                
            }
            
            case ZenbeMex.Notes.FootnotePosition.BeneathText:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076192068);
                    
                }
                
                return StringTable2.Lookup(-2076271755);
                
            }
            
            default:
            {
                
                return string.Empty;
                
            }
        }
        
    }
    
    internal static string FormatEndnotePosition(ZenbeMex.Notes.EndnotePosition value, bool primaryForm)
    {
        
        switch (value)
        {
            case ZenbeMex.Notes.EndnotePosition.EndOfSection:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076271723);
                    
                }
                
                return StringTable2.Lookup(-2076271717);
                
            }
            
            case ZenbeMex.Notes.EndnotePosition.EndOfDocument:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076271695);
                    
                }
                
                return StringTable2.Lookup(-2076271738);
                
            }
            
            default:
            {
                
                return string.Empty;
                
            }
        }
        
    }
    
    /// <summary>
    /// Each alignment has one spelling, and unmatched input gives Top. FormatPageVerticalAlignment
    /// uses the same four keys, so it takes no primaryForm flag.
    /// </summary>
    internal static ZenbeMex.PageVerticalAlignment ParsePageVerticalAlignment(string value)
    {
        
        if (value == StringTable2.Lookup(-2076939414))
        {
            return ZenbeMex.PageVerticalAlignment.Top;
        }
        
        if (value == StringTable2.Lookup(-2076873741))
        {
            return ZenbeMex.PageVerticalAlignment.Center;
        }
        
        if (value == StringTable2.Lookup(-2076726069))
        {
            return ZenbeMex.PageVerticalAlignment.Justify;
        }
        
        if (value == StringTable2.Lookup(-2076799589))
        {
            return ZenbeMex.PageVerticalAlignment.Bottom;
        }
        
        return ZenbeMex.PageVerticalAlignment.Top;
        
    }
    
    internal static string FormatPageVerticalAlignment(ZenbeMex.PageVerticalAlignment value)
    {
        
        switch (value)
        {
            case ZenbeMex.PageVerticalAlignment.Top:
            {
                
                return StringTable2.Lookup(-2076939414);
                
            }
            
            case ZenbeMex.PageVerticalAlignment.Center:
            {
                
                return StringTable2.Lookup(-2076873741);
                
            }
            
            case ZenbeMex.PageVerticalAlignment.Justify:
            {
                
                return StringTable2.Lookup(-2076726069);
                
            }
            
            case ZenbeMex.PageVerticalAlignment.Bottom:
            {
                
                return StringTable2.Lookup(-2076799589);
                
            }
            
            default:
            {
                
                return string.Empty;
                
            }
        }
        
    }
    
    /// <summary>
    /// Hyphen, Period and Colon each have one spelling. EmDash and EnDash each have two. Null or
    /// unmatched input gives Hyphen.
    /// </summary>
    internal static ZenbeMex.ChapterPageSeparator ParseChapterPageSeparator(string value)
    {
        
        if (value == StringTable2.Lookup(-2076887589))
        {
            return ZenbeMex.ChapterPageSeparator.Hyphen;
        }
        
        if (value == StringTable2.Lookup(-2076887594))
        {
            return ZenbeMex.ChapterPageSeparator.Period;
        }
        
        if (value == StringTable2.Lookup(-2076887985))
        {
            return ZenbeMex.ChapterPageSeparator.Colon;
        }
        
        if (value == StringTable2.Lookup(-2076271709) || value == StringTable2.Lookup(-2076271671))
        {
            return ZenbeMex.ChapterPageSeparator.EmDash;
        }
        
        if (value == StringTable2.Lookup(-2076271650) || value == StringTable2.Lookup(-2076271621))
        {
            return ZenbeMex.ChapterPageSeparator.EnDash;
        }
        
        return ZenbeMex.ChapterPageSeparator.Hyphen;
        
    }
    
    /// <summary>
    /// primaryForm only changes the result for EmDash and EnDash, the two separators with alternate
    /// spellings.
    /// </summary>
    internal static string FormatChapterPageSeparator(ZenbeMex.ChapterPageSeparator value, bool primaryForm)
    {
        
        switch (value)
        {
            case ZenbeMex.ChapterPageSeparator.Hyphen:
            {
                
                return StringTable2.Lookup(-2076887589);
                
            }
            
            case ZenbeMex.ChapterPageSeparator.Period:
            {
                
                return StringTable2.Lookup(-2076887594);
                
            }
            
            case ZenbeMex.ChapterPageSeparator.Colon:
            {
                
                return StringTable2.Lookup(-2076887985);
                
            }
            
            case ZenbeMex.ChapterPageSeparator.EmDash:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076271671);
                    
                }
                
                return StringTable2.Lookup(-2076271709);
                
            }
            
            case ZenbeMex.ChapterPageSeparator.EnDash:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076271621);
                    
                }
                
                return StringTable2.Lookup(-2076271650);
                
            }
            
            default:
            {
                
                return string.Empty;
                
            }
        }
        
    }
    
    /// <summary>
    /// Continuous is matched against the same table key that the footnote numbering and section
    /// start parsers use for their continuous values. Unmatched input falls back to RestartPage,
    /// not to Continuous.
    /// </summary>
    internal static ZenbeMex.LineNumberRestartMode ParseLineNumberRestartMode(string value)
    {
        
        if (value == StringTable2.Lookup(-2076272491))
        {
            return ZenbeMex.LineNumberRestartMode.Continuous;
        }
        
        if (value == StringTable2.Lookup(-2076271627) || value == StringTable2.Lookup(-2076271641))
        {
            return ZenbeMex.LineNumberRestartMode.RestartPage;
        }
        
        if (value == StringTable2.Lookup(-2076272112) || value == StringTable2.Lookup(-2076272121))
        {
            return ZenbeMex.LineNumberRestartMode.RestartSection;
        }
        
        return ZenbeMex.LineNumberRestartMode.RestartPage;
        
    }
    
    internal static string FormatLineNumberRestartMode(ZenbeMex.LineNumberRestartMode value, bool primaryForm)
    {
        
        switch (value)
        {
            case ZenbeMex.LineNumberRestartMode.Continuous:
            {
                
                return StringTable2.Lookup(-2076272491);
                
            }
            
            case ZenbeMex.LineNumberRestartMode.RestartPage:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076271641);
                    
                }
                
                return StringTable2.Lookup(-2076271627);
                
            }
            
            case ZenbeMex.LineNumberRestartMode.RestartSection:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076272121);
                    
                }
                
                return StringTable2.Lookup(-2076272112);
                
            }
            
            default:
            {
                
                return string.Empty;
                
            }
        }
        
    }
    
    /// <summary>
    /// Only two spellings are recognised, one per value. Anything else, including null, is read as
    /// PageEdge.
    /// </summary>
    internal static ZenbeMex.PageBorderDistanceFrom ParsePageBorderDistanceFrom(string value)
    {
        
        if (value == StringTable2.Lookup(-2076800281))
        {
            return ZenbeMex.PageBorderDistanceFrom.PageEdge;
        }
        
        if (value == StringTable2.Lookup(-2076721033))
        {
            return ZenbeMex.PageBorderDistanceFrom.Text;
        }
        
        return ZenbeMex.PageBorderDistanceFrom.PageEdge;
        
    }
    
    /// <summary>
    /// Values other than Text and PageEdge give an empty string, so the caller can tell them apart
    /// from the two real tokens.
    /// </summary>
    internal static string FormatPageBorderDistanceFrom(ZenbeMex.PageBorderDistanceFrom value)
    {
        
        if (value == ZenbeMex.PageBorderDistanceFrom.Text)
        {
            
            return StringTable2.Lookup(-2076721033);
            
        }
        else if (value == ZenbeMex.PageBorderDistanceFrom.PageEdge)
        {
            
            return StringTable2.Lookup(-2076800281);
            
        }
        
        return string.Empty;
        
    }
    
    /// <summary>
    /// Each of the three scopes accepts two spellings, and unmatched input means AllPages.
    /// </summary>
    internal static ZenbeMex.PageBorderAppliesTo ParsePageBorderAppliesTo(string value)
    {
        
        if (value == StringTable2.Lookup(-2076272075) || value == StringTable2.Lookup(-2076272090))
        {
            return ZenbeMex.PageBorderAppliesTo.AllPages;
        }
        
        if (value == StringTable2.Lookup(-2076272042) || value == StringTable2.Lookup(-2076272058))
        {
            return ZenbeMex.PageBorderAppliesTo.FirstPage;
        }
        
        if (value == StringTable2.Lookup(-2076272011) || value == StringTable2.Lookup(-2076271974))
        {
            return ZenbeMex.PageBorderAppliesTo.OtherPages;
        }
        
        return ZenbeMex.PageBorderAppliesTo.AllPages;
        
    }
    
    internal static string FormatPageBorderAppliesTo(ZenbeMex.PageBorderAppliesTo value, bool primaryForm)
    {
        
        switch (value)
        {
            case ZenbeMex.PageBorderAppliesTo.AllPages:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076272090);
                    
                }
                
                return StringTable2.Lookup(-2076272075);
                
            }
            
            case ZenbeMex.PageBorderAppliesTo.FirstPage:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076272058);
                    
                }
                
                return StringTable2.Lookup(-2076272042);
                
            }
            
            case ZenbeMex.PageBorderAppliesTo.OtherPages:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076271974);
                    
                }
                
                return StringTable2.Lookup(-2076272011);
                
            }
            
            default:
            {
                
                return string.Empty;
                
            }
        }
        
    }
    
    /// <summary>
    /// Null or unmatched input gives Portrait, which is also the result for the portrait token
    /// itself.
    /// </summary>
    internal static ZenbeMex.Orientation ParseOrientation(string value)
    {
        
        if (value == StringTable2.Lookup(-2076323776))
        {
            return ZenbeMex.Orientation.Landscape;
        }
        
        if (value == StringTable2.Lookup(-2076323728))
        {
            return ZenbeMex.Orientation.Portrait;
        }
        
        return ZenbeMex.Orientation.Portrait;
        
    }
    
    internal static string FormatOrientation(ZenbeMex.Orientation value)
    {
        
        if (value == ZenbeMex.Orientation.Landscape)
        {
            
            return StringTable2.Lookup(-2076323776);
            
        }
        else if (value == ZenbeMex.Orientation.Portrait)
        {
            
            return StringTable2.Lookup(-2076323728);
            
        }
        
        return string.Empty;
        
    }
    
    /// <summary>
    /// Continuous shares its key with the other continuous parsers. The four page and column starts
    /// each accept two spellings. Unmatched input falls back to NewPage.
    /// </summary>
    internal static ZenbeMex.SectionStart ParseSectionStart(string value)
    {
        
        if (value == StringTable2.Lookup(-2076272491))
        {
            return ZenbeMex.SectionStart.Continuous;
        }
        
        if (value == StringTable2.Lookup(-2076271940) || value == StringTable2.Lookup(-2076271921))
        {
            return ZenbeMex.SectionStart.EvenPage;
        }
        
        if (value == StringTable2.Lookup(-2076271987) || value == StringTable2.Lookup(-2076271889))
        {
            return ZenbeMex.SectionStart.NewColumn;
        }
        
        if (value == StringTable2.Lookup(-2076271955) || value == StringTable2.Lookup(-2076271873))
        {
            return ZenbeMex.SectionStart.NewPage;
        }
        
        if (value == StringTable2.Lookup(-2076271906) || value == StringTable2.Lookup(-2076271331))
        {
            return ZenbeMex.SectionStart.OddPage;
        }
        
        return ZenbeMex.SectionStart.NewPage;
        
    }
    
    /// <summary>
    /// For each value, primaryForm picks between the same two keys that ParseSectionStart accepts
    /// for it. Continuous has just one key, and unlisted values give an empty string.
    /// </summary>
    internal static string FormatSectionStart(ZenbeMex.SectionStart value, bool primaryForm)
    {
        
        switch (value)
        {
            case ZenbeMex.SectionStart.Continuous:
            {
                
                return StringTable2.Lookup(-2076272491);
                
            }
            
            case ZenbeMex.SectionStart.EvenPage:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076271921);
                    
                }
                
                return StringTable2.Lookup(-2076271940);
                
            }
            
            case ZenbeMex.SectionStart.NewColumn:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076271889);
                    
                }
                
                return StringTable2.Lookup(-2076271987);
                
            }
            
            case ZenbeMex.SectionStart.NewPage:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076271873);
                    
                }
                
                return StringTable2.Lookup(-2076271955);
                
            }
            
            case ZenbeMex.SectionStart.OddPage:
            {
                
                if (primaryForm == false)
                {
                    
                    return StringTable2.Lookup(-2076271906);
                    
                }
                
                return StringTable2.Lookup(-2076271331);
                
            }
            
            default:
            {
                
                return string.Empty;
                
            }
        }
        
    }
}
/// <summary>
/// A plain record: Next links nodes into a singly linked chain, and Head and Tail hold two Anchor2
/// references per node. The class has no behaviour; whoever builds the chain keeps it consistent.
/// </summary>
internal sealed class Node2
{
    internal long Position;
    internal Anchor2 Head;
    internal Anchor2 Tail;
    internal Node2 Next;
}
internal static class PrimeGenerator
{
    /// <summary>
    /// Which branch runs depends on whether range.GetLength() is zero. Both branches keep drawing
    /// values until BigNumberMath.eneo of the value reaches a quarter of a size measure, and
    /// neither loop has an attempt limit. How long the call takes therefore depends on how often
    /// random draws meet the threshold.
    /// </summary>
    internal static BigNumber GenerateRandomPrime(RangeDescriptor2 range, RandomSource3 random)
    {
        
        int length = range.GetLength();
        
        // With a nonzero length, each candidate is a new BigNumber built from length and the
        // random source, then passed through axjm(length - 1). The threshold is length >> 2; for
        // example, a length of 1024 needs eneo to return at least 256.
        if (length != 0)
        {
            
            int minWeight;
            BigNumber candidate;
            
            minWeight = length >> 2;
            
            do
            {
                
                candidate = new BigNumber(length, (System.Random)random).axjm(length - 1);
                
            }
            while (BigNumberMath.eneo(candidate) < minWeight);
            
            return candidate;
        }
        
        // With a zero length, the draw range comes from the descriptor instead. min starts at
        // BigNumber.axie, and a nonzero offset replaces it with axid.axji(offset - 1).
        BigNumber result, max, min;
        
        int offset;
        
        min = BigNumber.axie;
        
        offset = range.GetOffset();
        
        if (offset != 0)
        {
            min = BigNumber.axid.axji(offset - 1);
        }
        
        // When GetMask() returns null, the upper bound is built from GetSource() instead, and
        // axjp(axie) is applied in either case.
        max = (range.GetMask() ?? range.GetSource()).axjp(BigNumber.axie);
        
        int rangeWeight;
        
        // The threshold is a quarter of max.axjc(), rounded down by the shift. For example, 2048
        // gives 512 and 2050 also gives 512.
        rangeWeight = max.axjc() >> 2;
        
        do
        {
            
            result = BigIntegerHelpers.RandomInRange(min, max, random);
            
        }
        while (BigNumberMath.eneo(result) < rangeWeight);
        
        return result;
    }
    
    /// <summary>
    /// Calls axja on the descriptor's target with the given exponent and the descriptor's source,
    /// and returns that result unchanged.
    /// </summary>
    internal static BigNumber ModularExponent(RangeDescriptor2 range, BigNumber exponent)
    {
        
        return range.GetTarget().axja(exponent, range.GetSource());
        
    }
}
internal sealed class TextBlockLayout
{
    /// <summary>
    /// The text label being placed. LayoutBlock moves its transform and adds it to the result
    /// group.
    /// </summary>
    private readonly TextLabel label;
    /// <summary>
    /// The resizer is optional. When it is null, the text starts at the computed indent with no
    /// shape to its left.
    /// </summary>
    private readonly ShapeResizer resizer;
    /// <summary>
    /// This is the height of one row. The block height is always a whole multiple of it, and
    /// vertical placement is measured from it.
    /// </summary>
    private readonly float unitHeight;
    private readonly float textOffset;
    /// <summary>
    /// LayoutBlock never reads these settings; they are stored only so GetSettings can hand them
    /// back.
    /// </summary>
    private readonly ChartContext settings;
    /// <summary>
    /// Both results stay null or empty until LayoutBlock runs. Each run replaces them with a fresh
    /// group and size.
    /// </summary>
    private ShapeGroup layoutResult;
    private System.Drawing.SizeF resultSize;
    internal TextBlockLayout(TextLabel label, ShapeResizer resizer, float unitHeight, float textOffset, ChartContext settings)
    {
        
        this.label = label;
        this.resizer = resizer;
        this.unitHeight = unitHeight;
        this.textOffset = textOffset;
        this.settings = settings;
        
    }
    
    /// <summary>
    /// Places the resizer's shapes and the label, then records the group and its size. Calling it
    /// again adds more translation to the same label and resizer transforms, because elfp is
    /// applied to their existing matrices.
    /// </summary>
    internal void LayoutBlock(float width, float height, float offsetX, float offsetY)
    {
        
        layoutResult = new ShapeGroup(null);
        
        bool hasResizer;
        
        hasResizer = resizer != null;
        
        float blockHeight;
        
        blockHeight = unitHeight;
        
        bool isWide;
        
        // Both flags come from comparing width against fixed constants through MathUtil.efpi. They
        // only matter to GetTextIndent, and only when a resizer is present.
        isWide = MathUtil.efpi(width, 320675f);
        
        bool isNarrow;
        
        isNarrow = MathUtil.efpi(width, 244475f);
        
        System.Drawing.RectangleF bounds;
        
        bounds = label.cgbs();
        
        // A label taller than one row, for which efpi of label.cgbu() also holds, makes the block
        // grow by whole rows until 1.03 times the block height is no longer below the label's
        // height. The 3% tolerance lets a label slightly taller than a row count still fit. For
        // example, with rows of 100 and a label 250 high, the checks give 103, 206 and 309, so the
        // block ends at 300. A label 204 high stops at 200, since 206 is not below 204.
        if (bounds.Height > unitHeight && MathUtil.efpi(label.cgbu()))
        {
            
            while (true)
            {
                
                double scaledHeight;
                
                scaledHeight = blockHeight * 1.03;
                
                System.Drawing.RectangleF currentBounds;
                
                currentBounds = label.cgbs();
                
                if (!(scaledHeight < currentBounds.Height))
                {
                    break;
                }
                
                blockHeight += unitHeight;
            }
        }
        
        float resizerX;
        
        resizerX = 0f;
        
        if (hasResizer)
        {
            
            // The resizer is sized to the full block before its height is read, so resizerY uses
            // the new dimensions.
            resizer.SetDimensions(width, height);
            
            // elfp is called on the shape group's transform just below, so a missing transform is
            // created first rather than dereferencing null.
            if (resizer.Shapes().bcgj() == (TransformMatrix)null)
            {
                resizer.Shapes().bcgj(new TransformMatrix());
            }
            
            resizerX = offsetX;
            
            float resizerY;
            
            // This aligns the resizer's bottom with the bottom of the first row, after the
            // caller's offsetY is subtracted.
            resizerY = unitHeight - resizer.Height() - offsetY;
            
            resizer.Shapes().bcgj().elfp(resizerX, resizerY, System.Drawing.Drawing2D.MatrixOrder.Append);
        }
        
        float textX;
        
        float textY;
        
        // When a resizer is present, the text starts after the resizer's right edge (its x
        // position plus its width) plus the indent. Without one, only the indent applies.
        textX = this.GetTextIndent(isWide, isNarrow, hasResizer) + (hasResizer ? resizerX + resizer.Width() : 0f);
        
        textY = unitHeight - textOffset - offsetY;
        
        label.cgbr().bcgj().elfp(textX, textY, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        
        layoutResult.ahsr((Drawable)label.cgbr());
        
        if (hasResizer)
        {
            layoutResult.ahsr((Drawable)resizer.Shapes());
        }
        
        // Width covers the label plus everything left of it. Height is the whole-row block height
        // from the growth loop, not the label's own height.
        this.resultSize = new System.Drawing.SizeF(label.cgbs().Width + textX, blockHeight);
    }
    
    /// <summary>
    /// In the first test, the | between the two flags binds tighter than &amp;&amp;, so the fixed
    /// indents need a resizer and either flag. If both flags are set, the wide value wins.
    /// Otherwise the indent scales with row height; for example, unitHeight 100000 gives 28670 -
    /// 12700 = 15970.
    /// </summary>
    private float GetTextIndent(bool isWide, bool isNarrow, bool hasResizer)
    {
        
        if (hasResizer && isWide | isNarrow)
        {
            return isWide ? UnitConverter.dprz(2.75) : UnitConverter.dprh(2);
        }
        
        return unitHeight * 0.2867f - 12700f;
        
    }
    
    /// <summary>
    /// Delegates to the full overload with null settings, so GetSettings on the result returns
    /// null.
    /// </summary>
    internal static TextBlockLayout Create(string text, DocumentPart part, ShapeResizer resizer, float unitHeight, ChartContext4 context)
    {
        
        return Create(text, part, resizer, unitHeight, context, (ChartContext)null);
        
    }
    
    /// <summary>
    /// Builds the label from text that AxisLayoutHelper.cehm has transformed, and gets the vertical
    /// text offset from the part's ehus() value in the given context. Layout itself waits until
    /// LayoutBlock is called.
    /// </summary>
    internal static TextBlockLayout Create(string text, DocumentPart part, ShapeResizer resizer, float unitHeight, ChartContext4 context, ChartContext settings)
    {
        
        TextLabel textLabel;
        
        textLabel = TextLabel.cgbp(AxisLayoutHelper.cehm(text), part, context, false);
        
        float offset;
        
        offset = AxisLayoutHelper.cehn(part.ehus(), context);
        
        return new TextBlockLayout(textLabel, resizer, unitHeight, offset, settings);
    }
    
    internal ShapeGroup GetLayoutResult()
    {
        
        return this.layoutResult;
        
    }
    
    internal System.Drawing.SizeF GetResultSize()
    {
        
        return this.resultSize;
        
    }
    
    internal ChartContext GetSettings()
    {
        
        return this.settings;
        
    }
}
internal sealed class JsonWriter
{
    /// <summary>
    /// ASCII encoding is enough for escaped strings, because Escape writes only characters 32 to
    /// 127 unchanged and replaces all others with escape sequences. Text written without escaping,
    /// such as WriteObjectProperty output, goes through the same encoder.
    /// </summary>
    private readonly System.IO.StreamWriter writer;
    /// <summary>
    /// This buffer is reused by every Escape call and cleared at its start, so one instance must
    /// not be used from several threads at once.
    /// </summary>
    private readonly System.Text.StringBuilder escapeBuffer = new System.Text.StringBuilder();
    private readonly bool indent;
    /// <summary>
    /// The scanner is reset to each string checked by NeedsEscaping, so that check does not
    /// allocate a new enumerator source per value.
    /// </summary>
    private readonly CodePointEnumerator codePointScanner = new CodePointEnumerator(string.Empty);
    /// <summary>
    /// Tracks nesting depth. It rises on each opening bracket and falls on each closing one, but
    /// never below zero.
    /// </summary>
    private int depth;
    /// <summary>
    /// Counts indentation steps and changes only when indenting is on. GetIndent turns it into four
    /// spaces per step.
    /// </summary>
    private int indentLevel;
    private bool pendingNewLine;
    /// <summary>
    /// When true, the next item in the current container is written without a leading comma. It is
    /// set after every opening bracket and cleared once anything is written.
    /// </summary>
    private bool isFirstItem = true;
    /// <summary>
    /// Suppresses the line-separator string before the very first token, so indented output does
    /// not start with an empty line.
    /// </summary>
    private bool isFirstLine = true;
    internal JsonWriter(System.IO.Stream stream, bool indent)
    {
        
        writer = new System.IO.StreamWriter(stream, System.Text.Encoding.ASCII);
        this.indent = indent;
    }
    /// <summary>
    /// With a null name no key is written, which suits array elements and the root object. The same
    /// applies to BeginArray.
    /// </summary>
    internal void BeginObject(string name)
    {
        
        this.WriteCharProperty(name, '{');
        
    }
    
    internal void EndObject(string name)
    {
        
        this.EndContainer(name, '}');
        
    }
    
    internal void BeginArray(string name)
    {
        
        this.WriteCharProperty(name, '[');
        
    }
    
    internal void EndArray(string name)
    {
        
        this.EndContainer(name, ']');
        
    }
    
    /// <summary>
    /// Because nothing is written in between, EndContainer sees isFirstItem still true and closes
    /// the array on the same line even when indenting is on.
    /// </summary>
    internal void WriteEmptyArray(string name)
    {
        
        this.BeginArray(name);
        EndArray(name);
    }
    internal void WriteStringProperty(string name, string value)
    {
        
        WritePropertyName(name);
        this.WriteQuotedString(value);
        
    }
    
    /// <summary>
    /// Nothing at all, not even the key, is written when StringHelper.IsValid rejects the value, so
    /// the property is simply left out of the output.
    /// </summary>
    internal void WriteOptionalString(string name, string value)
    {
        
        if (StringHelper.IsValid(value))
        {
            this.WriteStringProperty(name, value);
        }
    }
    internal void WriteIntProperty(string name, int value)
    {
        
        WritePropertyName(name);
        writer.Write(NumberFormatter3.dxgn(value));
        
    }
    
    internal void WriteBoolProperty(string name, bool value)
    {
        
        WritePropertyName(name);
        writer.Write(NumberFormatter3.dxgm(value));
        
    }
    
    internal void WriteDoubleProperty(string name, double value, int decimals)
    {
        
        WritePropertyName(name);
        writer.Write(NumberFormatter3.dxgm(value, decimals));
        
    }
    
    /// <summary>
    /// The value's ToString() text is written raw, with no quotes and no escaping, so it must
    /// already be valid JSON. A null value throws a NullReferenceException after the key has been
    /// written.
    /// </summary>
    internal void WriteObjectProperty(string name, object value)
    {
        
        WritePropertyName(name);
        writer.Write(value.ToString());
        
    }
    
    /// <summary>
    /// Writes the StreamWriter's buffered text to the stream without closing it. Until this runs,
    /// GetBaseStream may not show recent output.
    /// </summary>
    internal void Flush()
    {
        
        writer.Flush();
        
    }
    /// <summary>
    /// The bracket is written after a separator and optional key, like any other value. The nesting
    /// counters then rise, and isFirstItem is reset so the container's first member gets no comma.
    /// </summary>
    internal void WriteCharProperty(string name, char value)
    {
        
        WritePropertyName(name);
        writer.Write(value);
        depth++;
        
        if (indent)
        {
            indentLevel++;
        }
        
        isFirstItem = true;
    }
    /// <summary>
    /// The counters drop before any output, so the closing bracket lines up with its opening line.
    /// The separator string and indent are written only if the container received items. Clearing
    /// isFirstItem afterwards makes the next sibling get a comma.
    /// </summary>
    internal void EndContainer(string name, char value)
    {
        
        depth = System.Math.Max(depth - 1, 0);
        
        if (indent)
        {
            indentLevel = System.Math.Max(indentLevel - 1, 0);
        }
        
        this.WritePendingNewLine();
        
        if (!isFirstItem && indent)
        {
            writer.Write(StringTable2.Lookup(-2076937034));
            writer.Write(GetIndent());
        }
        
        isFirstItem = false;
        writer.Write(value);
        
    }
    /// <summary>
    /// Every value write starts here, which keeps comma and indent handling in one place. When
    /// indenting is on, a space follows the colon.
    /// </summary>
    private void WritePropertyName(string name)
    {
        
        this.WriteSeparator();
        
        if (name == null)
        {
            return;
        }
        
        this.WriteQuotedString(name);
        writer.Write(':');
        
        if (indent)
        {
            writer.Write(' ');
        }
    }
    /// <summary>
    /// The comma is written before the line separator and indent, so in indented output commas end
    /// the previous line rather than start the next one.
    /// </summary>
    private void WriteSeparator()
    {
        
        if (!isFirstItem)
        {
            writer.Write(',');
        }
        
        isFirstItem = false;
        
        this.WritePendingNewLine();
        
        if (indent)
        {
            if (!isFirstLine)
            {
                writer.Write(StringTable2.Lookup(-2076937034));
            }
            
            writer.Write(GetIndent());
        }
        
        isFirstLine = false;
        
    }
    /// <summary>
    /// Plain means a code point from 32 to 127, excluding the double quote (34) and the backslash
    /// (92). Everything else goes through AppendEscaped.
    /// </summary>
    private static bool IsPlainChar(int codePoint)
    {
        
        if (codePoint != 34 && codePoint != 92 && codePoint >= 32)
        {
            return codePoint <= 127;
        }
        
        return false;
    }
    private void WriteQuotedString(string value)
    {
        
        // A null value is written as a fixed table string with no surrounding quotes, rather than
        // as an empty quoted string.
        if (value == null)
        {
            writer.Write(StringTable2.Lookup(-2076897377));
            return;
        }
        
        writer.Write('"');
        writer.Write(Escape(value));
        writer.Write('"');
        
    }
    private string Escape(string value)
    {
        
        // When NeedsEscaping finds nothing to change, the original string is returned without
        // touching the shared buffer.
        if (!NeedsEscaping(value))
        {
            return value;
        }
        
        escapeBuffer.Length = 0;
        
        System.Collections.Generic.IEnumerator<int> enumerator;
        
        enumerator = new CodePointEnumerator(value).GetEnumerator();
        
        try
        {
            
            while (enumerator.MoveNext())
            {
                
                int codePoint;
                
                codePoint = enumerator.Current;
                
                // Code points that UnicodeHelper2 rejects are dropped from the output without any
                // notice.
                if (UnicodeHelper2.IsValidCodePoint(codePoint))
                {
                    
                    // Supplementary code points are turned back into their two UTF-16 units, and
                    // each unit is escaped on its own. For example, a code point above U+FFFF
                    // comes out as two escape sequences, one per surrogate.
                    if (UnicodeHelper2.IsSupplementary(codePoint))
                    {
                        
                        string pair;
                        
                        pair = UnicodeHelper2.CodePointToString(codePoint);
                        
                        for (int i = 0; i < pair.Length; i++)
                        {
                            
                            char unit;
                            
                            unit = pair[i];
                            
                            AppendEscaped(escapeBuffer, (int)unit);
                        }
                    }
                    else if (IsPlainChar(codePoint))
                    {
                        escapeBuffer.Append((char)codePoint);
                    }
                    else
                    {
                        
                        AppendEscaped(escapeBuffer, codePoint);
                    }
                }
            }
        }
        finally
        {
            
            if (enumerator != null)
            {
                enumerator.Dispose();
            }
        }
        
        return escapeBuffer.ToString();
    }
    /// <summary>
    /// Carriage return, line feed, tab, backslash and double quote each get their own table string.
    /// Every other code point gets a generic table prefix followed by the lower-cased result of
    /// NumberFormatter3.dxhg.
    /// </summary>
    private static void AppendEscaped(System.Text.StringBuilder builder, int codePoint)
    {
        
        switch (codePoint)
        {
            case 13:
            {
                
                builder.Append(StringTable2.Lookup(-2076722764));
                break;
            }
            
            case 10:
            {
                
                builder.Append(StringTable2.Lookup(-2076722755));
                break;
            }
            
            case 9:
            {
                
                builder.Append(StringTable2.Lookup(-2076722810));
                break;
            }
            
            case 92:
            {
                
                builder.Append(StringTable2.Lookup(-2076896326));
                break;
            }
            
            case 34:
            {
                
                builder.Append(StringTable2.Lookup(-2076722719));
                break;
            }
            
            default:
            {
                
                builder.Append(StringTable2.Lookup(-2076744321));
                builder.Append(NumberFormatter3.dxhg(codePoint).ToLowerInvariant());
                break;
            }
        }
        
    }
    /// <summary>
    /// Returns false without scanning when StringHelper.IsValid rejects the value. Otherwise it
    /// returns true at the first code point that is not plain, and false if every code point is
    /// plain.
    /// </summary>
    internal bool NeedsEscaping(string value)
    {
        
        if (!StringHelper.IsValid(value))
        {
            return false;
        }
        
        codePointScanner.eitd(value);
        
        System.Collections.Generic.IEnumerator<int> enumerator;
        
        enumerator = codePointScanner.GetEnumerator();
        
        try
        {
            
            while (enumerator.MoveNext())
            {
                
                int codePoint;
                
                codePoint = enumerator.Current;
                
                if (!IsPlainChar(codePoint))
                {
                    
                    return true;
                }
            }
        }
        finally
        {
            
            if (enumerator != null)
            {
                enumerator.Dispose();
            }
        }
        
        return false;
    }
    private void WritePendingNewLine()
    {
        
        if (pendingNewLine)
        {
            writer.Write(StringTable2.Lookup(-2076937034));
            writer.Write(GetIndent());
            pendingNewLine = false;
        }
    }
    /// <summary>
    /// A new string is allocated on every call. For example, three indent steps give twelve spaces.
    /// </summary>
    private string GetIndent()
    {
        
        return new string(' ', 4 * indentLevel);
        
    }
    
    /// <summary>
    /// Data still buffered in the StreamWriter is not in this stream until Flush is called.
    /// </summary>
    internal System.IO.Stream GetBaseStream()
    {
        
        return writer.BaseStream;
        
    }
}
internal sealed class RenderState5
{
    private BlockContainer2 borders;
    private ShapeTransform2 fill;
    private bool visible;
    /// <summary>
    /// Starts as RectangleF.Empty. Because RectangleF is a struct, Clone and GetBounds hand out
    /// copies of it.
    /// </summary>
    private System.Drawing.RectangleF bounds = System.Drawing.RectangleF.Empty;

    public RenderState5()
    {
    }

    /// <summary>
    /// MemberwiseClone copies every field, visibility and bounds by value. The fill and borders
    /// references are then replaced with whatever fill.Clone() and borders.egcc() return, so the
    /// copy does not keep the original's references. A null fill or null borders stays null in the
    /// copy.
    /// </summary>
    internal RenderState5 Clone()
    {
        
        RenderState5 copy;
        
        copy = (RenderState5)(MemberwiseClone());

        if (fill != null)
        {
            copy.fill = fill.Clone();
        }

        if (borders != null)
        {
            copy.borders = borders.egcc();
        }

        return copy;
    }
    /// <summary>
    /// Creates the fill on first use, so callers never get null. After SetFill(null), the next call
    /// creates a fresh one.
    /// </summary>
    internal ShapeTransform2 GetOrCreateFill()
    {
        
        if (fill == null)
        {
            
            fill = new ShapeTransform2();
        }
        
        return fill;
    }
    
    /// <summary>
    /// Stores the reference as given, so the caller and this state share the same object
    /// afterwards.
    /// </summary>
    internal void SetFill(ShapeTransform2 value)
    {
        
        this.fill = value;
        
    }
    
    internal bool IsVisible()
    {
        
        return this.visible;
        
    }
    
    internal void SetVisible(bool value)
    {
        
        this.visible = value;
        
    }
    
    /// <summary>
    /// Lazily creates borders the same way GetOrCreateFill creates the fill. SetBorders(null) makes
    /// the next call create a new container.
    /// </summary>
    internal BlockContainer2 GetOrCreateBorders()
    {
        
        if (borders == null)
        {
            
            borders = new BlockContainer2();
        }
        
        return borders;
    }
    
    internal void SetBorders(BlockContainer2 value)
    {
        
        this.borders = value;
        
    }
    
    internal System.Drawing.RectangleF GetBounds()
    {
        
        return this.bounds;
        
    }
    
    internal void SetBounds(System.Drawing.RectangleF value)
    {
        
        this.bounds = value;
        
    }
}
/// <summary>
/// The protected constructor allows instances only through derived classes. The class itself
/// declares no members.
/// </summary>
internal abstract class AbstractBase
{
    protected AbstractBase()
    {
    }
}
