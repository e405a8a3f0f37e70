/*
 * Writes the HTML head for SVG-based output and produces the CSS and resource links that the page
 * markup relies on. Initialize builds the font-face and layout style sheets and either embeds them
 * in a style element or saves them as files and links them, depending on the options. Images and
 * non-embedded SVG are deduplicated through content-keyed caches, so identical data reuses one
 * saved path or data URI. Class names share a configurable prefix so the generated rules match the
 * elements written elsewhere with this writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using FontStyle = System.Drawing.FontStyle;

internal sealed class HtmlPageWriter4 : ResourceHandler, IPropertyWriter
{
    /// <summary>
    /// Held only for callers through GetLayoutCss and SetLayoutCss; nothing in this class reads it
    /// when building styles.
    /// </summary>
    private string layoutCss;
    private readonly Svg2Options options;
    /// <summary>
    /// Keyed by image bytes plus bounds, holding either a saved file path or a data URI.
    /// </summary>
    private readonly HashedCache<string> imageCache = new HashedCache<string>();
    private readonly HashedCache<string> svgCache = new HashedCache<string>();
    /// <summary>
    /// Maps a font key to its class name; BuildStyles emits one rule per class name taken from this
    /// map.
    /// </summary>
    private readonly Dictionary<CompositeKey3, string> fontClasses = new Dictionary<CompositeKey3, string>();

    internal HtmlPageWriter4(MarkupWriter writer, Svg2Options options) : base(writer, options, LogCategory.Svg)
    {
        this.options = options;
    }

    internal override void Initialize()
    {
        Options().Warn("head");
        Options().Warn("meta");
        Options().WriteAttribute("http-equiv", "Content-Type");
        // WebName yields the encoding's web name, so UTF-8 gives "text/html; charset=utf-8".
        Options().WriteAttribute("content", string.Format("text/html; charset={0}", options.GetEncoding().WebName));
        Options().WarnEmpty();
        if (TextUtilities.HasText(Host().GetTitle()))
        {
            Options().Warn("meta");
            Options().WriteAttribute("name", "generator");
            Options().WriteAttribute("content", options.GetTitle());
            Options().WarnEmpty();
        }
        Options().Warn("title");
        Options().Notify(options.GetPageTitle());
        Options().WriteFullEndElement();

        // When fonts are excluded the string is empty, so neither branch below writes any
        // font-face CSS.
        string fontFaces = options.GetExcludeFonts() ? "" : BuildFontFaces();
        string styles = BuildStyles();

        if (options.GetEmbedCss())
        {
            Options().Warn("style");
            Options().WriteAttribute("type", "text/css");
            if (TextUtilities.HasText(fontFaces))
            {
                Options().LogFlag(fontFaces, true);
                // In the embedded case a single space is written after the font faces only when
                // the formatting flag is off, matching the separator used in the linked-file case.
                if (!options.GetEnabled())
                {
                    Options().WriteRaw(" ");
                }
            }
            Options().LogFlag(styles, true);
            Options().WarnEmpty();
        }
        else
        {
            if (TextUtilities.HasText(fontFaces))
            {
                // With a separate font file, fontFaces.css is linked before styles.css; otherwise
                // the font faces are prepended to the main sheet so a single file is linked.
                if (options.GetSeparateFontCss())
                {
                    fontFaces = AddGeneratorComment(fontFaces);
                    string fontFacesPath = SaveResource("fontFaces.css", Encoding.UTF8.GetBytes(fontFaces), false);
                    WriteStylesheetLink(fontFacesPath);
                }
                else
                {
                    // Uses the same flag that CreateCssWriter passes to CssWriter2, so the joined
                    // text keeps one line-break style.
                    string separator = options.GetEnabled() ? "\r\n" : " ";
                    styles = fontFaces + separator + styles;
                }
            }

            styles = AddGeneratorComment(styles);

            string stylesPath = SaveResource("styles.css", Encoding.UTF8.GetBytes(styles), false);
            WriteStylesheetLink(stylesPath);
        }
        Options().WarnEmpty();
    }

    internal override string GetResourcePath(FontDescriptor2 font)
    {
        // A font's resource path is its cache key.
        return font.GetCacheKey();
    }

    internal string DivClassName()
    {
        // For a prefix "p" this gives "pdiv"; the other class-name methods follow the same pattern
        // with their own suffix.
        return string.Format("{0}div", options.GetClassPrefix());
    }

    internal string SpanClassName()
    {
        return string.Format("{0}span", options.GetClassPrefix());
    }

    internal string ImageClassName()
    {
        return string.Format("{0}img", options.GetClassPrefix());
    }

    internal string SvgClassName()
    {
        return string.Format("{0}svg", options.GetClassPrefix());
    }

    internal string PageClassName()
    {
        return string.Format("{0}page", options.GetClassPrefix());
    }

    internal VectorRenderer CreateStreamWriter(Stream stream)
    {
        ChangeOptions changeOptions = CreateChangeOptions();
        return new VectorRenderer(stream, changeOptions, this);
    }

    internal Stream WrapSvgAsObject(Stream stream)
    {
        // When SVG is embedded the caller's stream is returned untouched; otherwise it is read
        // fully and replaced by an object element.
        if (options.GetEmbedSvg())
        {
            return stream;
        }

        byte[] bytes = StreamUtils.ReadAllBytes(stream);

        // Bounds are null here, so SVG documents are cached by content alone and identical ones
        // share one saved file.
        string path = svgCache.Get(bytes, null);
        if (path == null)
        {
            string fileName = string.Format("{0}.svg", ResolveResourceName(PaperSizeGroup.Svg));
            path = SaveResource(fileName, bytes, false);
            svgCache.Set(bytes, null, path);
        }

        var output = new MemoryStream();
        var writer = new MarkupWriter(output, false);

        writer.Warn("object");
        writer.WriteAttribute("type", "image/svg+xml");
        writer.WriteAttribute("data", path);
        writer.WriteFullEndElement();
        writer.FlushOutput();

        // Rewound so the caller reads the object markup from the start instead of from the end of
        // what was written.
        output.Position = 0;
        return output;
    }

    internal Svg2Options GetOptions()
    {
        return options;
    }

    internal string GetLayoutCss()
    {
        return layoutCss;
    }

    internal void SetLayoutCss(string css)
    {
        layoutCss = css;
    }

    protected override ImageDetectorBase CreateStorage()
    {
        int quality = Host().GetQuality();
        return new FormatSupportChecker(quality, Writer(), LogCategory.Svg);
    }

    protected override string WriteBytes(byte[] data, RelativeBounds bounds)
    {
        // A cache hit skips re-encoding and re-saving; the same data with different bounds is a
        // separate entry.
        string path = imageCache.Get(data, bounds);
        if (!TextUtilities.HasText(path))
        {
            byte[] bytes = Storage().GetImageBytes(data, bounds);

            // A data URI is cached just like a file path, so later calls return the same string
            // for identical input.
            if (Host().GetHidden())
            {
                path = ToDataUri(bytes);
            }
            else
            {
                ImageKind kind = ImageDecoder.Detect(bytes);
                // The file extension comes from the detected kind of the processed bytes, not of
                // the original data.
                string fileName = string.Format("{0}.{1}", ResolveResourceName(PaperSizeGroup.Image), PartClassifier.GetExtension(kind));
                path = SaveResource(fileName, bytes, false);
            }

            imageCache.Set(data, bounds, path);
        }
        return path;
    }

    private void WriteStylesheetLink(string href)
    {
        Options().Warn("link");
        Options().WriteAttribute("rel", "stylesheet");
        Options().WriteAttribute("type", "text/css");
        Options().WriteAttribute("href", href);
        Options().WriteAttribute("media", "all");
        Options().WarnEmpty();
    }

    private ChangeOptions CreateChangeOptions()
    {
        // Only the first setting follows the host; the hidden and visible settings are fixed for
        // every stream created here, and the last follows the embed-SVG option.
        var changeOptions = new ChangeOptions(options.GetSource());

        changeOptions.SetEnabled(Host().GetEnabled());
        changeOptions.SetHidden(true);
        changeOptions.SetVisible(false);
        changeOptions.Enabled(options.GetEmbedSvg());

        return changeOptions;
    }

    private string AddGeneratorComment(string css)
    {
        if (!TextUtilities.HasText(options.GetTitle()))
        {
            return css;
        }

        string comment = "/* Generated by " + options.GetTitle() + " */";
        string separator = options.GetEnabled() ? "\r\n" : " ";
        return comment + separator + css;
    }

    private string BuildStyles()
    {
        // Rules are written in a fixed order: div, span, image, SVG and page classes, then a print
        // media block, then one rule per font class.
        CssWriter2 css = CreateCssWriter();
        css.BeginBlock("." + this.DivClassName());
        css.WriteProperty("position", "absolute");
        css.CloseRule();

        css.BeginBlock("." + this.SpanClassName());
        css.WriteProperty("position", "absolute");
        css.WriteProperty("white-space", "pre");

        css.WriteProperty("color", "#000000");
        css.WriteProperty("font-size", "12pt");
        // Kerning is disabled only when fonts are excluded, that is, when no font-face rules are
        // generated.
        if (options.GetExcludeFonts())
        {
            css.WriteProperty("font-kerning", "none");
        }
        css.CloseRule();

        css.BeginBlock("." + this.ImageClassName());
        css.WriteProperty("position", "absolute");
        css.CloseRule();

        css.BeginBlock("." + this.SvgClassName());
        css.WriteProperty("position", "absolute");
        css.CloseRule();

        css.BeginBlock("." + this.PageClassName());
        css.WriteProperty("position", "relative");
        if (Host().GetVisible())
        {
            css.WriteProperty("border", "solid 1pt black");
        }

        this.WritePageMargin(css);
        css.WriteProperty("overflow", "hidden");
        css.CloseRule();

        css.BeginMedia("print", "");

        css.BeginBlock("body");
        css.WriteIntProperty("margin", 0, "pt");
        css.WriteIntProperty("padding", 0, "pt");
        css.CloseRule();

        // Inside the print block each page forces a page break after itself and drops the screen
        // margin and padding.
        css.BeginBlock("." + this.PageClassName());
        css.WriteProperty("page-break-after", "always");

        css.WriteIntProperty("margin", 0, "pt");
        css.WriteIntProperty("padding", 0, "pt");
        css.CloseRule();

        css.CloseBlock();

        // Inverts the map so entries are keyed by class name, and each class name gets one rule
        // with its font properties.
        var classes = new FieldDictionary<CompositeKey3>();
        foreach (KeyValuePair<CompositeKey3, string> item in fontClasses)
        {
            classes.Add(item.Value, item.Key);
        }
        foreach (KeyValuePair<string, CompositeKey3> entry in classes)
        {
            string className = entry.Key;
            CompositeKey3 fontKey = entry.Value;

            css.BeginBlock("." + className);
            WriteFontProperties(css, fontKey);
            css.CloseRule();
        }

        return css.ToString();
    }

    private void WritePageMargin(CssWriter2 css)
    {
        // Built for every alignment but used only when the switch below picks a non-empty value.
        string margin = CssWriter2.FormatValue(options.GetPageMargin(), "pt");

        PageAlignment alignment = options.GetPageAlignment();
        string value;
        // CSS margin shorthand runs top, right, bottom, left, so "auto" on the right pushes the
        // page left and on the left pushes it right; if margin formats as "10pt", Center gives
        // "10pt auto 10pt auto".
        switch (alignment)
        {
            case PageAlignment.Left:
                // Only Left drops the property when the margin is zero; Center and Right still
                // write it with a zero margin.
                value = FloatComparer.IsZero(options.GetPageMargin()) ? string.Empty : string.Format("{0} auto {0} {0}", margin);
                break;
            case PageAlignment.Center:
                value = string.Format("{0} auto {0} auto", margin);
                break;
            case PageAlignment.Right:
                value = string.Format("{0} {0} {0} auto", margin);
                break;
            default:
                value = string.Empty;
                break;
        }

        if (value != string.Empty)
        {
            css.WriteProperty("margin", value);
        }
    }

    private string BuildFontFaces()
    {
        CssWriter2 css = CreateCssWriter();
        // The format object supplies the encoder, the data-URI subtype through Text, the file
        // extension through Charset and the format hint through Name.
        ByteEncodingBase format = CreateFontFormat();

        foreach (FontCacheBase font in GetEntries())
        {
            css.BeginBlock("@font-face");

            // The same key type is used for font classes, so the @font-face descriptors and the
            // class rules carry identical family, style and weight strings.
            CompositeKey3 fontKey = CreateFontKey(font.GetContext().GetFamilyName(), font.GetContext().GetStyle());
            WriteFontProperties(css, fontKey);

            byte[] data = format.Encode(font);
            string url;
            if (options.GetEmbedFonts())
            {
                url = string.Format("data:application/{0};base64,{1}", format.Text(), Convert.ToBase64String(data));
            }
            else
            {
                string fileName = string.Format("{0}.{1}", ResolveResourceName(PaperSizeGroup.Font), format.Charset());
                // The third argument here depends on whether CSS is embedded, unlike the other
                // SaveResource calls in this class, which pass false.
                url = SaveResource(fileName, data, !options.GetEmbedCss());
            }

            // The local() entry comes first in the src list, so the url is used when no installed
            // font matches that name.
            css.WriteProperty("src", string.Format("local('☺'), url('{0}') format('{1}')", url, format.Name()));
            css.CloseRule();
        }

        return css.ToString();
    }

    /// <summary>
    /// Quoting turns a family name such as Arial into 'Arial'.
    /// </summary>
    private static CompositeKey3 CreateFontKey(string familyName, FontStyle style)
    {
        // specify font-family with quotation marks
        string fontFamily = "'" + familyName + "'";

        // https://developer.mozilla.org/en-US/docs/Web/CSS/@font-face/font-style
        string fontStyle = CssValueFormatter.FontStyleToStyle(style);

        // https://developer.mozilla.org/en-US/docs/Web/CSS/@font-face/font-weight
        string fontWeight = CssValueFormatter.FontStyleToWeight(style);

        return new CompositeKey3(fontFamily, fontStyle, fontWeight);
    }

    private static void WriteFontProperties(CssWriter2 css, CompositeKey3 fontKey)
    {
        css.WriteProperty("font-family", fontKey.GetFirst());
        css.WriteProperty("font-style", fontKey.GetSecond());
        css.WriteProperty("font-weight", fontKey.GetThird());
    }

    private CssWriter2 CreateCssWriter()
    {
        return new CssWriter2(options.GetEnabled());
    }

    private ByteEncodingBase CreateFontFormat()
    {
        // Only WOFF and Embedded OpenType have a format object; any other setting falls to the
        // default branch.
        switch (options.GetFontFormat())
        {
            case FontFormat.Woff:
                return new WoffFontFormat();
            case FontFormat.EmbeddedOpenType:
                return new EotFontFormat();
            default:
                return null;
        }
    }

    private static string ToDataUri(byte[] data)
    {
        ImageKind kind = ImageDecoder.Detect(data);
        // Produces "data:<mime type>;base64,<payload>" with the MIME type taken from the detected
        // image kind.
        return string.Format("data:{0};base64,{1}", PartClassifier.GetMimeType(kind), Convert.ToBase64String(data));
    }
}
