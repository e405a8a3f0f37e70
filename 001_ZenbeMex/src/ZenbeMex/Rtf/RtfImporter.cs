/*
 * Turns style sheet rules, and the elements being imported, into paragraph and character styles of
 * the document. ImportStyles makes two passes over the context's rules. The first pass gathers
 * default paragraph and font formatting from type-selector rules into three fields. The second
 * pass creates or updates heading and named styles from each rule's expanded declarations. Styles
 * are fetched or created through the two GetStyle overloads; a style created there gets fixed
 * built-in values and then the gathered defaults, so those defaults only reach styles created
 * after the first pass. ImportStyle is the per-element entry point, and two lowercase-name maps
 * bind each class to the same document style on every call.
 */
using Aspose;
using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Rtf;
using System;
using System.IO;

namespace ZenbeMex.Rtf
{
    /// <summary>
    /// Maps style sheet rules and elements onto paragraph and character styles of the document.
    /// </summary>
    internal sealed class RtfImporter : RtfImporterBase
    {
        /// <summary>
        /// Filled by the first pass of ImportStyles. ApplyDefaultFormatting applies them to each
        /// non-heading style when it is created.
        /// </summary>
        private readonly ParagraphAttrs m_paragraphDefaults = new ParagraphAttrs();
        private readonly RunAttrs m_paragraphFontDefaults = new RunAttrs();
        private readonly RunAttrs m_characterFontDefaults = new RunAttrs();
        /// <summary>
        /// Map a lowercased source style name to the name of the document style it was bound to,
        /// which may carry a numeric suffix. There is one map per style type, so a paragraph style
        /// and a character style can share a source name.
        /// </summary>
        private readonly StringToStringMap m_dicParagraphStyleNameToStyleId = new StringToStringMap();
        private readonly StringToStringMap m_dicCharacterStyleNameToStyleId = new StringToStringMap();

        //---------------------------------BASIC OPERATIONS---------------------------------

        /// <summary>
        /// Constructor
        /// </summary>
        internal RtfImporter(Document doc, KeyboardState kbState, KeyboardStateProvider kbStateProvider, Log log)
            : base(doc, kbState, kbStateProvider, log) { }

        //---------------------------------RtfImporterBase OVERRIDES---------------------------------

        internal override Style ImportStyle(StyleType type)
        {
            // Only paragraph and character styles are produced; any other type gets null.
            switch (type)
            {
                case StyleType.Paragraph:
                    return GetParagraphStyle();
                case StyleType.Character:
                    return GetCharacterStyle();
                default:
                    return null;
            }
        }

        internal override void ImportStyles()
        {
            // Collect the default paragraph and character formatting.
            foreach (StyleRule rule in m_context.GetStyleRules())
            {
                // First pass: only plain type selectors count here. The paragraph element adds
                // both paragraph and font defaults, the second element name adds character font
                // defaults, and all other selectors are skipped.
                foreach (Selector selector in rule.GetSelectors())
                {
                    TypeSelector typeSelector = selector as TypeSelector;
                    if (typeSelector == null)
                    {
                        continue;
                    }

                    if (typeSelector.GetElementName() == StringTable.Get(-745837290))
                    {
                        m_paragraphFormatConverter.Apply(new ParagraphFormat(m_paragraphDefaults, m_doc.Styles), rule.GetDeclarations());
                    }

                    string elementName = typeSelector.GetElementName();
                    RunAttrs fontAttrs;
                    StyleType styleType;
                    if (elementName == StringTable.Get(-745837290))
                    {
                        fontAttrs = m_paragraphFontDefaults;
                        styleType = StyleType.Paragraph;
                    }
                    else if (elementName == StringTable.Get(-745914563))
                    {
                        fontAttrs = m_characterFontDefaults;
                        styleType = StyleType.Character;
                    }
                    else
                    {
                        continue;
                    }

                    m_fontConverter.Apply(new Font(fontAttrs, m_doc), styleType, rule.GetDeclarations());
                }
            }

            // Create styles from the rules.
            DeclarationExpander expander = new DeclarationExpander(true);
            foreach (StyleRule rule in m_context.GetStyleRules())
            {
                // Second pass: declarations are expanded once per rule and shared by all of that
                // rule's selectors.
                RtfFormattingCollection properties = expander.Expand(rule.GetDeclarations());
                foreach (Selector selector in rule.GetSelectors())
                {
                    TypeSelector typeSelector = selector as TypeSelector;
                    if (typeSelector != null)
                    {
                        // Type selectors only map onto heading styles here. Other element names
                        // produce nothing in this pass.
                        StyleIdentifier styleIdentifier = GetBuiltInStyleIdentifier(typeSelector.GetElementName());
                        if (styleIdentifier != StyleIdentifier.Nil)
                        {
                            this.GetStyle(styleIdentifier, properties);
                        }
                    }
                    else
                    {
                        ClassSelector classSelector = selector as ClassSelector;
                        // A bare class selector becomes a paragraph style only when three
                        // conditions hold: the rule has declarations, it holds neither of the two
                        // checked properties, and the class is not the excluded name (compared
                        // case-insensitively). A class selector that fails any of these falls
                        // through to the compound-selector check.
                        if (classSelector != null
                            && properties.GetCount() > 0
                            && !properties.ContainsAny(StringTable.Get(-746481659), StringTable.Get(-746481166))
                            && !string.Equals(classSelector.GetClassName(), StringTable.Get(-746481615), StringComparison.OrdinalIgnoreCase))
                        {
                            GetStyle(classSelector.GetClassName(), StyleType.Paragraph, properties);
                        }
                        else
                        {
                            CompoundSelector compoundSelector = selector as CompoundSelector;
                            if (compoundSelector != null)
                            {
                                // For an element-plus-class selector, the element decides the
                                // type: the character element gives a character style and any
                                // other element a paragraph style. If either part is not of the
                                // expected selector type, the selector is ignored.
                                TypeSelector elementSelector = compoundSelector.GetFirst() as TypeSelector;
                                ClassSelector classPart = compoundSelector.GetSecond() as ClassSelector;
                                if (elementSelector != null && classPart != null)
                                {
                                    StyleType type = elementSelector.GetElementName() == StringTable.Get(-745914563)
                                        ? StyleType.Character
                                        : StyleType.Paragraph;
                                    GetStyle(classPart.GetClassName(), type, properties);
                                }
                            }
                        }
                    }
                }
            }
        }

        internal override Style FallbackStyle
        {
            get { return null; }
        }

        //---------------------------------PROTECTED METHODS---------------------------------

        /// <summary>
        /// Gets the built-in style, creating it when missing, and applies the properties to it.
        /// </summary>
        protected Style GetStyle(StyleIdentifier styleId, RtfFormattingCollection props)
        {
            // The style is looked up without creating it first, so initialization runs only for a
            // newly created style. An existing style keeps its formatting and only receives the
            // properties.
            Style dstStyle = m_doc.Styles.GetByStyleIdentifier(styleId, false);
            if (dstStyle == null)
            {
                dstStyle = m_doc.Styles.GetByStyleIdentifier(styleId, true);
                InitializeBuiltInStyle(dstStyle);
            }

            // This runs on every call. With empty properties it changes nothing and the style is
            // just returned.
            this.ApplyStyleProperties(dstStyle, props);
            return dstStyle;
        }

        /// <summary>Maps a named style to a document style.</summary>
        protected Style GetStyle(string styleName, StyleType type, RtfFormattingCollection props)
        {
            Style dstStyle;
            // A paragraph style with this special name, compared case-insensitively, maps onto
            // Normal instead of a user style.
            if (type == StyleType.Paragraph && string.Equals(styleName, StringTable.Get(-746482149), StringComparison.OrdinalIgnoreCase))
            {
                dstStyle = this.GetStyle(StyleIdentifier.Normal, props);
                // Removed after the properties were applied, so a value for key 400 that came from
                // those properties does not stay on Normal.
                dstStyle.GetRunAttrs().Remove(400);
                // When properties are present, each spacing group falls back to 100 with auto on
                // if two things hold: the rule did not give the matching property, and the style
                // does not already hold that key. Existing values are kept. With no properties
                // nothing is added.
                if (props.GetCount() > 0)
                {
                    ParagraphAttrs pf = dstStyle.GetParagraphAttrs();
                    if (props[StringTable.Get(-746427869)] == null)
                    {
                        if (!pf.Contains(1200))
                        {
                            pf.SetSpaceBefore(100);
                        }
                        if (!pf.Contains(1210))
                        {
                            pf.SetSpaceBeforeAuto(true);
                        }
                    }
                    if (props[StringTable.Get(-746427896)] == null)
                    {
                        if (!pf.Contains(1220))
                        {
                            pf.SetSpaceAfter(100);
                        }
                        if (!pf.Contains(1230))
                        {
                            pf.SetSpaceAfterAuto(true);
                        }
                    }
                }
            }
            else
            {
                StringToStringMap dic;
                switch (type)
                {
                    case StyleType.Paragraph:
                        dic = m_dicParagraphStyleNameToStyleId;
                        break;
                    case StyleType.Character:
                        dic = m_dicCharacterStyleNameToStyleId;
                        break;
                    default:
                        return null;
                }

                // Lowercased so that map lookups ignore case. The document style name is also
                // built from the lowercased form.
                styleName = styleName.ToLowerInvariant();

                // Try find the style mapping in the dictionary
                string styleId = dic[styleName];
                long i;
                if (styleId == null)
                {
                    // Try find the same style name
                    styleId = styleName;
                    Style style = m_doc.Styles.GetByStyleName(styleId, false);

                    // If not a match on the type then append "1", "2", "3", etc
                    // to the name until we find a free name or a match.
                    for (i = 1; style != null && style.Type != type; i++)
                    {
                        // For example, if a paragraph style is wanted for "note" but "note" is a
                        // character style, the loop tries "note1", then "note2", and so on.
                        styleId = styleName + i.ToString();
                        style = m_doc.Styles.GetByStyleName(styleId, false);
                    }
                }

                // Reached both for a mapped name and for a newly chosen one. An existing style of
                // the right type is reused, but only newly created styles are recorded in the map.
                // A reused style is therefore found again by the name search on later calls.
                dstStyle = m_doc.Styles.GetByStyleName(styleId, false);
                if (dstStyle == null)
                {
                    // Create a new user style
                    int styleIndex = m_doc.Styles.GetNextIndex();
                    dstStyle = Style.Create(type, styleIndex, StyleIdentifier.User, styleId);
                    // A character style is based on the default paragraph font.
                    dstStyle.SetBaseStyleIndex(type == StyleType.Character ? 10 : 0);

                    m_doc.Styles.AddStyle(dstStyle);
                    InitializeBuiltInStyle(dstStyle);
                    // Map the two styles
                    dic.Add(styleName, styleId);
                }

                // Properties are applied after the built-in and gathered defaults, so rule
                // declarations override them key by key.
                ApplyStyleProperties(dstStyle, props);
            }

            return dstStyle;
        }

        /// <summary>
        /// Initializes a newly created style with its default formatting.
        /// </summary>
        protected void InitializeBuiltInStyle(Style style)
        {
            // NormalWeb only gets visibility flags and a priority here. Its formatting is then set
            // like any other style's.
            if (style.StyleIdentifier == StyleIdentifier.NormalWeb)
            {
                style.SemiHidden = true;
                style.UnhideWhenUsed = true;
                style.Priority = 99;
            }

            // The order matters: fixed built-in values go first, then the defaults gathered by
            // ImportStyles. Where both set the same key, the gathered default wins.
            InitializeStyleAttributes(style);
            ApplyDefaultFormatting(style);
        }

        //---------------------------------PRIVATE METHODS---------------------------------

        /// <summary>
        /// Builds paragraph style from the current element.
        /// </summary>
        private Style GetParagraphStyle()
        {
            ElementInfo element = m_context.GetCurrentElement();

            // Catch built-in styles here
            StyleIdentifier styleIdentifier = GetBuiltInStyleIdentifier(element.GetName());
            // Heading element names map straight to heading styles, with no properties applied.
            if (styleIdentifier != StyleIdentifier.Nil)
            {
                return GetStyle(styleIdentifier, RtfFormattingCollection.Empty);
            }

            // Only an explicit paragraph element in normal-web mode uses its class, and only the
            // first class name is looked at. Without a class the paragraph goes to NormalWeb.
            // Everything else, including implicit paragraphs, gets Normal.
            if (element.GetName() == StringTable.Get(-745837290) && !element.IsImplicit() && m_context.IsNormalWebMode())
            {
                string[] classNames = element.GetClassNames();
                if (classNames.Length != 0)
                {
                    string className = classNames[0];
                    if (string.Equals(className, StringTable.Get(-746482149), StringComparison.OrdinalIgnoreCase))
                    {
                        return GetStyle(StyleIdentifier.Normal, RtfFormattingCollection.Empty);
                    }
                    return GetStyle(className, StyleType.Paragraph, RtfFormattingCollection.Empty);
                }
                return GetStyle(StyleIdentifier.NormalWeb, RtfFormattingCollection.Empty);
            }

            return GetStyle(StyleIdentifier.Normal, RtfFormattingCollection.Empty);
        }

        /// <summary>
        /// Builds run style from the current element.
        /// </summary>
        private Style GetCharacterStyle()
        {
            // Known character element names map to built-in character styles before any class is
            // considered.
            StyleIdentifier styleIdentifier = GetCharacterStyleIdentifier(m_context.GetCurrentElement().GetName());
            if (styleIdentifier != StyleIdentifier.Nil)
            {
                return this.GetStyle(styleIdentifier, RtfFormattingCollection.Empty);
            }

            if (m_context.GetCurrentElement().GetName() == StringTable.Get(-745914563))
            {
                string[] classNames = m_context.GetCurrentElement().GetClassNames();
                if (classNames.Length != 0)
                {
                    string className = classNames[0];
                    // The class style is found through the lowercased name. The rules below are
                    // matched with a case-sensitive comparison against the class exactly as
                    // written.
                    Style style = this.GetStyle(className, StyleType.Character, RtfFormattingCollection.Empty);
                    if (style == null)
                        return null;

                    // On each call, the declarations of every rule with a matching class selector
                    // are applied in rule order, so a later rule overrides an earlier one for the
                    // same key.
                    foreach (StyleRule rule in m_context.GetStyleRules())
                    {
                        foreach (Selector selector in rule.GetSelectors())
                        {
                            ClassSelector classSelector = selector as ClassSelector;
                            if (classSelector != null && classSelector.GetClassName() == classNames[0])
                                this.ApplyStyleProperties(style, rule.GetDeclarations());
                        }
                    }
                    return style;
                }
            }

            // In all other cases the element keeps the character style already in effect, or gets
            // DefaultParagraphFont when there is none.
            Style currentStyle = this.GetCurrentCharacterStyle();
            if (currentStyle == null)
            {
                return this.GetStyle(StyleIdentifier.DefaultParagraphFont, RtfFormattingCollection.Empty);
            }
            return currentStyle;
        }

        private static StyleIdentifier GetBuiltInStyleIdentifier(string name)
        {
            if (name == StringTable.Get(-746487632))
                return StyleIdentifier.Heading1;
            if (name == StringTable.Get(-746487623))
                return StyleIdentifier.Heading2;
            if (name == StringTable.Get(-746487646))
                return StyleIdentifier.Heading3;
            if (name == StringTable.Get(-746487637))
                return StyleIdentifier.Heading4;
            if (name == StringTable.Get(-746487652))
                return StyleIdentifier.Heading5;
            if (name == StringTable.Get(-746487675))
                return StyleIdentifier.Heading6;
            return StyleIdentifier.Nil;
        }

        private static StyleIdentifier GetCharacterStyleIdentifier(string name)
        {
            if (name == StringTable.Get(-745837186))
                return StyleIdentifier.Hyperlink;
            if (name == StringTable.Get(-746397682))
                return StyleIdentifier.Emphasis;
            if (name == StringTable.Get(-746426000))
                return StyleIdentifier.Strong;
            return StyleIdentifier.Nil;
        }

        /// <summary>
        /// Paragraph style will be initialized with its built-in default values.
        /// </summary>
        private static void InitializeStyleAttributes(Style style)
        {
            // Character styles get no built-in values here. Their formatting comes from
            // ApplyDefaultFormatting and the rule properties.
            if (style.Type != StyleType.Paragraph)
                return;

            ParagraphAttrs attrs = new ParagraphAttrs();
            attrs.SetAlignment(ParagraphAlignment.Left);
            attrs.SetSpaceBefore(100);
            attrs.SetSpaceBeforeAuto(true);
            attrs.SetSpaceAfter(100);
            attrs.SetSpaceAfterAuto(true);
            attrs.SetLineSpacing(240);
            attrs.SetLineSpacingRule(LineSpacingRule.Multiple);
            attrs.SetAdjustRightIndent(false);
            attrs.SetSnapToGrid(false);

            // Sizes are stored as twice the value written. The casts give 27 for 13.5 and 15 for
            // 7.5. Heading4 and every non-heading style fall to the default of 24.
            int baseFontSize;
            switch (style.StyleIdentifier)
            {
                case StyleIdentifier.Heading1:
                    baseFontSize = 24 * 2;
                    break;
                case StyleIdentifier.Heading2:
                    baseFontSize = 18 * 2;
                    break;
                case StyleIdentifier.Heading3:
                    baseFontSize = (int)(13.5 * 2);
                    break;
                case StyleIdentifier.Heading5:
                    baseFontSize = 10 * 2;
                    break;
                case StyleIdentifier.Heading6:
                    baseFontSize = (int)(7.5 * 2);
                    break;
                default:
                    baseFontSize = 12 * 2;
                    break;
            }

            RunAttrs fontAttrs = new RunAttrs();
            fontAttrs.SetNameAscii(StringTable.Get(-745837601));
            fontAttrs.SetNameFarEast(StringTable.Get(-745837601));
            fontAttrs.SetNameOther(StringTable.Get(-745837601));
            fontAttrs.SetColor(ColorConverter.FromColorId(SystemColorId.WindowText));
            fontAttrs.SetSize(baseFontSize);
            fontAttrs.SetSizeBi(baseFontSize);
            fontAttrs.SetLocaleId(LocaleIds.Undefined);
            if (style.StyleIdentifier == StyleIdentifier.Heading1)
            {
                fontAttrs.SetKerning(36);
            }

            // Every heading is made bold and not italic. ApplyDefaultFormatting skips headings, so
            // the gathered defaults never replace these values.
            if (style.IsHeading)
            {
                fontAttrs.SetBold(TriState.True);
                fontAttrs.SetBoldBi(TriState.True);
                fontAttrs.SetItalic(TriState.False);
                fontAttrs.SetItalicBi(TriState.False);
            }

            // These go through ApplyAttributes, so any value the style already inherits is removed
            // rather than stored.
            ApplyAttributes(style, attrs, fontAttrs);
        }

        /// <summary>
        /// Applies the default paragraph or character formatting collected from the style rules.
        /// </summary>
        private void ApplyDefaultFormatting(Style style)
        {
            // Headings keep only the built-in values from InitializeStyleAttributes plus any rule
            // properties applied later.
            if (style.IsHeading)
                return;

            switch (style.Type)
            {
                case StyleType.Paragraph:
                    ApplyAttributes(style, m_paragraphDefaults, m_paragraphFontDefaults);
                    break;
                case StyleType.Character:
                    // Character styles take only font defaults; no paragraph attributes are
                    // passed.
                    ApplyAttributes(style, null, m_characterFontDefaults);
                    break;
            }
        }

        /// <summary>
        /// Converts the properties into paragraph and font attributes of the style.
        /// </summary>
        private void ApplyStyleProperties(Style style, RtfFormattingCollection props)
        {
            // Nothing is done for other style types or for an empty collection.
            if (style.Type != StyleType.Paragraph && style.Type != StyleType.Character || props.GetCount() == 0)
                return;

            if (style.Type == StyleType.Paragraph)
            {
                // A fresh attribute set receives the converted values, so only the keys the
                // properties produce are merged into the style.
                ParagraphAttrs paragraphAttrs = new ParagraphAttrs();
                m_paragraphFormatConverter.Apply(new ParagraphFormat(paragraphAttrs, m_doc.Styles), props);
                ApplyAttributes(style, paragraphAttrs, null);
            }

            RunAttrs fontAttrs = new RunAttrs();
            m_fontConverter.Apply(Font.Create(fontAttrs, m_doc), style.Type, props);
            // Character style fonts are copied as they are, without comparing to inherited values.
            // Paragraph style fonts go through ApplyAttributes and drop values equal to what the
            // style inherits.
            if (style.Type == StyleType.Character)
            {
                fontAttrs.CopyTo(style.GetRunAttrs());
                return;
            }

            ApplyAttributes(style, null, fontAttrs);
        }

        /// <summary>
        /// Sets the attributes on the style, removing those equal to the inherited values.
        /// </summary>
        private static void ApplyAttributes(Style style, ParagraphAttrs paragraphAttrs, RunAttrs fontAttrs)
        {
            // Each key is compared with the value the style would inherit without it. For example,
            // if the base chain yields 240 and the new value is 240, the key is removed so the
            // style keeps inheriting; a value of 360 is stored instead.
            if (paragraphAttrs != null)
            {
                for (int i = 0; i < paragraphAttrs.GetCount(); i++)
                {
                    int attrId = paragraphAttrs.GetKey(i);
                    object attrValue = paragraphAttrs.GetValue(i);
                    object inheritedValue = ((IParagraphAttrSource)style).FetchInheritedParagraphAttr(attrId);
                    if (attrValue.Equals(inheritedValue))
                    {
                        style.GetParagraphAttrs().Remove(attrId);
                    }
                    else
                    {
                        style.GetParagraphAttrs().Set(attrId, attrValue);
                    }
                }
            }

            if (fontAttrs != null)
            {
                for (int i = 0; i < fontAttrs.GetCount(); i++)
                {
                    int attrId = fontAttrs.GetKey(i);
                    object attrValue = fontAttrs.GetValue(i);
                    // The same pruning for run attributes, compared against the style's inherited
                    // run value.
                    object inheritedValue = style.FetchInheritedRunAttr(attrId, true);
                    if (attrValue.Equals(inheritedValue))
                    {
                        style.GetRunAttrs().Remove(attrId);
                    }
                    else
                    {
                        style.GetRunAttrs().Set(attrId, attrValue);
                    }
                }
            }
        }
    }
}
