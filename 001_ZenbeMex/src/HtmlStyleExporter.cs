/*
 * Gathers CSS rules for HTML export into three lists and turns document styles and formatting into
 * selectors and attribute sets. Initialize must run before GetStyleName or CreateSelector, since
 * it builds the StyleNameRegistry they read and then calls ResolveAmbiguousStyleNames;
 * HasStyleNames tells whether that has happened. AddStyleRule converts formatting through
 * LogicalRangeConverter, applies the relative font size option and keeps a rule only if some
 * attribute results. GetAllRuleStrings flattens every collected rule into its caption.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Saving;

internal sealed partial class HtmlStyleExporter
{
    private readonly Document doc;
    private readonly HtmlSaveOptions so;
    /// <summary>
    /// Built from the same document and options, and handed to LogicalRangeConverter when paragraph
    /// formatting is converted.
    /// </summary>
    private readonly HtmlFontResolver writer;
    private readonly ImageSaver printer;
    private StyleNameRegistry documentStyles;
    private readonly List<FieldInstruction2> styles;
    private readonly List<TableItem> tableStyles;
    private readonly List<FontSource2> listStyles;

    internal HtmlStyleExporter(Document document, HtmlSaveOptions saveOptions, ImageSaver htmlPrinter)
    {
        doc = document;
        so = saveOptions;
        writer = new HtmlFontResolver(document, saveOptions);
        printer = htmlPrinter;
        styles = new List<FieldInstruction2>();
        tableStyles = new List<TableItem>();
        listStyles = new List<FontSource2>();
    }

    private static readonly int[] FirstKeySet = new int[] { 1150, 1160, 1200, 1220 };
    private static readonly int[] SecondKeySet = new int[] { 1200, 1220 };
    private static readonly int[] ThirdKeySet = new int[] { 190, 60 };

    internal void AddCssRule(FieldInstruction2 style)
    {
        styles.Add(style);
    }

    internal void AddFontRule(TableItem style)
    {
        tableStyles.Add(style);
    }

    internal void AddImageRules(FontSource2[] styles)
    {
        listStyles.AddRange(styles);
    }

    internal void Initialize()
    {
        documentStyles = new StyleNameRegistry(doc.Styles);
        ResolveAmbiguousStyleNames();
    }

    internal IList<FieldInstruction2> GetCssRules() { return styles; }

    /// <summary>
    /// Captions come out in a fixed order: rules from AddFontRule, then AddImageRules, then
    /// AddCssRule and AddStyleRule, in an array sized to the three counts.
    /// </summary>
    internal string[] GetAllRuleStrings()
    {
        int index;
        var output = new string[tableStyles.Count + listStyles.Count + styles.Count];
        index = 0;
        foreach (var style in tableStyles)
        {
            output[index] = style.GetCaption();
            index++;
        }
        foreach (var style in listStyles)
        {
            output[index] = style.GetCaption();
            index++;
        }
        foreach (var style in styles)
        {
            output[index] = style.GetCaption();
            index++;
        }
        return output;
    }

    /// <summary>
    /// The prefix is prepended only when StringHelper.IsValid accepts it; otherwise the name comes
    /// back unchanged.
    /// </summary>
    internal string PrefixClassName(string styleName)
    {
        if (!StringHelper.IsValid(so.CssClassNamePrefix))
            return styleName;
        return so.CssClassNamePrefix + styleName;
    }

    internal bool HasStyleNames()
    {
        return documentStyles != null;
    }

    internal string GetStyleName(int id)
    {
        return documentStyles.GetName(id);
    }

    /// <summary>
    /// Does nothing unless ExportRelativeFontSize is set and the size entry exists. The entry is
    /// converted to points and rewritten relative to 12pt, e.g. 18pt becomes 1.5 em; a value
    /// MathUtil.AreEqual to 12 is removed instead.
    /// </summary>
    protected void ApplyRelativeFontSize(AttributeBuilder directStyleAttrCollection)
    {
        if (!so.ExportRelativeFontSize)
            return;
        var fontSize = directStyleAttrCollection[StringTable2.Lookup(-2076936242)];
        if (fontSize != null)
        {
            var value = ((CssNumber)(object)fontSize.GetValue()).ConvertTo(LengthUnit.Point);
            if (!MathUtil.AreEqual(value, 12d))
            {
                double num = value / 12d;
                directStyleAttrCollection.SetValue(StringTable2.Lookup(-2076936242), num, LengthUnit.Em);
            }
            else
                directStyleAttrCollection.Remove(StringTable2.Lookup(-2076936242));
        }
    }

    /// <summary>
    /// For each key of cssColorMap not listed in backgroundColorIds (a null array excludes
    /// nothing), fills cssFontNameMap from fontSizeMap when the key is missing there and
    /// fontSizeMap holds a non-null value; existing entries are never overwritten.
    /// </summary>
    private static void CopyMissingValues(PropertyMap cssFontNameMap, PropertyMap fontSizeMap, PropertyMap cssColorMap, int[] backgroundColorIds)
    {
        for (int i = 0; i < cssColorMap.Count(); i++)
        {
            int id = cssColorMap.KeyAt(i);
            if (backgroundColorIds == null || !ArrayUtil2.Contains(backgroundColorIds, id))
            {
                if (!cssFontNameMap.HasKey(id))
                {
                    object value2 = fontSizeMap.GetValueOrDefault(id);
                    if (value2 != null)
                    {
                        cssFontNameMap.Put(id, value2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Keeps only the first style per TemporaryName and groups them as heading paragraphs, other
    /// non-Normal paragraphs, character, list and table styles; Normal and any other type are
    /// dropped.
    /// </summary>
    private static IList<Style> SortStyles(StyleCollection sortedStyleNames1)
    {
        int count = sortedStyleNames1.Count;
        int id;
        int index;
        int i;
        var nameIds = new UniqueSet<int>(count);
        var sortedStyleNames2 = new List<Style>(count);
        // indexes[k] is the end of group k in the output; an insert into group g bumps g through
        // 4, so after one heading and one character style it reads {1,1,2,2,2}.
        int[] indexes = new int[5];
        foreach (Style currentStyle in sortedStyleNames1)
        {
            id = currentStyle.TemporaryName();
            if (!nameIds.HasValue(id))
            {
                nameIds.SetValue(id);
                int index1 = -1;
                switch (currentStyle.Type)
                {
                    case StyleType.Paragraph:
                        if (currentStyle.IsHeading)
                        {
                            index1 = 0;
                        }
                        else
                        {
                            if (currentStyle.StyleIdentifier != StyleIdentifier.Normal)
                            {
                                index1 = 1;
                            }
                        }
                        break;

                    case StyleType.Character:
                        index1 = 2;
                        break;

                    case StyleType.List:
                        index1 = 3;
                        break;

                    case StyleType.Table:
                        index1 = 4;
                        break;
                }
                if (index1 >= 0)
                {
                    index = indexes[index1];
                    // Only headings are insertion-sorted by id, walking back past larger ids, so
                    // ids 7 then 3 end up as 3, 7; other groups keep input order.
                    if (index1 == 0)
                    {
                        for (; index > 0 && id < sortedStyleNames2[index - 1].TemporaryName(); index--)
                        { }
                    }
                    sortedStyleNames2.Insert(index, currentStyle);
                    for (i = index1; i < 5; i++)
                    {
                        indexes[i]++;
                    }
                }
            }
        }
        return sortedStyleNames2;
    }

    /// <summary>
    /// A style with TemporaryName 0, or whose built-in name differs from the table string, becomes
    /// an element selector of that name; the rest become class selectors from the prefixed registry
    /// name, which needs Initialize first.
    /// </summary>
    private ChildNode CreateSelector(Style style)
    {
        string name = BuiltInStyleNames.GetName(style.TemporaryName());
        if (style.TemporaryName() == 0 || name != StringTable2.Lookup(-2076887490))
        {
            return ChildNode.FromElement(name);
        }
        string cssClassName = PrefixClassName(documentStyles.GetName(style.TemporaryName()));
        if (style.Type != StyleType.Character)
        {
            return ChildNode.FromClass(cssClassName);
        }
        // Character styles become a class scoped under a fixed element rather than a bare class.
        return ChildNode.FromElement(StringTable2.Lookup(-2076940222)).WithDescendantClass(cssClassName);
    }

    /// <summary>
    /// One element selector per distinct built-in name; repeated names collapse through the map's
    /// keys.
    /// </summary>
    private static ChildNode[] CreateStyleSelectors(StyleCollection sortedStyleNames1)
    {
        ItemMap<int> nameIds = new ItemMap<int>();
        foreach (Style current in sortedStyleNames1)
        {
            string styleName = BuiltInStyleNames.GetName(current.TemporaryName());
            if (!nameIds.ContainsKey(styleName))
            {
                nameIds.Add(styleName, 0);
            }
        }
        var parserBuilders = new List<ChildNode>(nameIds.Count);
        foreach (KeyValuePair<string, int> styleName in nameIds)
        {
            parserBuilders.Add(ChildNode.FromElement(styleName.Key));
        }
        return parserBuilders.ToArray();
    }

    /// <summary>
    /// Yields zero to two element selectors: one when the document has any list, one when
    /// SelectSingleNode finds a match for the table query.
    /// </summary>
    private static ChildNode[] CreateDocumentSelectors(Document doc)
    {
        var parserBuilders = new List<ChildNode>();
        ListCollection lists = doc.Lists;
        if (lists != null && lists.Count != 0)
        {
            parserBuilders.Add(ChildNode.FromElement(StringTable2.Lookup(-2076441969)));
        }
        if (doc.SelectSingleNode(StringTable2.Lookup(-2076258499)) != null)
        {
            parserBuilders.Add(ChildNode.FromElement(StringTable2.Lookup(-2076873820)));
        }
        return parserBuilders.ToArray();
    }

    private bool AddStyleRule(ChildNode[] styleClasses, ParagraphFormatData2 shading, FontProperties paraStyleSht, bool useTableStyle, ValueKind3 backColor, ArgumentList3 runStyleSht, ValueKind3 paraStyleValue)
    {
        // Shading creates the attribute set and paragraph formatting is then converted into that
        // same set, so both feed one rule.
        AttributeBuilder styleAttrs = shading != null ? LogicalRangeConverter.Convert(shading, useTableStyle, so.ExportRoundtripInformation) : new AttributeBuilder();
        if (paraStyleSht != null)
        {
            LogicalRangeConverter.Convert(paraStyleSht, styleAttrs, useTableStyle, writer, printer, doc.GetOriginalFileName(), so.ExportRoundtripInformation);
        }
        // Runs before the round-trip entries are added, so only converted formatting is affected.
        ApplyRelativeFontSize(styleAttrs);
        if (so.ExportRoundtripInformation)
        {
            if (backColor != null)
            {
                styleAttrs[StringTable2.Lookup(-2076430856)] = new EvalResult(backColor);
            }
            if (runStyleSht != null)
            {
                styleAttrs[StringTable2.Lookup(-2076190977)] = new EvalResult(runStyleSht);
            }
            if (paraStyleValue != null)
            {
                styleAttrs[StringTable2.Lookup(-2076191018)] = new EvalResult(paraStyleValue);
            }
        }
        // With no attributes the rule is skipped and false returned, so no empty rule is stored.
        if (styleAttrs.GetCount() == 0)
        {
            return false;
        }
        styles.Add(new FieldInstruction2(styleClasses, styleAttrs));
        return true;
    }

    /// <summary>
    /// For each id found in styleIdMap, moves its value into styleIdMap2 and removes it from the
    /// source; ids absent there are ignored.
    /// </summary>
    private static void MoveValues(int[] backgroundColorIds, PropertyMap styleIdMap, PropertyMap styleIdMap2)
    {
        foreach (int colorId in backgroundColorIds)
        {
            int id = styleIdMap.IndexOfKey(colorId);
            if (id >= 0)
            {
                styleIdMap2.Put(colorId, styleIdMap.ValueAt(id));
                styleIdMap.RemoveAt(id);
            }
        }
    }

    /// <summary>
    /// Like MoveValues, except the source map keeps its entries.
    /// </summary>
    private static void CopyValues(int[] backgroundColorIds, PropertyMap styleIdMap, PropertyMap styleIdMap2)
    {
        foreach (int colorId in backgroundColorIds)
        {
            int id = styleIdMap.IndexOfKey(colorId);
            if (id >= 0)
            {
                styleIdMap2.Put(colorId, styleIdMap.ValueAt(id));
            }
        }
    }
}
