/*
 * Loads CSS from a file or a string into a StyleSheet by running the text through a tokenizer, a
 * component parser and a stylesheet parser. Parse errors go to the logger as warnings and do not
 * stop the load. A second path parses bare declaration text into a declaration block. After
 * loading, the embed methods walk the stylesheet's at-rules and replace each font-face rule in
 * place with a CssFontFace. The fonts come either from the caller or from local font files that
 * must resolve inside the stylesheet's own directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Editor.HtmlCss.Resources.Fonts;
using GalnoRas.Editor.HtmlCss.Resources.Textual;

internal static class CssStylesheetLoader
{
    /// <summary>
    /// Returns null when the file does not exist or its extension is not the CSS one; "Site.CSS"
    /// still loads because the comparison ignores case.
    /// </summary>
    internal static StyleSheet LoadStylesheetFile(string path, MergeOptions2 options, ILogger2 logger)
    {
        FileInfo file = new FileInfo(path);
        if (file.Exists)
        {
            // FileInfo.Extension includes the leading dot (".css"), so the dot is trimmed before
            // the comparison.
            string extension = file.Extension.TrimStart('.');
            TextType cssType = TextType.Css;
            if (extension.Equals(cssType.FileExtension, StringComparison.OrdinalIgnoreCase))
            {
                // The file's name, extension included, becomes the stylesheet name.
                return ParseStylesheetContent(File.ReadAllText(file.FullName), file.Name, options, logger);
            }
        }

        return null;
    }

    /// <summary>
    /// Content loaded from a string always uses the Prohibit merge behavior; callers cannot choose
    /// another.
    /// </summary>
    internal static StyleSheet LoadStylesheetContent(string content, string name, ILogger2 logger)
    {
        return ParseStylesheetContent(content, name, new MergeOptions2(MergeOptions2.MergeBehavior.Prohibit), logger);
    }

    internal static StyleSheet ParseStylesheetContent(string content, string name, MergeOptions2 options, ILogger2 logger)
    {
        // A blank name is replaced with a name built from a new GUID, so every unnamed stylesheet
        // gets a distinct name.
        if (TextDirectionAlt.IsNullOrWhiteSpace(name))
        {
            name = "style_" + Guid.NewGuid().ToString() + ".css";
        }

        // Characters become tokens, and tokens become rule-level components, before the stylesheet
        // parser sees them.
        List<IItemProvider> components = CssComponentParser.ParseRules(CssTokenizer.Tokenize(CharStream.FromString(content)));
        ErrorReporter3 errors = new ErrorReporter3();
        StyleSheet stylesheet = CssStylesheetParser.ParseStylesheet(components, name, options, errors);
        // Errors are only reported, never thrown: the stylesheet is returned even when errors
        // occurred, and with a null logger they are dropped.
        if (logger != null && errors.ErrorCount() > 0)
        {
            foreach (ErrorDetails error in errors)
            {
                logger.LogWarning(error.Message());
            }
        }

        return stylesheet;
    }

    /// <summary>
    /// Parses a declaration list with no selectors or rules around it; blank input gives an empty
    /// block rather than null.
    /// </summary>
    internal static CssDeclarationBlock ParseStylesheetSource(string content, ILogger2 logger)
    {
        if (TextDirectionAlt.IsNullOrWhiteSpace(content))
        {
            return new CssDeclarationBlock();
        }

        // The text is split into component values rather than rules, since it has no rule
        // wrappers.
        CssValueParser3 parser = new CssValueParser3(CssComponentParser.ParseComponentValues(CssTokenizer.Tokenize(CharStream.FromString(content))));
        ErrorReporter3 errors = new ErrorReporter3();
        CssDeclarationBlock declarations = CssStylesheetParser.ParseDeclarationList(parser, false, errors);
        if (logger != null && errors.ErrorCount() > 0)
        {
            foreach (ErrorDetails error in errors)
            {
                logger.LogWarning(error.Message());
            }
        }

        return declarations;
    }

    /// <summary>
    /// Returns how many font-face rules were replaced. A null stylesheet throws; null or empty
    /// fonts return 0 and leave the stylesheet untouched.
    /// </summary>
    internal static int EmbedFontResources(StyleSheet inputStylesheet, IEnumerable<FontResourceBase> fonts)
    {
        if (inputStylesheet == null)
        {
            throw new ArgumentNullException("inputStylesheet");
        }

        int count = 0;
        if (SequenceUtilities.IsNullOrEmpty<FontResourceBase>(fonts))
        {
            return count;
        }

        // The count is read on every pass, which stays correct because each replacement removes
        // and inserts at the same index.
        for (int i = 0; i < inputStylesheet.GetAtRules().Count; i++)
        {
            FontFaceRule3 rule = inputStylesheet.GetAtRules()[i] as FontFaceRule3;
            if (rule == null)
            {
                continue;
            }

            CssFontFace fontFace = CssFontFace.FromRule(rule, fonts, null);
            // Removing and then inserting at the same index keeps the rule order unchanged.
            inputStylesheet.GetAtRules().RemoveAt(i);
            inputStylesheet.GetAtRules().Insert(i, fontFace);
            count++;
        }

        return count;
    }

    /// <summary>
    /// Every font-face rule is replaced, even when none of its files are found, in which case the
    /// CssFontFace gets an empty list. The count is of rules, not files.
    /// </summary>
    internal static int EmbedLocalFonts(StyleSheet inputStylesheet, string stylesheetPath)
    {
        if (inputStylesheet == null)
        {
            throw new ArgumentNullException("inputStylesheet");
        }

        // Relative font URLs are resolved against the stylesheet's directory.
        string directory = Path.GetDirectoryName(stylesheetPath);
        int count = 0;
        for (int i = 0; i < inputStylesheet.GetAtRules().Count; i++)
        {
            FontFaceRule3 rule = inputStylesheet.GetAtRules()[i] as FontFaceRule3;
            if (rule == null)
            {
                continue;
            }

            List<FontResourceBase> fonts = new List<FontResourceBase>();
            foreach (FontFaceRule3.FontSourceList sourceList in rule.GetSources())
            {
                foreach (FontFaceRule3.FontSourceList.FontSource source in sourceList.GetEntries())
                {
                    FontFaceRule3.FontSourceList.FontResourceSource resourceSource = source as FontFaceRule3.FontSourceList.FontResourceSource;
                    if (resourceSource == null || !resourceSource.HasUrl())
                    {
                        continue;
                    }

                    string url = resourceSource.GetUrl();
                    // URLs starting with "http" (so "https" as well) are skipped; only local files
                    // are loaded.
                    if (url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    // A rooted URL is used as-is but still has to pass the containment check.
                    string fontPath = Path.IsPathRooted(url) ? url : Path.Combine(directory, url);
                    // With the stylesheet in /site/css, "../fonts/a.woff" resolves to
                    // /site/fonts/a.woff, which is outside /site/css/ and is skipped.
                    if (!IsInsideDirectory(directory, fontPath))
                    {
                        continue;
                    }

                    FileInfo fontFile = new FileInfo(fontPath);
                    if (fontFile.Exists)
                    {
                        FileStream stream = fontFile.OpenRead();
                        // The font name is the URL's file name without its extension:
                        // "fonts/Open.ttf" gives "Open".
                        string fontName = Path.GetFileNameWithoutExtension(url);
                        FontResourceBase font = FontResourceLoader.LoadFromStream(stream, fontName, FontType.Undefined);
                        fonts.Add(font);
                    }
                }
            }

            CssFontFace fontFace = CssFontFace.FromRule(rule, fonts, null);
            inputStylesheet.GetAtRules().RemoveAt(i);
            inputStylesheet.GetAtRules().Insert(i, fontFace);
            count++;
        }

        return count;
    }

    /// <summary>
    /// Compares fully resolved paths, so "." and ".." segments cannot hide where a path points.
    /// </summary>
    private static bool IsInsideDirectory(string directory, string path)
    {
        // A trailing separator is added so that "/a/css" does not count as containing "/a/css2/x".
        string basePath = Path.GetFullPath(Path.Combine(directory, "."));
        if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
        {
            basePath += Path.DirectorySeparatorChar;
        }

        // The prefix test ignores case.
        return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
    }
}
