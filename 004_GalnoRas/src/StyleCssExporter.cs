using System;
using ZenbeMex;

/// <summary>
/// Provides methods for converting DOCX (MS Word) elements to CSS properties.
/// The current implementation uses ZenbeMex to access DOCX elements.
/// </summary>
internal static class StyleCssExporter
{
    /// <summary>
    /// Converts an ZenbeMex Style to an HTML style element.
    /// </summary>
    /// <param name="inputStyle">The ZenbeMex Style to convert.
    /// Especially to be e.g. results of processing of: ZenbeMex.Document.Styles members.
    /// </param>
    /// <param name="isAddClosingBrace">true to add closing brace "}" at end of declaration.</param>
    internal static StyleEntry ToCssRule(Style inputStyle, bool isAddClosingBrace)
    {
        if (inputStyle == null)
        {
            throw new ArgumentNullException("inputStyle", "Internal error - Input element cannot be NULL");
        }

        StyleIdentifier id = inputStyle.StyleIdentifier;
        string styleID = id.ToString();

        // process as group of Font and Block
        CssDeclarationBlock declBlock = new CssDeclarationBlock();
        StyleCssExporter.FillDeclarations(inputStyle, declBlock, isAddClosingBrace);

        // Every user-defined style has the identifier User, so all of them share the one class
        // name "User" here.
        return new StyleEntry(SelectorList2.FromSimpleSelector(new ClassName(styleID)), declBlock);
    }

    /// <summary> Converts an ZenbeMex Style attributes/properties to strongly typed
    /// Css counterparts such as Block and/or Font properties/attributes.
    /// </summary>
    /// <param name="inputStyle">Input ZenbeMex.Style to process.</param>
    /// <param name="outputDeclBlock">Output declaration block with defined Css strongity typed properties.</param>
    /// <param name="isAddClosingBrace">true to add closing brace "}" at end of declaration.</param>
    internal static void FillDeclarations(
        Style inputStyle,
        CssDeclarationBlock outputDeclBlock,
        bool isAddClosingBrace)
    {
        if (inputStyle == null)
        {
            throw new ArgumentNullException("inputStyle", "Internal error - Input element cannot be NULL");
        }

        if (outputDeclBlock == null)
        {
            throw new ArgumentNullException("outputDeclBlock", "Internal error - Output element cannot be NULL");
        }

        // emphasis style is rendered as italic only
        if (inputStyle.StyleIdentifier == StyleIdentifier.Emphasis)
        {
            // Emphasis gets only italic; returning here skips its paragraph and font properties
            // entirely.
            outputDeclBlock.Add(FontStyleValue.FromFontStyle(GalnoRas.Editor.HtmlCss.Css.Properties.FontStyle.Italic));
            return;
        }

        // get inline Block/Paragraph formatting properties
        if (inputStyle.ParagraphFormat != null)
        {
            ParagraphStyleConverter.AppendParagraphStyles(inputStyle.ParagraphFormat, outputDeclBlock, true, isAddClosingBrace);
        }

        // get inline Font formatting properties
        if (inputStyle.Font != null)
        {
            WordCssConverter.ConvertFontInto(inputStyle.Font, outputDeclBlock);
        }
    }

    /// <summary>
    /// Writes all styles of an ZenbeMex document into a style sheet.
    /// </summary>
    /// <param name="doc">The document to be processed.</param>
    /// <param name="styleDict">The style sheet that receives the converted styles.</param>
    internal static void WriteAllStyles(Document doc, StyleSheet styleDict)
    {
        // Iterate over all styles in the document
        foreach (Style astyle in doc.Styles)
        {
            // stylename for current style
            Style curStyle = astyle;
            SelectorList2 styFlags = StyleCssExporter.BuildStyleDescriptor(curStyle);
            CssDeclarationBlock styProperties = new CssDeclarationBlock();

            // handling direct style identifier
            if (curStyle.StyleIdentifier != StyleIdentifier.Normal)
            {
                // any except Normal, User and Nil
                if (curStyle.StyleIdentifier != StyleIdentifier.User && curStyle.StyleIdentifier != StyleIdentifier.Nil)
                {
                    // Normal, User and Nil get no identifier declaration; only other built-in
                    // identifiers are written.
                    styProperties.Add(new StyleIdDeclaration(curStyle.StyleIdentifier));
                }
            }

            // The style name is kept verbatim in single quotes, whereas the class selector may use
            // a sanitized form of it.
            styProperties.Add(new CssDeclaration2("-gd-style-name", string.Format("'{0}'", curStyle.Name)));

            if (curStyle.Font != null)
            {
                // Font declarations go in first; paragraph declarations are built in a separate
                // block and merged in afterwards.
                WordCssConverter.ConvertFontInto(curStyle.Font, styProperties);
            }

            // handling inline-block properties - Paragraph format
            if (curStyle.ParagraphFormat != null)
            {
                CssDeclarationBlock style3 = new CssDeclarationBlock();
                ParagraphStyleConverter.AppendParagraphStyles(curStyle.ParagraphFormat, style3, true, true);
                styProperties.MergeFrom(style3, true);
            }

            StyleEntry style1 = new StyleEntry(styFlags, styProperties);
            styleDict.GetRuleSets().Add(style1);
        }
    }

    internal static string GetStyleName(Style inputStyle)
    {
        string nm = inputStyle.Name;
        string h = nm;
        // A non-null validation result means the name is not a valid class name; only then is it
        // sanitized, so valid names pass through unchanged.
        if (CssIdentifiers2.ValidateClassName(nm, false) != null)
        {
            h = CssIdentifiers2.SanitizeClassName(nm);
        }
        return h;
    }

    /// <summary>
    /// Generates CSS Style flags by instance of an ZenbeMex.Style.
    /// </summary>
    /// <param name="curStyle">Current ZenbeMex.Style.</param>
    internal static SelectorList2 BuildStyleDescriptor(Style curStyle)
    {
        // The first class is the style name, followed by flag classes in a fixed order. For
        // example, a built-in quick heading paragraph style gets its name, then Quick-style,
        // BuiltIn-style, Heading-style and Paragraph-style.
        SelectorList2 cssCombineSelector1 = new SelectorList2(new ClassName(GetStyleName(curStyle)));
        if (curStyle.IsQuickStyle)
        {
            cssCombineSelector1.AppendSelector(new ClassName("Quick-style"));
        }

        if (curStyle.BuiltIn)
        {
            cssCombineSelector1.AppendSelector(new ClassName("BuiltIn-style"));
        }

        if (curStyle.IsHeading)
        {
            cssCombineSelector1.AppendSelector(new ClassName("Heading-style"));
        }

        if (curStyle.StyleIdentifier == StyleIdentifier.User)
        {
            cssCombineSelector1.AppendSelector(new ClassName("User-style"));
        }

        // add identifier by type
        cssCombineSelector1.AppendSelector(new ClassName(curStyle.Type.ToString() + "-style"));
        return cssCombineSelector1;
    }

    internal static CssDeclarationBlock GetDeclarations(StyleSheet clcdBook, Style curStyle)
    {
        // This rebuilds the selector that WriteAllStyles stored, so the lookup only matches when
        // the style's name and flags are the same as when it was written.
        SelectorList2 mclip = BuildStyleDescriptor(curStyle);
        StyleEntry d = clcdBook.GetRuleSets().Find(mclip, false);
        if (d == null)
        {
            // Null means the style sheet holds no rule for this style.
            return null;
        }

        return d.GetDeclarationBlock();
    }
}
