/*
 * Gathers font data for a word-processing document in two ways. CollectWordFonts takes the
 * distinct name and bold/italic combinations used by runs. It fills them first from fonts embedded
 * in the document, then from files found through the document's font sources, reading each file
 * through GetFontData. GetSubstitutedFonts visits the document to gather font names, writes a line
 * in each font into a copy, lays the copy out, and collects the substitution warnings that layout
 * raises through WarningCollector. AddLocalFontFolder adds the user's local font folder to the
 * document's font sources, so any later CollectWordFonts call also searches it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Fonts;
using ZenbeMex.Loading;
using ZenbeMex.Notes;
using GalnoRas.Viewer.Fonts;
using GalnoRas.Viewer.Logging;

static partial class FontHelper
{
    /// <summary>
    /// Creates the list of document fonts.
    /// </summary>
    internal static List<WordProcessingFontInfo> CollectWordFonts(Document document, ILogger logger)
    {
        // Keys compare by name, alternate name and style, so runs sharing a font and bold/italic
        // combination collapse into one key. No key has an alternate name yet at this point.
        var fontInfos = new HashSet<FontKey>();
        // Only Run nodes are read here; paragraph marks, field characters and similar nodes are
        // covered by FontNameCollector instead.
        foreach (Run run in document.GetChildNodes(NodeType.Run, true))
        {
            var fontFull = new FontKey(run.Font.Name, run.Font.Bold, run.Font.Italic);
            fontInfos.Add(fontFull);
        }

        // The count of distinct keys is an upper bound, since each key yields at most one result,
        // either embedded or from a system file.
        var results = new List<WordProcessingFontInfo>(fontInfos.Count);

        // Try get embedded fonts data.
        FontInfoCollection embeddedFonts = document.FontInfos;
        var embeddedFontsAdded = new HashSet<FontKey>();

        foreach (FontKey requestedFont in fontInfos)
        {
            // The lookup uses the name only, so every style of a family reaches the same FontInfo;
            // the style is chosen when the binaries are extracted below.
            FontInfo embeddedFont = embeddedFonts[requestedFont.FontName];
            if (embeddedFont != null)
            {
                // Charset and alternate name are copied onto the key even when no binaries exist
                // for this style, so a later system-font result for the same key carries them too.
                requestedFont.Charset = embeddedFont.Charset;
                requestedFont.AlternateFontName = embeddedFont.AltName;

                // The style value is cast through byte into the embedded-style enum, so the two
                // enums must share numeric values.
                var fontStyle = (EmbeddedFontStyle)(byte)requestedFont.FontStyle;
                byte[] fontBinaries = embeddedFont.GetEmbeddedFontAsOpenType(fontStyle);
                // An empty result means the document embeds no face for this style; the key then
                // stays in fontInfos and goes on to the system-font search.
                if (!EnumerableExtensions.IsEmptySequence(fontBinaries))
                {
                    var font = new WordProcessingFontInfo(requestedFont.FontName, embeddedFont.AltName, requestedFont.FontStyle, true, fontBinaries, FontFormat.OpenType, embeddedFont.Charset);
                    results.Add(font);

                    // Exclude from requested fonts.
                    embeddedFontsAdded.Add(requestedFont);
                }
            }
            else
            {
                // Only fonts missing from the document's font table are warned about, and they
                // still go on to the system search.
                logger.Warning(string.Format(Resources.Messages.FontNotFound, requestedFont.Description));
            }
        }

        // embeddedFontsAdded holds the very same key objects as fontInfos, so this leaves only
        // keys that still lack data.
        fontInfos.ExceptWith(embeddedFontsAdded);
        embeddedFontsAdded.Clear();

        // When the document has no font settings, the default instance's sources are searched.
        FontSourceBase[] fontSources = document.FontSettings != null ? document.FontSettings.GetFontsSources() : FontSettings.DefaultInstance.GetFontsSources();
        var systemFontsCollection = new List<PhysicalFontInfo>();
        foreach (FontSourceBase t in fontSources)
        {
            List<PhysicalFontInfo> fonts = t.GetAvailableFonts();
            systemFontsCollection.AddRange(fonts);
        }

        var systemFonts = new Dictionary<FontKey, PhysicalFontInfo>();
        foreach (FontKey requestedFontInfo in fontInfos)
        {
            foreach (PhysicalFontInfo availableFontInfo in systemFontsCollection)
            {
                // A file matches when its full font name equals the key's Description exactly,
                // including case.
                if (string.Equals(availableFontInfo.FullFontName, requestedFontInfo.Description, StringComparison.Ordinal))
                {
                    // When several files match one key, each later file replaces the earlier one
                    // and a warning names both, choosing its message by whether the versions
                    // match. The last match in source order wins.
                    if (systemFonts.ContainsKey(requestedFontInfo))
                    {
                        PhysicalFontInfo foundFontInfo = systemFonts[requestedFontInfo];
                        string message;
                        if (string.Equals(foundFontInfo.Version, availableFontInfo.Version, StringComparison.OrdinalIgnoreCase))
                        {
                            message = string.Format(Resources.Messages.FontDuplicateSameVersion, requestedFontInfo.ToString(), foundFontInfo.FullFontName, foundFontInfo.FilePath, availableFontInfo.FullFontName, availableFontInfo.FilePath, availableFontInfo.Version);
                        }
                        else
                        {
                            message = string.Format(Resources.Messages.FontDuplicateDifferentVersion, requestedFontInfo.ToString(), foundFontInfo.FullFontName, foundFontInfo.FilePath, foundFontInfo.Version, availableFontInfo.FullFontName, availableFontInfo.FilePath, availableFontInfo.Version);
                        }

                        logger.Warning(message);
                        systemFonts[requestedFontInfo] = availableFontInfo;
                    }
                    else
                    {
                        systemFonts.Add(requestedFontInfo, availableFontInfo);
                    }
                }
            }
        }

        foreach (KeyValuePair<FontKey, PhysicalFontInfo> pair in systemFonts)
        {
            // An unreadable file comes back as Unknown with null data, and the result is still
            // added with that payload.
            KeyValuePair<FontFormat, byte[]> format12 = GetFontData(pair.Value.FilePath, logger);
            // The false argument marks this as not embedded, unlike the true used above. Keys that
            // matched no file produce no result at all.
            var f = new WordProcessingFontInfo(pair.Key.FontName, pair.Key.AlternateFontName, pair.Key.FontStyle, false, format12.Value, format12.Key, pair.Key.Charset);
            results.Add(f);
        }

        // Embedded fonts come first in the list, followed by system fonts.
        return results;
    }

    private static KeyValuePair<FontFormat, byte[]> GetFontData(string fontFilePath, ILogger logger)
    {
        // A blank path yields Unknown with no data and no warning.
        if (string.IsNullOrWhiteSpace(fontFilePath))
        {
            return new KeyValuePair<FontFormat, byte[]>(FontFormat.Unknown, null);
        }

        try
        {
            using (FileStream stream = File.OpenRead(fontFilePath))
            {
                // The whole file is read before the extension is checked, so an unrecognised
                // extension still returns its bytes.
                byte[] data = StreamUtilities.ReadAllBytes(stream, false);
                // The format comes from the extension alone, compared ignoring case after dots and
                // spaces are trimmed; for example Arial.TTF gives TTF and so TrueType.
                string extension = Path.GetExtension(stream.Name).Trim('.', ' ');
                FontFormat format;
                if (string.Equals("ttf", extension, StringComparison.OrdinalIgnoreCase))
                {
                    format = FontFormat.TrueType;
                }
                else if (string.Equals("ttc", extension, StringComparison.OrdinalIgnoreCase))
                {
                    format = FontFormat.TrueTypeCollection;
                }
                else if (string.Equals("otf", extension, StringComparison.OrdinalIgnoreCase))
                {
                    format = FontFormat.OpenType;
                }
                else if (string.Equals("eot", extension, StringComparison.OrdinalIgnoreCase))
                {
                    format = FontFormat.EmbeddedOpenType;
                }
                else
                {
                    logger.Warning(string.Format(Resources.Messages.FontWarningUnknownFormat, fontFilePath));
                    format = FontFormat.Unknown;
                }

                return new KeyValuePair<FontFormat, byte[]>(format, data);
            }
        }
        catch (Exception ex)
        {
            // Any failure to open or read the file is logged with the exception type and message,
            // then reported as Unknown with null data instead of being rethrown.
            logger.Warning(string.Format(Resources.Messages.FontWarningFailedRead, fontFilePath, ex.GetType().Name, ex.Message));
            return new KeyValuePair<FontFormat, byte[]>(FontFormat.Unknown, null);
        }
    }

    private sealed partial class FontKey : IEquatable<FontKey>
    {
        private readonly string fontName;
        private string alternateFontName;
        private readonly FontStyles fontStyle;
        private int charset;

        /// <summary>
        /// Only name and style are set here; alternate name and charset stay unset until
        /// CollectWordFonts finds an embedded entry.
        /// </summary>
        public FontKey(string name, bool isBold, bool isItalic)
        {
            fontName = name;
            fontStyle = new FontStyles(isBold, isItalic);
        }

        public bool Equals(FontKey other)
        {
            // Name compares case-sensitively but alternate name ignores case; charset plays no
            // part in equality.
            return string.Equals(fontName, other.fontName, StringComparison.Ordinal)
                && string.Equals(alternateFontName, other.alternateFontName, StringComparison.OrdinalIgnoreCase)
                && fontStyle == other.fontStyle;
        }

        public override bool Equals(object obj)
        {
            var fullName = obj as FontKey;
            return fullName != null && Equals(fullName);
        }

        public override string ToString()
        {
            // This text appears in the duplicate-font warnings.
            return string.Format("{0}/{1}", fontName, fontStyle.Name);
        }

        public override int GetHashCode()
        {
            // The alternate name is left out of the hash, so keys that differ only there share a
            // hash code yet are unequal.
            return fontName.GetHashCode() ^ (7 + fontStyle.GetHashCode()) ^ 8;
        }
    }

    /// <summary>
    /// Add font source to document font settings.  
    /// </summary>
    /// <returns>true when the font source was or is found in settings</returns>
    internal static bool AddLocalFontFolder(Document document)
    {
        // The folder checked is the per-user font folder under local application data.
        string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        string localFontsPath = Path.Combine(path, "Microsoft", "Windows", "Fonts");

        if (Directory.Exists(localFontsPath))
        {
            // Create Aspose font source for local machine fonts.
            var localFontSources = new FolderFontSource(localFontsPath, true, 1);
            // A folder without usable fonts counts as not found and leaves the document's settings
            // untouched.
            if (localFontSources.GetAvailableFonts().Count > 0)
            {
                // Settings are created only at this point, so a document lacking them is changed
                // only when local fonts exist.
                if (document.FontSettings == null)
                {
                    document.FontSettings = new FontSettings();
                }

                FontSourceBase[] originalFontSources = document.FontSettings.GetFontsSources();

                // Only folder sources are compared, by path ignoring case. A match returns true
                // without adding a second copy.
                foreach (var source in originalFontSources)
                {
                    var originalFolderFontSource = source as FolderFontSource;
                    if (originalFolderFontSource != null)
                    {
                        if (string.Equals(originalFolderFontSource.FolderPath, localFontSources.FolderPath, StringComparison.OrdinalIgnoreCase))
                        {
                            // Already added as original font source.
                            return true;
                        }
                    }
                }

                // The local source goes after all existing sources, which keep their order.
                var effectiveFontSources = new FontSourceBase[originalFontSources.Length + 1];
                Array.Copy(originalFontSources, 0, effectiveFontSources, 0, originalFontSources.Length);
                effectiveFontSources[originalFontSources.Length] = localFontSources;
                document.FontSettings.SetFontsSources(effectiveFontSources);

                return true;
            }
        }

        return false;
    }

    private sealed partial class FontNameCollector : DocumentVisitor
    {
        /// <summary>
        /// Filled through RegisterFont while the document is visited, then read by
        /// GetSubstitutedFonts.
        /// </summary>
        public HashSet<string> FontNames = new HashSet<string>();

        /// <summary>
        /// Each override hands one node kind's font to RegisterFont and continues the walk. Field
        /// characters, footnote ends, form fields, paragraph marks, runs and special characters all
        /// contribute.
        /// </summary>
        public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
        {
            RegisterFont(fieldEnd.Font);
            return VisitorAction.Continue;
        }

        public override VisitorAction VisitFieldSeparator(FieldSeparator fieldSeparator)
        {
            RegisterFont(fieldSeparator.Font);
            return VisitorAction.Continue;
        }

        public override VisitorAction VisitFieldStart(FieldStart fieldStart)
        {
            RegisterFont(fieldStart.Font);
            return VisitorAction.Continue;
        }

        public override VisitorAction VisitFootnoteEnd(Footnote footnote)
        {
            RegisterFont(footnote.Font);
            return VisitorAction.Continue;
        }

        public override VisitorAction VisitFormField(FormField formField)
        {
            RegisterFont(formField.Font);
            return VisitorAction.Continue;
        }

        public override VisitorAction VisitParagraphEnd(Paragraph paragraph)
        {
            // Paragraph marks carry their own formatting in ParagraphBreakFont, separate from the
            // runs they end.
            RegisterFont(paragraph.ParagraphBreakFont);
            return VisitorAction.Continue;
        }

        public override VisitorAction VisitRun(Run run)
        {
            RegisterFont(run.Font);
            return VisitorAction.Continue;
        }

        public override VisitorAction VisitSpecialChar(SpecialChar specialChar)
        {
            RegisterFont(specialChar.Font);
            return VisitorAction.Continue;
        }
    }

    /// <summary>
    /// Get document fonts substitution list.
    /// </summary>
    /// <returns>Substituted fonts list</returns>
    internal static WordProcessingSubstitutedFontInfo[] GetSubstitutedFonts(Document document, ILogger logger)
    {
        // Collect fonts that are used in the document
        var visitor = new FontNameCollector();
        // Accept walks the document and calls the overrides of the visitor.
        document.Accept(visitor);

        // Copy document
        var docCopy = (Document)document.Clone(false);
        // The copy, made with Clone(false), gets one line of Resources.FontInfo text per collected
        // name. Each font is thus requested during layout of the copy, leaving the source document
        // unchanged.
        var builder = new DocumentBuilder(docCopy);
        foreach (string fontName in visitor.FontNames)
        {
            builder.Font.Name = fontName;
            builder.Writeln(Resources.FontInfo);
        }
        var callback = new WarningCollector(logger);
        // The callback must be in place before UpdatePageLayout, because the substitution warnings
        // are raised while layout runs.
        docCopy.WarningCallback = callback;

        // Cause the layout engines to arrange the content of the copied document
        docCopy.UpdatePageLayout();
        
        // Collect information about substituted fonts
        var result = new WordProcessingSubstitutedFontInfo[callback.substitutedFonts.Count];
        // The order of results follows the hash set's enumeration, not the document.
        callback.substitutedFonts.CopyTo(result, 0, callback.substitutedFonts.Count);
        return result;
    }

    private sealed class WarningCollector : IWarningCallback
    {
        private readonly ILogger logger;
        /// <summary>
        /// The comparer from WordProcessingSubstitutedFontInfo decides what counts as a duplicate,
        /// so repeated warnings for one substitution leave a single entry.
        /// </summary>
        internal readonly HashSet<WordProcessingSubstitutedFontInfo> substitutedFonts = new HashSet<WordProcessingSubstitutedFontInfo>(new WordProcessingSubstitutedFontInfo.EqualityComparer());

        internal WarningCollector(ILogger logger)
        {
            this.logger = logger;
        }

        public void Warning(WarningInfo info)
        {
            // Warnings other than font substitution are ignored and not logged.
            if (info is FontSubstitutionWarningInfo)
            {
                var fowarningInfo = (FontSubstitutionWarningInfo)info;
                var fontStyle = new FontStyles(fowarningInfo.RequestedBold, fowarningInfo.RequestedItalic);

                // The resolved file is read and a trace line written for every warning, even when
                // the entry proves to be a duplicate.
                KeyValuePair<FontFormat, byte[]> format = GetFontData(fowarningInfo.ResolvedFont.FilePath, logger);
                var resultFont = new WordProcessingSubstitutedFontInfo(fowarningInfo.RequestedFamilyName, fowarningInfo.ResolvedFont.FontFamilyName, fontStyle, format.Value, format.Key);

                substitutedFonts.Add(resultFont);

                string message = string.Format(Resources.Messages.FontInfoMessage, fowarningInfo.RequestedFamilyName, fontStyle, fowarningInfo.ResolvedFont.FontFamilyName, fowarningInfo.ResolvedFont.FilePath, fowarningInfo.Reason);
                logger.Trace(message);
            }
        }
    }
}
