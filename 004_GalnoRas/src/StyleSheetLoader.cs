/*
 * Turns CSS into stylesheet objects and rewrites their font-face rules. Text passes through
 * TextNormalizer, SelectorTokenizer and CssTreeBuilder before CssRuleParser builds a CssStyleSheet
 * or a DeclarationBlock, with ItemCollection3.bbmo used when no context is given. The two font
 * methods replace each FontFaceRule in place with a FontFaceRule2 and return how many rules they
 * replaced.
 */
using System.Collections.Generic;

internal static class StyleSheetLoader
{
    /// <summary>
    /// Returns null when the file does not exist or when its extension, without the leading dot,
    /// differs from the CSS file type's extension ignoring case. Otherwise the whole file is built
    /// under the file's name.
    /// </summary>
    internal static CssStyleSheet LoadStylesheetFile(string path, MergeOptions3 mergeOptions, ItemCollection3 context)
    {
        System.IO.FileInfo file = new System.IO.FileInfo(path);
        if (file.Exists)
        {
            string extension = file.Extension.TrimStart(new char[] { '.' });
            SourceFileType cssType = SourceFileType.GetCss();
            if (extension.Equals(cssType.FileExtension, System.StringComparison.OrdinalIgnoreCase))
            {
                return BuildStylesheet(System.IO.File.ReadAllText(file.FullName), file.Name, mergeOptions, context);
            }
        }

        return null;
    }

    internal static CssStyleSheet LoadStylesheetText(string cssText, string name, ItemCollection3 context)
    {
        return BuildStylesheet(cssText, name, new MergeOptions3(MergeOptions3.MergeMode.Prohibit), context);
    }

    internal static CssStyleSheet BuildStylesheet(string cssText, string name, MergeOptions3 mergeOptions, ItemCollection3 context)
    {
        // A blank name is replaced by a generated style_<guid>.css name, so every stylesheet
        // carries a unique name.
        if (TextDirectionHelper.IsWhiteSpaceOnly(name))
        {
            string prefix = "style_";
            System.Guid id = System.Guid.NewGuid();
            string generatedName = prefix + id.ToString() + ".css";
            name = generatedName;
        }

        List<ISectionsHolder> rules = CssTreeBuilder.ParseStylesheet(SelectorTokenizer.Tokenize(TextNormalizer.NormalizeText(cssText)));
        if (context == null)
        {
            context = ItemCollection3.bbmo;
        }

        return CssRuleParser.ParseStyleSheet(rules, name, mergeOptions, context);
    }

    /// <summary>
    /// Parses the text as a declaration list rather than a full stylesheet; blank text gives an
    /// empty DeclarationBlock without parsing.
    /// </summary>
    internal static DeclarationBlock ParseStylesheetPath(string cssText, ItemCollection3 context)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(cssText))
        {
            return new DeclarationBlock();
        }

        CssTokenReader reader = new CssTokenReader(CssTreeBuilder.ParseComponentValueList(SelectorTokenizer.Tokenize(TextNormalizer.NormalizeText(cssText))));
        if (context == null)
        {
            context = ItemCollection3.bbmo;
        }

        return CssRuleParser.ParseDeclarations(reader, false, context);
    }

    internal static int ReplaceStylesheetRules(CssStyleSheet inputStylesheet, IEnumerable<FontResourceBase2> fontResources)
    {
        if (inputStylesheet == null)
        {
            throw new System.ArgumentNullException("inputStylesheet");
        }

        int replaced = 0;
        // Null or empty font resources leave the stylesheet unchanged and return 0.
        if (CollectionExtensions.IsNullOrEmpty(fontResources))
        {
            return replaced;
        }

        for (int index = 0; index < inputStylesheet.GetAtRules().Count; index++)
        {
            FontFaceRule fontFace = inputStylesheet.GetAtRules()[index] as FontFaceRule;
            if (fontFace != null)
            {
                FontFaceRule2 resolved = FontFaceRule2.GetFontResources(fontFace, fontResources, null);
                // Removing and inserting at the same index keeps the rule count and order, so the
                // loop visits each rule once.
                inputStylesheet.GetAtRules().RemoveAt(index);
                inputStylesheet.GetAtRules().Insert(index, resolved);
                replaced += 1;
            }
        }

        return replaced;
    }

    internal static int InlineLinkedStylesheets(CssStyleSheet inputStylesheet, string stylesheetPath)
    {
        if (inputStylesheet == null)
        {
            throw new System.ArgumentNullException("inputStylesheet");
        }

        string baseDirectory = System.IO.Path.GetDirectoryName(stylesheetPath);
        int replaced = 0;
        for (int index = 0; index < inputStylesheet.GetAtRules().Count; index++)
        {
            if (inputStylesheet.GetAtRules()[index] is FontFaceRule fontFace)
            {
                List<FontResourceBase2> fonts = new List<FontResourceBase2>();
                foreach (FontFaceRule.FontSourceList sourceList in fontFace.FontSources())
                {
                    foreach (FontFaceRule.FontSourceList.FontSourceBase2 source in sourceList.wsp())
                    {
                        if (source is FontFaceRule.FontSourceList.UrlFontSource urlSource && urlSource.wst())
                        {
                            string location = urlSource.wsv();
                            // Only url sources whose wst() is true are read. Locations starting
                            // with http in any case, which includes https, are skipped.
                            if (!location.StartsWith("http", System.StringComparison.OrdinalIgnoreCase))
                            {
                                // Relative locations resolve against the stylesheet's directory,
                                // and a file is loaded only if it exists inside that directory.
                                // For /site/css/main.css, ../fonts/a.woff resolves to
                                // /site/fonts/a.woff and is skipped.
                                System.IO.FileInfo fontFile = new System.IO.FileInfo(System.IO.Path.IsPathRooted(location) ? location : System.IO.Path.Combine(baseDirectory, location));
                                if (fontFile.Exists && IsInsideDirectory(fontFile.FullName, baseDirectory))
                                {
                                    System.IO.FileStream fontStream = fontFile.OpenRead();
                                    string fontName = System.IO.Path.GetFileNameWithoutExtension(location);
                                    FontResourceBase2 font = DocumentLoader3.aiec(fontStream, fontName, FontFormat.GetUndefined());
                                    fonts.Add(font);
                                }
                            }
                        }
                    }
                }

                // The rule is replaced even when no local font was found, with an empty list.
                FontFaceRule2 resolved = FontFaceRule2.GetFontResources(fontFace, fonts, null);
                inputStylesheet.GetAtRules().RemoveAt(index);
                inputStylesheet.GetAtRules().Insert(index, resolved);
                replaced += 1;
            }
        }

        return replaced;
    }

    private static bool IsInsideDirectory(string fullPath, string baseDirectory)
    {
        string basePath = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory);
        // The trailing separator makes the test match whole directories: /site/css becomes
        // /site/css/, so /site/css2/a.woff fails. An empty base means the current directory, and
        // case is ignored.
        if (!basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), System.StringComparison.Ordinal))
        {
            basePath += System.IO.Path.DirectorySeparatorChar;
        }

        return fullPath.StartsWith(basePath, System.StringComparison.OrdinalIgnoreCase);
    }
}
