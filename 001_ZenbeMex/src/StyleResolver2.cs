/*
 * Maps CSS-like rules and element tags onto document styles during conversion. FindStyle tries
 * four sources in order: an inline style property that names a built-in style, the matching rule
 * with the greatest Combined() value, a class attribute on three specific tags, and finally
 * tag-based or default built-in styles. Each rule is resolved once per style type and cached in
 * m_oStyleQuavalior. New user styles come from CreateNamedStyle, which stops producing styles
 * after the document fails to hand out a style id. CreateStyle returns the class-based style left
 * by the last FindStyle call, so it has to follow FindStyle for the same element.
 */
using System;
using ZenbeMex;

internal sealed class StyleResolver2 : StyleStackBase
{
    /// <summary>
    /// Returned by GetDefaultIstd when a style type has no default base. Callers return null on it
    /// instead of looking a style up.
    /// </summary>
    private const int NilIstd = 12287;
    /// <summary>
    /// Base style id given to every table style, both in CreateNamedStyle and in GetBaseIstd.
    /// </summary>
    private const int TableNormalIstd = 11;

    /// <summary>
    /// Holds the style resolved for each pair of rule and style type. FindCachedStyle fills it.
    /// </summary>
    private readonly StyleQuavalior m_oStyleQuavalior;
    /// <summary>
    /// Set once GetNextIstd throws. From then on, every CreateNamedStyle call returns null without
    /// retrying.
    /// </summary>
    private bool m_bCreationError;
    private readonly int m_idParaDefault;
    private readonly int m_idCharacterDefault;
    /// <summary>
    /// Cleared at the start of each FindStyle and set only in its class-attribute branch.
    /// CreateStyle hands it back.
    /// </summary>
    private ZenbeMex.Style m_sCellDefault;

    internal StyleResolver2(Document document, ConversionOptions2 options, int idParaDefault, int idCharacterDefault, FontStyleApplier fontApplier, ParagraphPropertiesApplier paragraphApplier) : base(document, options, paragraphApplier, fontApplier)
    {
        m_oStyleQuavalior = new StyleQuavalior();
        m_idParaDefault = idParaDefault;
        // These two ids are the fallback base styles that GetDefaultIstd returns for paragraph and
        // character styles.
        m_idCharacterDefault = idCharacterDefault;
    }

    internal override void ApplyDefaultStyle()
    {
        StyleIdentifier idBuilt;
        // The enum is stepped as an integer, which relies on Heading1 through Heading9 being
        // consecutive values. A heading with no properties is left unchanged.
        for (idBuilt = StyleIdentifier.Heading1; idBuilt <= StyleIdentifier.Heading9; idBuilt = (StyleIdentifier)((int)idBuilt + 1))
        {
            PropertyBag5 attrCss = Styles.GetProperties(idBuilt);
            if (attrCss != null)
            {
                ZenbeMex.Style sBuilt = Document.Styles.GetStyle(idBuilt, true);
                ApplyProperties(sBuilt, attrCss);
                // When the rule gives no value for this key, the font name is set to the
                // document's default substitution font. Likewise, italic is cleared below when its
                // key is absent.
                if (attrCss[StringTable2.Lookup(-2076939887)] == null)
                {
                    sBuilt.Font.Name = Document.GetFontSettings().SubstitutionSettings.DefaultFontSubstitution.DefaultFontName;
                }

                if (attrCss[StringTable2.Lookup(-2076939897)] == null)
                {
                    sBuilt.Font.Italic = false;
                }
            }
        }

        ZenbeMex.Style heading1 = Document.Styles.GetStyle(StyleIdentifier.Heading1, false);
        if (heading1 != null)
        {
            // This runs after the rule properties have been applied, so kerning 18 overrides
            // whatever the rules set for Heading1.
            heading1.Font.Kerning = 18;
        }

        // AddBuiltInStyle skips any id for which no properties are found.
        AddBuiltInStyle(StyleIdentifier.Normal);
        foreach (StyleIdentifier idTest in HeadingStyles.GetDefaultIdentifiers())
        {
            AddBuiltInStyle(idTest);
        }
    }

    internal override ZenbeMex.Style FindStyle(StyleType type)
    {
        m_sCellDefault = null;
        // An inline property wins only when it maps to a built-in style of the requested type.
        // Otherwise the rule search below runs.
        PropertyItem2 styleProperty = Styles.GetInlineProperties()[StringTable2.Lookup(-2076430856)];
        if (styleProperty != null)
        {
            ZenbeMex.Style sMappedCss = FindStyleByProperty(styleProperty, type);
            if (sMappedCss != null)
            {
                return sMappedCss;
            }
        }

        ChildNode sStyle = null;
        // A rule replaces the current pick only when its Combined() compares as exactly 1 against
        // it, so on ties the earlier rule stays. For example, with A, B and C, where B beats A and
        // C equals B, the result is B.
        foreach (ChildNode sTmp in Styles.GetMatchingRules())
        {
            if (sStyle == null || sTmp.Combined().CompareTo(sStyle.Combined()) == 1)
            {
                sStyle = sTmp;
            }
        }

        if (sStyle != null)
        {
            return FindCachedStyle(sStyle, type);
        }

        // Only the three tag names checked here use the class attribute. An empty class value
        // falls through to the tag-based lookup.
        string tagName = Styles.GetCurrentElement().GetName();
        string sClassValue = ((INode2)Styles.GetCurrentElement()).GetAttributeOrDefault(StringTable2.Lookup(-2076940238), string.Empty);
        if (tagName == StringTable2.Lookup(-2076887490) || tagName == StringTable2.Lookup(-2076940222) || tagName == StringTable2.Lookup(-2076873820))
        {
            if (sClassValue != string.Empty)
            {
                ZenbeMex.Style sNamedStyle = FindNamedStyle(sClassValue, type);
                m_sCellDefault = sNamedStyle;
                return sNamedStyle;
            }
        }

        // This attribute is passed as sHref, and only the hyperlink case in FindStyleByTag uses
        // it.
        string sTagValue = ((INode2)Styles.GetCurrentElement()).GetAttribute(StringTable2.Lookup(-2076936368));
        return FindStyleByTag(Styles.GetCurrentElement(), sTagValue, type);
    }

    internal override ZenbeMex.Style CreateStyle()
    {
        return m_sCellDefault;
    }

    private void AddBuiltInStyle(StyleIdentifier idCss)
    {
        PropertyBag5 attrCss = Styles.GetProperties(idCss);
        if (attrCss != null)
        {
            ZenbeMex.Style sBuilt = Document.Styles.GetStyle(idCss, true);
            ApplyProperties(sBuilt, attrCss);
        }
    }

    private ZenbeMex.Style FindStyleByProperty(PropertyItem2 sCss, ZenbeMex.StyleType styleType)
    {
        StyleIdentifier idBuiltIn = HeadingStyles.ToIdentifier(sCss.GetValue());
        if (!HeadingStyles.IsOfType(idBuiltIn, styleType))
        {
            return null;
        }

        return Document.Styles.GetStyle(idBuiltIn, true);
    }

    private ZenbeMex.Style FindStyleByTag(IStyledNode2 element, string sHref, ZenbeMex.StyleType styleType)
    {
        // For paragraphs, six tag names map to Heading1 through Heading6. For characters, one tag
        // maps to Hyperlink (only when sHref is valid) and two others map to Emphasis and Strong.
        StyleIdentifier idBuiltIn = StyleIdentifier.Nil;
        if (styleType == ZenbeMex.StyleType.Paragraph)
        {
            string tag = element.GetName().ToLowerInvariant();
            if (tag == StringTable2.Lookup(-2076431348))
            {
                idBuiltIn = StyleIdentifier.Heading1;
            }
            else if (tag == StringTable2.Lookup(-2076431301))
            {
                idBuiltIn = StyleIdentifier.Heading2;
            }
            else if (tag == StringTable2.Lookup(-2076431310))
            {
                idBuiltIn = StyleIdentifier.Heading3;
            }
            else if (tag == StringTable2.Lookup(-2076431319))
            {
                idBuiltIn = StyleIdentifier.Heading4;
            }
            else if (tag == StringTable2.Lookup(-2076431328))
            {
                idBuiltIn = StyleIdentifier.Heading5;
            }
            else if (tag == StringTable2.Lookup(-2076431265))
            {
                idBuiltIn = StyleIdentifier.Heading6;
            }
        }

        if (styleType == ZenbeMex.StyleType.Character)
        {
            string tag = element.GetName().ToLowerInvariant();
            if (tag == StringTable2.Lookup(-2076887082))
            {
                if (StringHelper.IsValid(sHref))
                {
                    idBuiltIn = StyleIdentifier.Hyperlink;
                }
            }
            else if (tag == StringTable2.Lookup(-2076406570))
            {
                idBuiltIn = StyleIdentifier.Emphasis;
            }
            else if (tag == StringTable2.Lookup(-2076426420))
            {
                idBuiltIn = StyleIdentifier.Strong;
            }
        }

        if (idBuiltIn != StyleIdentifier.Nil)
        {
            return Document.Styles.GetStyle(idBuiltIn, true);
        }

        // An unmatched character tag first tries the default character style. Everything else
        // falls back to the type's default id, which gives null for tables and other types.
        if (styleType == ZenbeMex.StyleType.Character)
        {
            ZenbeMex.Style sBuiltInChar = FindDefaultCharacterStyle();
            if (sBuiltInChar != null)
            {
                return sBuiltInChar;
            }
        }

        int baseStyleIdentifier = GetDefaultIstd(styleType);
        if (baseStyleIdentifier == NilIstd)
        {
            return null;
        }

        return Document.Styles.GetStyle(baseStyleIdentifier, true);
    }

    private ZenbeMex.Style FindCachedStyle(ChildNode rule, ZenbeMex.StyleType styleType)
    {
        // The first request for a pair of rule and type builds the style and caches it. Later
        // requests return the cached object.
        ZenbeMex.Style style = m_oStyleQuavalior.Get(rule, styleType);
        if (style == null)
        {
            style = CreateRuleStyle(rule, styleType);
            m_oStyleQuavalior.Add(rule, styleType, style);
        }

        // A cached style the quavalior reports as empty yields null rather than a style.
        if (m_oStyleQuavalior.IsEmpty(style))
        {
            style = null;
        }

        return style;
    }

    private ZenbeMex.Style CreateRuleStyle(ChildNode rule, ZenbeMex.StyleType styleType)
    {
        // Rules labelled with one of the six heading names map directly to the built-in headings.
        ZenbeMex.Style sNamedStyle = FindHeadingStyle(rule, styleType);
        if (sNamedStyle != null)
        {
            return sNamedStyle;
        }

        string name = null;
        // The name comes from the first valid source of three: the rule's style property value,
        // then (for character styles) the link class name, then the selector text.
        PropertyBag5 attrCss = Styles.GetProperties(rule);
        if (attrCss != null && attrCss[StringTable2.Lookup(-2076430856)] != null)
        {
            name = attrCss.GetString(StringTable2.Lookup(-2076430856));
        }

        if (!StringHelper.IsValid(name) && styleType == ZenbeMex.StyleType.Character)
        {
            name = GetLinkClassName(rule);
        }

        if (!StringHelper.IsValid(name))
        {
            name = rule.GetSelectorText();
        }

        sNamedStyle = Document.Styles[name];
        // When a style of another type already holds the name, a type suffix is added through the
        // format string and that style is no longer considered.
        if (sNamedStyle != null && sNamedStyle.Type != styleType)
        {
            name = string.Format(StringTable2.Lookup(-2076847830), name, GetTypeSuffix(styleType));
            sNamedStyle = null;
        }

        // A rule without properties resolves to the type's default built-in style, or to null when
        // the type has none.
        if (attrCss == null)
        {
            int iDefault = GetDefaultIstd(styleType);
            if (iDefault == NilIstd)
            {
                return null;
            }

            return Document.Styles.GetStyle(iDefault, true);
        }

        // An empty property set reuses an existing style of the same type instead of creating a
        // new one.
        if (attrCss.GetCount() == 0 && sNamedStyle != null)
        {
            return sNamedStyle;
        }

        ZenbeMex.Style sNew = CreateNamedStyle(name, styleType);
        if (sNew == null)
        {
            return null;
        }

        // The base style is set before the properties are applied. GetBaseIstd may itself resolve
        // a parent rule through the cache.
        sNew.SetBaseStyleIstd(GetBaseIstd(sNew, rule, attrCss));
        ApplyProperties(sNew, attrCss);

        // Searches for an existing user style equal to the new one. It checks the name first, then
        // the name formatted with index 0, 1, 2 and so on. It skips the new style itself, built-in
        // styles and unequal styles, and stops at the first candidate name that has no style.
        string sCandidate = name;
        int index = 0;
        ZenbeMex.Style sExisting;
        do
        {
            sExisting = Document.Styles.GetStyle(sCandidate, false);
            sCandidate = string.Format(StringTable2.Lookup(-2076934775), name, index);
            index++;
        }
        while (sExisting != null && (ReferenceEquals(sExisting, sNew) || sExisting.BuiltIn || !sExisting.Equals(sNew)));

        // For example, if the name finds sNew itself and the index-0 candidate is an equal user
        // style, that style is returned and sNew is removed, so no duplicate stays in the
        // document. If the index-0 candidate does not exist, sNew is kept.
        if (sExisting != null)
        {
            Document.Styles.RemoveStyle(sNew);
            return sExisting;
        }

        return sNew;
    }

    private static string GetLinkClassName(ChildNode rule)
    {
        // Only one shape is accepted: an AndFilter whose left side is a StyleReference7 with one
        // specific tag name and whose right side is a TextRun. That run's text becomes the name,
        // and any other shape yields null.
        AndFilter filter = rule as AndFilter;
        if (filter == null)
        {
            return null;
        }

        StyleReference7 left = filter.GetLeft() as StyleReference7;
        if (left == null || left.GetTagName() != StringTable2.Lookup(-2076940222))
        {
            return null;
        }

        TextRun right = filter.GetRight() as TextRun;
        if (right == null)
        {
            return null;
        }

        return right.GetText();
    }

    private ZenbeMex.Style FindNamedStyle(string sStyleName, ZenbeMex.StyleType styleType)
    {
        string name = sStyleName;
        // When the name belongs to a style of another type, the type-suffixed name is tried
        // instead. If that is also taken by another type, a new style is created under the
        // suffixed name, and CreateNamedStyle makes it unique.
        ZenbeMex.Style sNamedStyle = Document.Styles[name];
        if (sNamedStyle != null && sNamedStyle.Type != styleType)
        {
            name = string.Format(StringTable2.Lookup(-2076847830), name, GetTypeSuffix(styleType));
            sNamedStyle = Document.Styles[name];
        }

        if (sNamedStyle != null && sNamedStyle.Type != styleType)
        {
            sNamedStyle = null;
        }

        if (sNamedStyle == null)
        {
            return CreateNamedStyle(name, styleType);
        }

        return sNamedStyle;
    }

    private ZenbeMex.Style CreateNamedStyle(string sName, ZenbeMex.StyleType sType)
    {
        if (m_bCreationError)
        {
            return null;
        }

        int iMaxStyleId;
        try
        {
            // An InvalidOperationException while getting the next free id sets m_bCreationError,
            // which blocks every later creation.
            iMaxStyleId = Document.Styles.GetNextIstd();
        }
        catch (InvalidOperationException)
        {
            m_bCreationError = true;
            return null;
        }

        // The requested name may already be taken, so the document supplies a unique variant for
        // the new style.
        string sUniqueName = Document.Styles.GetUniqueName(sName);
        ZenbeMex.Style sNew = ZenbeMex.Style.Create(sType, iMaxStyleId, StyleIdentifier.User, sUniqueName);
        Document.Styles.AddStyle(sNew);
        // Tables are based on TableNormalIstd. Other types use GetDefaultIstd, which can return
        // NilIstd.
        int iBasedOnStyle = sType != ZenbeMex.StyleType.Table ? GetDefaultIstd(sType) : TableNormalIstd;
        sNew.SetBaseStyleIstd(iBasedOnStyle);
        return sNew;
    }

    private static string GetTypeSuffix(ZenbeMex.StyleType sType)
    {
        switch (sType)
        {
            case ZenbeMex.StyleType.Paragraph:
                return StringTable2.Lookup(-2076978682);
            case ZenbeMex.StyleType.Character:
                return StringTable2.Lookup(-2076191066);
            case ZenbeMex.StyleType.Table:
                return StringTable2.Lookup(-2076730922);
        }

        // Types other than paragraph, character and table get an empty suffix.
        return string.Empty;
    }

    private ZenbeMex.Style FindHeadingStyle(ChildNode rule, ZenbeMex.StyleType styleType)
    {
        if (styleType != ZenbeMex.StyleType.Paragraph)
        {
            return null;
        }

        // The label is compared against the same six lookups that FindStyleByTag uses for heading
        // tags.
        string label = rule.Label();
        StyleIdentifier idBuiltIn;
        if (label == StringTable2.Lookup(-2076431348))
        {
            idBuiltIn = StyleIdentifier.Heading1;
        }
        else if (label == StringTable2.Lookup(-2076431301))
        {
            idBuiltIn = StyleIdentifier.Heading2;
        }
        else if (label == StringTable2.Lookup(-2076431310))
        {
            idBuiltIn = StyleIdentifier.Heading3;
        }
        else if (label == StringTable2.Lookup(-2076431319))
        {
            idBuiltIn = StyleIdentifier.Heading4;
        }
        else if (label == StringTable2.Lookup(-2076431328))
        {
            idBuiltIn = StyleIdentifier.Heading5;
        }
        else if (label == StringTable2.Lookup(-2076431265))
        {
            idBuiltIn = StyleIdentifier.Heading6;
        }
        else
        {
            idBuiltIn = StyleIdentifier.Nil;
        }

        if (idBuiltIn == StyleIdentifier.Nil)
        {
            return null;
        }

        return Document.Styles.GetStyle(idBuiltIn, true);
    }

    private int GetBaseIstd(ZenbeMex.Style sCss, ChildNode rule, PropertyBag5 attrCss)
    {
        if (sCss.Type == ZenbeMex.StyleType.Table)
        {
            return TableNormalIstd;
        }

        // An explicit base-style property wins when it names an existing built-in style of the
        // same type.
        PropertyItem2 baseStyle = attrCss[StringTable2.Lookup(-2076191018)];
        if (baseStyle != null)
        {
            StyleIdentifier idBaseStyle = HeadingStyles.ToIdentifier(baseStyle.GetValue());
            if (HeadingStyles.IsOfType(idBaseStyle, sCss.Type))
            {
                ZenbeMex.Style sBaseStyle = sCss.Styles.GetStyle(idBaseStyle, false);
                if (sBaseStyle != null)
                {
                    return sBaseStyle.GetIstd();
                }
            }
        }

        // For a rule that pairs a tag reference with text, as GetLinkClassName matches, the style
        // of the tag-only part becomes the parent. It is resolved through the cache and created if
        // it is missing.
        if (rule is AndFilter)
        {
            AndFilter filter = (AndFilter)rule;
            if (filter.GetLeft() is StyleReference7 && filter.GetRight() is TextRun)
            {
                ZenbeMex.Style sParent = FindCachedStyle((ChildNode)filter.GetLeft(), sCss.Type);
                if (sParent != null)
                {
                    return sParent.GetIstd();
                }
            }
        }

        return GetDefaultIstd(sCss.Type);
    }

    private int GetDefaultIstd(ZenbeMex.StyleType type)
    {
        int ret;
        switch (type)
        {
            case ZenbeMex.StyleType.Paragraph:
                ret = m_idParaDefault;
                break;
            case ZenbeMex.StyleType.Character:
                ret = m_idCharacterDefault;
                break;
            case ZenbeMex.StyleType.Table:
                ret = NilIstd;
                break;
            default:
                ret = NilIstd;
                break;
        }

        return ret;
    }

    private void ApplyProperties(ZenbeMex.Style sCss, PropertyBag5 attrCss)
    {
        // Table and other style types take no properties.
        if (sCss.Type != ZenbeMex.StyleType.Paragraph && sCss.Type != ZenbeMex.StyleType.Character)
        {
            return;
        }

        if (sCss.Type == ZenbeMex.StyleType.Paragraph)
        {
            // Paragraph formatting applies only to paragraph styles, while font formatting and
            // aliases apply to both paragraph and character styles.
            Context.ApplyParagraph(sCss.ParagraphFormat, attrCss);
        }

        Options.ApplyStyleFormatting(sCss.Font, sCss.Type, attrCss);
        ApplyAliases(sCss, attrCss);
    }

    private static void ApplyAliases(ZenbeMex.Style sCss, PropertyBag5 attrCss)
    {
        PropertyItem2 aliases = attrCss[StringTable2.Lookup(-2076190977)];
        if (aliases == null)
        {
            return;
        }

        for (int i = 0; i < aliases.GetValue().GetCount(); i++)
        {
            TextRun3 sEntry = aliases.GetValue()[i] as TextRun3;
            if (sEntry != null)
            {
                string sName = sEntry.GetText();
                // Entries that are not TextRun3, are not valid names, or contain a comma are
                // skipped. For example, the entries A and B,C add only A.
                if (StringHelper.IsValid(sName) && sName.IndexOf(',') < 0)
                {
                    sCss.AddAlias(sEntry.GetText());
                }
            }
        }
    }
}
