using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

internal sealed class PngPageRenderer9 : PngViewBase
{
    private readonly PdfViewHandler handler;
    private readonly DraneZo.Devices.Resolution resolution;

    private PdfViewHandler GetHandler()
    {
        return this.handler;
    }

    protected internal override void WritePageStream(int pageNumber, Stream stream)
    {
        DraneZo.Document pdfDocument = GetHandler().GetActiveDocument();
        try
        {
            // If the device throws a NullReferenceException with one particular message, the page
            // is replaced by a resized image at the document's page size. Any other
            // NullReferenceException is rethrown unchanged.
            CreateDevice(pageNumber).Process(pdfDocument.Pages[pageNumber], stream);
        }
        catch (NullReferenceException exception)
        {
            if (exception.Message.Equals(StringTable.Lookup(678677794)))
            {
                // The casts truncate fractional sizes toward zero, so a width of 595.8 becomes
                // 595.
                ImageUtils.SaveResized(stream, (int)pdfDocument.PageInfo.Width, (int)pdfDocument.PageInfo.Height);
            }
            else
            {
                throw;
            }
        }
    }

    private DraneZo.Devices.ImageDevice CreateDevice(int pageNumber)
    {
        var device = CreatePngDevice(pageNumber);
        device.RenderingOptions.UseFontHinting = pngOptions.PdfOptions.EnableFontHinting;
        device.RenderingOptions.AnalyzeFonts = pngOptions.PdfOptions.kwy();
        // An empty or null font name leaves the device's own default font in place.
        if (!string.IsNullOrEmpty(pngOptions.DefaultFontName))
        {
            device.RenderingOptions.DefaultFontName = pngOptions.DefaultFontName;
        }
        return device;
    }

    private DraneZo.Devices.PngDevice CreatePngDevice(int pageNumber)
    {
        // Only original-size rendering passes explicit dimensions and a resolution. Otherwise the
        // device uses its own defaults.
        if (pngOptions.PdfOptions.RenderOriginalPageSize)
        {
            var sizes = GetPageSize(pageNumber);
            return new DraneZo.Devices.PngDevice(sizes.First(), sizes.Second(), resolution);
        }
        else
        {
            return new DraneZo.Devices.PngDevice();
        }
    }

    /// <summary>
    /// Zero in Width or Height means not set. With both set they are used as given. With neither
    /// set the page's own size is used. With only one set, CalculateSize derives the pair from that
    /// value and the page bounds.
    /// </summary>
    private Pair<int> GetPageSize(int pageNumber)
    {
        if (pngOptions.Width != 0 && pngOptions.Height != 0)
        {
            return new Pair<int>(pngOptions.Width, pngOptions.Height);
        }

        Pair<int> bounds = GetHandler().GetPageSize(pageNumber);

        if (pngOptions.Width != 0 || pngOptions.Height != 0)
        {
            bounds = ImageUtils.CalculateSize(pngOptions.Width, pngOptions.Height, bounds.First(), bounds.Second(), 0, 0);
        }
        return bounds;
    }
}

internal sealed class TextPageWriter : HtmlViewerBase
{
    private readonly ArchiveViewHandler handler;

    private ArchiveViewHandler GetHandler()
    {
        return this.handler;
    }

    protected internal override void WritePageStream(int pageNumber, Stream stream)
    {
        HtmlExportDocument document = GetHandler().GetHtmlRenderer(HtmlOptions);
        // The stream is checked before the HTML is formatted, so an unwritable stream fails
        // without doing that work.
        StreamUtilities.ValidateWritable(stream);
        string text = document.Format(RenderOptions.CreateDefault());
        // The final argument keeps the caller's stream open after the writer is disposed. The
        // caller still owns it.
        var writer = new StreamWriter(stream, FormatSettings.Utf8Encoding, 1024, true);
        try
        {
            writer.Write(text);
            writer.Flush();
        }
        finally
        {
            writer.Dispose();
        }
    }
}

internal sealed class FormatSignatureProbe : InstanceLocator<FormatSignatureProbe>
{
    private readonly byte[] defaultTitle = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00 };

    public FormatSignatureProbe()
    {
        // Scans every type in the imaging library's assembly for one struct with a fixed method
        // shape. The constructor throws unless exactly one such struct exists.
        var types = null as IEnumerable<Type>;
        try
        {
            types = GetAssemblyTypes(typeof(SelneNo.Image));
        }
        catch (System.Reflection.ReflectionTypeLoadException e)
        {
            // When some types fail to load, the exception still returns the types that did load,
            // with null entries for the failures. The null check below skips those entries.
            types = e.Types;
        }

        foreach (Type type in types)
        {
            // Only non-public, non-enum value types are candidates.
            if (type == null || !type.IsValueType || type.IsEnum || type.IsPublic)
            {
                continue;
            }

            var signature = new Type[] {
                type, typeof(int), type, typeof(double), type, typeof(string), type
            };

            var methods = type.GetMethods(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            // A candidate must declare exactly one non-public static method. Its seven parameters
            // must match the signature array in order, and it must return the candidate type
            // itself.
            if (methods.Length == 1)
            {
                var parameters = methods[0].GetParameters();

                if (parameters.Length == signature.Length)
                {
                    bool found = true;
                    for (int i = 0; i < parameters.Length; ++i)
                    {
                        if (signature[i] != parameters[i].ParameterType)
                        {
                            found = false;
                            break;
                        }
                    }

                    if (found && methods[0].ReturnType == type)
                    {
                        // Exactly one type must match. A second match throws instead of replacing
                        // the first.
                        if (Instance2 != null)
                        {
                            throw new InvalidOperationException();
                        }

                        // This stores a boxed default value of the matched struct, taken from a
                        // one-element array, so none of its constructors runs.
                        Instance2 = Array.CreateInstance(type, 1).GetValue(0);
                    }
                }
            }
        }

        // Finding no matching type is also an error, so a constructed probe always holds an
        // instance.
        if (Instance2 == null)
        {
            throw new InvalidOperationException();
        }
    }

    internal void InvokeWithArgs<T>(T image, bool addHeader, byte[] data, float scale, int firstValue, int secondValue, string titleText)
    {
        byte[] title;
        if (titleText == null)
        {
            // A null title uses the shared five-byte default array, so that array must not be
            // modified.
            title = defaultTitle;
        }
        else
        {
            title = EncodeText(titleText);
        }
        object[] arguments = new object[] { image, addHeader, data, scale, firstValue, secondValue, title, 1, 1 };
        Instance2.Equals(arguments);
    }
    internal override void CompareWithInstance<T>(T image, bool addHeader, byte[] data)
    {
        InvokeWithArgs<T>(image, addHeader, data, 12f, 241, 46, (string)null);
    }
    internal override byte[] EncodeText(string text)
    {
        return XorEncode(417, text);
    }
}

internal sealed class PageStreamFactory3 : IPageStreamFactory
{
    private readonly string path;

    public PageStreamFactory3(string path)
    {
        this.path = path;
    }

    public Stream CreatePageStream(int pageNumber)
    {
        // The path is a composite format string with the page number as argument {0}, so
        // "out/p{0}.png" becomes "out/p3.png" for page 3.
        var filePath = string.Format(path, pageNumber);
        var folder = Path.GetDirectoryName(filePath);
        // A bare file name has no directory part and is created relative to the current directory.
        if (!string.IsNullOrEmpty(folder))
        {
            PathUtil.EnsureDirectory(folder);
        }
        // File.Create overwrites an existing page file.
        return File.Create(filePath);
    }

    public void ReleasePageStream(int pageNumber, Stream stream)
    {
        // The factory owns the streams it creates and disposes them on release.
        stream.Dispose();
    }
}

internal sealed class HashValueToken : NamedRangeBase
{
    private readonly bool isHashValue;
    public HashValueToken(StringSlice source, string name, bool isHashValue) : base(source, name)
    {
        this.isHashValue = isHashValue;
    }
    public override CssTokenType __ne21344cafc12eb069cfbe3db()
    {
        return CssTokenType.HashToken;
    }
    public bool IsHashValue()
    {
        return isHashValue;
    }
    public override string ToString()
    {
        return StringTable.Lookup(678437037) + GetName();
    }
}

internal sealed class ViewService
{
    private readonly DocumentViewer viewer;

    internal ViewService(DocumentViewer viewer)
    {
        this.viewer = viewer;
    }

    public DocumentViewer GetViewer()
    {
        return this.viewer;
    }

    public void View5(JpgViewOptions options)
    {
        viewer.GetViewer().View(options);
    }
    public void View4(JpgViewOptions options, int[] pageNumbers)
    {
        viewer.GetViewer().View(options, pageNumbers);
    }
    public void View3(PngViewOptions options)
    {
        viewer.GetViewer().View(options);
    }
    public void View2(PngViewOptions options, int[] pageNumbers)
    {
        viewer.GetViewer().View(options, pageNumbers);
    }
    public ViewInfo GetDefaultJpgViewInfo()
    {
        return this.viewer.GetViewer().GetViewInfo(ViewInfoOptions.ForJpgView());
    }
    public ViewInfo GetJpgViewInfo(JpgViewOptions options)
    {
        return this.viewer.GetViewer().GetViewInfo(ViewInfoOptions.FromJpgViewOptions(options));
    }
    public ViewInfo GetDefaultPngViewInfo()
    {
        return this.viewer.GetViewer().GetViewInfo(ViewInfoOptions.ForPngView());
    }
    public ViewInfo GetPngViewInfo(PngViewOptions options)
    {
        return this.viewer.GetViewer().GetViewInfo(ViewInfoOptions.FromPngViewOptions(options));
    }
}

internal static class ArrayInitializer
{
    /// <summary>
    /// The delegate is built once and reused for every call.
    /// </summary>
    private static readonly InitializeArrayHandler initializeArray = new InitializeArrayHandler(RuntimeHelpers.InitializeArray);

    public static void InitializeArray(Array array, RuntimeFieldHandle fieldHandle)
    {
        if (TypeAvailability.IsTypeAvailable())
        {
            _ = System.Reflection.FieldInfo.GetFieldFromHandle(fieldHandle).MetadataToken;
        }

        initializeArray.Invoke(array, fieldHandle);
    }

    private delegate void InitializeArrayHandler(Array array, RuntimeFieldHandle fieldHandle);
}

internal struct FontStretch : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<FontStretch>
{
    public const string Name = "font-stretch";
    /// <summary>
    /// Holds 0 to 11, one value per static instance. default(FontStretch) has value 0 and so equals
    /// Normal.
    /// </summary>
    private readonly byte value;
    private FontStretch(byte value)
    {
        this.value = value;
    }

    public static readonly FontStretch Normal = new FontStretch(0);
    public static readonly FontStretch UltraCondensed = new FontStretch(1);
    public static readonly FontStretch ExtraCondensed = new FontStretch(2);
    public static readonly FontStretch Condensed = new FontStretch(3);
    public static readonly FontStretch SemiCondensed = new FontStretch(4);
    public static readonly FontStretch SemiExpanded = new FontStretch(5);
    public static readonly FontStretch Expanded = new FontStretch(6);
    public static readonly FontStretch ExtraExpanded = new FontStretch(7);
    public static readonly FontStretch UltraExpanded = new FontStretch(8);
    public static readonly FontStretch Wider = new FontStretch(9);
    public static readonly FontStretch Narrower = new FontStretch(10);
    public static readonly FontStretch Inherit = new FontStretch(11);

    public string GetPropertyName()
    {
        return StringTable.Lookup(678540619);
    }
    public bool HasContent()
    {
        return true;
    }
    public ValueKind2 GetValueKind()
    {
        return ValueKind2.Keyword;
    }
    public bool IsInitial()
    {
        return this.value == 0;
    }
    public bool IsRelativeKeyword()
    {
        // Wider, Narrower and Inherit all count as relative here, including Inherit.
        return this.value >= 9 && this.value <= 11;
    }

    public string GetKeyword()
    {
        switch (this.value)
        {
            case 0: return StringTable.Lookup(678474472);
            case 1: return StringTable.Lookup(678577350);
            case 2: return StringTable.Lookup(678577192);
            case 3: return StringTable.Lookup(678577202);
            case 4: return StringTable.Lookup(678577154);
            case 5: return StringTable.Lookup(678577173);
            case 6: return StringTable.Lookup(678577273);
            case 7: return StringTable.Lookup(678577226);
            case 8: return StringTable.Lookup(678577245);
            case 9: return StringTable.Lookup(678468093);
            case 10: return StringTable.Lookup(678468047);
            case 11: return StringTable.Lookup(678467897);
            // Reached only by a value outside 0 to 11, which no static instance holds.
            default: throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678560055),
                                                                               this.value));
        }
    }

    public string Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag(StringTable.Lookup(678540619), GetKeyword(), state);
    }
    public void Serialize(LayoutState state, TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678540619), GetKeyword(), state, writer);
    }

    public bool Equals(FontStretch other)
    {
        return this.value == other.value;
    }
    /// <summary>
    /// Goes through the object overload, so an ITextNode that is not a FontStretch is never equal.
    /// </summary>
    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        return Equals((object)other);
    }
    public override bool Equals(object obj)
    {
        if (Validation.IsNull(obj))
        {
            return false;
        }

        return obj is FontStretch && Equals((FontStretch)obj);
    }
    public override int GetHashCode()
    {
        // The hash comes from the same byte as Equals, so equal values always hash alike.
        return this.value.GetHashCode();
    }

    public static bool operator ==(FontStretch a, FontStretch b)
    {
        return a.Equals(b);
    }
    public static bool operator !=(FontStretch a, FontStretch b)
    {
        return !a.Equals(b);
    }

    public static FontStretch? TryFromKeyword(string value)
    {
        // When TextFlow.jop accepts the input, this returns null before any lowercasing or
        // trimming.
        if (TextFlow.jop(value))
        {
            return null;
        }

        // Matching ignores case and surrounding whitespace, so " Condensed " gives Condensed.
        // Unknown keywords return null.
        string keyword = value.ToLowerInvariant().Trim();
        if (keyword == StringTable.Lookup(678474472)) return Normal;
        if (keyword == StringTable.Lookup(678577350)) return UltraCondensed;
        if (keyword == StringTable.Lookup(678577192)) return ExtraCondensed;
        if (keyword == StringTable.Lookup(678577202)) return Condensed;
        if (keyword == StringTable.Lookup(678577154)) return SemiCondensed;
        if (keyword == StringTable.Lookup(678577173)) return SemiExpanded;
        if (keyword == StringTable.Lookup(678577273)) return Expanded;
        if (keyword == StringTable.Lookup(678577226)) return ExtraExpanded;
        if (keyword == StringTable.Lookup(678577245)) return UltraExpanded;
        if (keyword == StringTable.Lookup(678468093)) return Wider;
        if (keyword == StringTable.Lookup(678468047)) return Narrower;
        if (keyword == StringTable.Lookup(678467897)) return Inherit;
        return null;
    }
}

internal static class CssParser
{
    internal static List<ComponentSource> ParseRuleList(ValueTokenList tokens, RuleCollection errors)
    {
        if (errors == null)
        {
            // A null error sink is replaced, and errors are then added to RuleCollection.Empty.
            errors = RuleCollection.Empty;
        }

        return ParseRuleList(tokens, true, errors);
    }
    internal static List<ComponentSource> ParseStylesheet(CssTokenStream stream, RuleCollection errors)
    {
        if (errors == null)
        {
            errors = RuleCollection.Empty;
        }

        var values = new List<ComponentSource>();
        while (!stream.IsAtEnd())
        {
            var componentValue = stream.Read();
            // A null read ends parsing and keeps the rules gathered so far.
            if (componentValue == null)
            {
                return values;
            }

            // The read is rewound so the consuming method sees the at-keyword or first value
            // itself.
            if (componentValue.GetValueType() == GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.Token && componentValue.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.AtKeywordToken)
            {
                stream.Rewind(1);
                var at = ConsumeAtRule(stream, errors);
                if (at != null)
                {
                    values.Add(at);
                }
            }
            else if (componentValue.GetValueType() != GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.Token || componentValue.GetPreservedToken().__ne21344cafc12eb069cfbe3db() != CssTokenType.WhitespaceToken)
            {
                stream.Rewind(1);
                var rule = ConsumeQualifiedRule(stream, errors);
                if (rule != null)
                {
                    values.Add(rule);
                }
            }
        }
        return values;
    }
    internal static List<ComponentValueItem> ParseComponentValues(ValueTokenList tokens)
    {
        var result = new List<ComponentValueItem>();
        while (!tokens.IsAtEnd())
        {
            var value = ParseComponentValue(tokens);
            if (value != null)
            {
                result.Add(value);
            }
        }
        return result;
    }
    private static List<ComponentSource> ParseRuleList(ValueTokenList tokens, bool topLevel, RuleCollection errors)
    {
        var result = new List<ComponentSource>();
        while (!tokens.IsAtEnd())
        {
            var token = tokens.Read();
            if (token is EndOfInputToken)
            {
                return result;
            }

            if (token is IndentationToken)
            {
                continue;
            }

            // At top level CDO and CDC tokens are dropped. In nested lists they begin a qualified
            // rule.
            if (token.__ne21344cafc12eb069cfbe3db() == CssTokenType.CdcToken || token.__ne21344cafc12eb069cfbe3db() == CssTokenType.CdoToken)
            {
                if (!topLevel)
                {
                    tokens.Rewind(1);
                    var rule = ConsumeQualifiedRule(tokens, errors);
                    if (rule != null)
                    {
                        result.Add(rule);
                    }
                }
            }
            else if (token.__ne21344cafc12eb069cfbe3db() == CssTokenType.AtKeywordToken)
            {
                tokens.Rewind(1);
                var at = ConsumeAtRule(tokens, errors);
                if (at != null)
                {
                    result.Add(at);
                }
            }
            else
            {
                tokens.Rewind(1);
                var rule = ConsumeQualifiedRule(tokens, errors);
                if (rule != null)
                {
                    result.Add(rule);
                }
            }
        }

        return result;
    }

    private static StyleBlock ConsumeQualifiedRule(ValueTokenList tokens, RuleCollection errors)
    {
        var rule = new StyleBlock();
        while (true)
        {
            var token = tokens.Read();
            // Input ending before '{' records an error and drops the whole rule.
            if (token is EndOfInputToken)
            {
                errors.Add(new FileLocation(tokens.Current().GetTarget(), string.Format(StringTable.Lookup(678509795), tokens.Current().__ne21344cafc12eb069cfbe3db(), tokens.Current().ToString())));
                return null;
            }

            if (token.__ne21344cafc12eb069cfbe3db() == CssTokenType.OpeningCurlyBracketToken)
            {
                var block = ConsumeSimpleBlock(tokens);
                rule.SetOpeningToken(block);
                return rule;
            }

            // The token is rewound so ParseComponentValue can consume a nested block or function
            // whole.
            tokens.Rewind(1);
            var componentValue = ParseComponentValue(tokens);
            rule.GetItems().Add(componentValue);
        }
    }
    private static StyleBlock ConsumeQualifiedRule(CssTokenStream stream, RuleCollection errors)
    {
        var rule = new StyleBlock();
        while (!stream.IsAtEnd())
        {
            var componentValue = stream.Read();
            if (componentValue == null)
            {
                errors.Add(new FileLocation(stream.Current().GetTarget(), string.Format(StringTable.Lookup(678509589), stream.Current().GetValueType(), stream.Current().ToString())));
                return null;
            }

            if (componentValue.GetValueType() == GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.SimpleBlock && componentValue.GetSimpleBlock().GetStart().__ne21344cafc12eb069cfbe3db() == CssTokenType.OpeningCurlyBracketToken)
            {
                rule.SetOpeningToken(componentValue.GetSimpleBlock());
                return rule;
            }

            rule.GetItems().Add(componentValue);
        }

        return rule;
    }

    private static BlockLocator ConsumeAtRule(ValueTokenList tokens, RuleCollection errors)
    {
        // The caller must leave the at-keyword as the next token, or this throws.
        var atToken = tokens.Read() as AtKeywordNode;
        if (atToken == null)
        {
            throw new ArgumentException(StringTable.Lookup(678507408));
        }

        // Marks three at-rule names, compared ignoring case, that may end at a semicolon.
        var isDescriptor = atToken.GetName().Equals(StringTable.Lookup(678476935), StringComparison.OrdinalIgnoreCase) || atToken.GetName().Equals(StringTable.Lookup(678507313), StringComparison.OrdinalIgnoreCase) || atToken.GetName().Equals(StringTable.Lookup(678464510), StringComparison.OrdinalIgnoreCase);

        var rule = new BlockLocator(atToken);

        while (true)
        {
            var token = tokens.Read();

            // Unlike a qualified rule, an at-rule cut off by end of input is still returned, with
            // the error recorded.
            if (token is EndOfInputToken)
            {
                errors.Add(new FileLocation(tokens.Current().GetTarget(), string.Format(StringTable.Lookup(678507276), tokens.Current().__ne21344cafc12eb069cfbe3db(), tokens.Current().ToString())));
                return rule;
            }

            if (token.__ne21344cafc12eb069cfbe3db() == CssTokenType.OpeningCurlyBracketToken)
            {
                var block = ConsumeSimpleBlock(tokens);
                rule.SetOpeningBrace(block);
                return rule;
            }

            if (isDescriptor && rule.GetItems() == null && token.__ne21344cafc12eb069cfbe3db() == CssTokenType.SemicolonToken)
            {
                return rule;
            }

            tokens.Rewind(1);
            var value = ParseComponentValue(tokens);
            rule.GetItems().Add(value);
        }
    }
    private static BlockLocator ConsumeAtRule(CssTokenStream stream, RuleCollection errors)
    {
        var atKeyword = stream.Read().GetPreservedToken() as AtKeywordNode;
        if (atKeyword == null)
        {
            throw new ArgumentException(StringTable.Lookup(678507157));
        }

        var isDescriptor = atKeyword.GetName().Equals(StringTable.Lookup(678476935), StringComparison.OrdinalIgnoreCase) || atKeyword.GetName().Equals(StringTable.Lookup(678507313), StringComparison.OrdinalIgnoreCase) || atKeyword.GetName().Equals(StringTable.Lookup(678464510), StringComparison.OrdinalIgnoreCase);

        var rule = new BlockLocator(atKeyword);

        while (true)
        {
            var componentValue = stream.Read();
            if (componentValue == null)
            {
                errors.Add(new FileLocation(stream.Current().GetTarget(), string.Format(StringTable.Lookup(678507016), stream.Current().GetValueType(), stream.Current().ToString())));
                return rule;
            }

            if (componentValue.GetValueType() == GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.SimpleBlock && componentValue.GetSimpleBlock().GetStart().__ne21344cafc12eb069cfbe3db() == CssTokenType.OpeningCurlyBracketToken)
            {
                rule.SetOpeningBrace(componentValue.GetSimpleBlock());
                return rule;
            }

            if (isDescriptor && rule.GetItems() == null && componentValue.GetValueType() == GalnoRas.HtmlCss.Css.Parsing.ComponentValueType.Token && componentValue.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.SemicolonToken)
            {
                return rule;
            }

            rule.GetItems().Add(componentValue);
        }
    }
    private static RangeChain ConsumeSimpleBlock(ValueTokenList tokens)
    {
        // The opening bracket must already be consumed and current, which ParseComponentValue
        // guarantees.
        var start = tokens.Current();
        if (start.__ne21344cafc12eb069cfbe3db() != CssTokenType.OpeningCurlyBracketToken && start.__ne21344cafc12eb069cfbe3db() != CssTokenType.OpeningRoundBracketToken && start.__ne21344cafc12eb069cfbe3db() != CssTokenType.OpeningSquareBracketToken)
        {
            throw new ArgumentException(StringTable.Lookup(678506986));
        }

        var end = GetClosingToken(start.__ne21344cafc12eb069cfbe3db());
        var block = new RangeChain((PunctuatorToken)start);

        while (!tokens.IsAtEnd())
        {
            var token = tokens.Read();
            // Only the closing bracket matching the opener ends the block. Nested brackets are
            // consumed recursively as component values.
            if (token.__ne21344cafc12eb069cfbe3db() == end)
            {
                block.SetEnd((PunctuatorToken)token);
                return block;
            }

            // An unterminated block is returned with no end token set.
            if (token is EndOfInputToken)
            {
                return block;
            }

            tokens.Rewind(1);
            var value = ParseComponentValue(tokens);
            block.GetSegments().Add(value);
        }
        return block;
    }

    internal static ComponentValueItem ParseComponentValue(ValueTokenList tokens)
    {
        var token = tokens.Read();

        // Reads one token. Brackets and functions pull in everything up to their close, and any
        // other token is returned as it is.
        if (token.__ne21344cafc12eb069cfbe3db() == CssTokenType.OpeningCurlyBracketToken || token.__ne21344cafc12eb069cfbe3db() == CssTokenType.OpeningRoundBracketToken || token.__ne21344cafc12eb069cfbe3db() == CssTokenType.OpeningSquareBracketToken)
        {
            return ComponentValueItem.FromSimpleBlock(ConsumeSimpleBlock(tokens));
        }

        if (token.__ne21344cafc12eb069cfbe3db() == CssTokenType.FunctionToken)
        {
            return ComponentValueItem.FromFunctionBlock(ConsumeFunction(tokens));
        }
        else
        {
            return ComponentValueItem.FromPreservedToken(token);
        }
    }
    private static ParenthesizedArguments ConsumeFunction(ValueTokenList tokens)
    {
        // The function token must already be consumed and current.
        var start = tokens.Current() as FunctionNode;
        if (start == null)
        {
            throw new ArgumentException(StringTable.Lookup(678506986));
        }

        var block = new ParenthesizedArguments(start);
        while (!tokens.IsAtEnd())
        {
            var token = tokens.Read();
            // Only ')' closes a function. Other brackets inside start nested blocks.
            if (token.__ne21344cafc12eb069cfbe3db() == CssTokenType.ClosingRoundBracketToken)
            {
                block.SetClosing((PunctuatorToken)token);
                return block;
            }

            if (token is EndOfInputToken)
            {
                return block;
            }

            tokens.Rewind(1);
            var componentValue = ParseComponentValue(tokens);
            block.GetArguments().Add(componentValue);
        }
        return block;
    }
    private static CssTokenType GetClosingToken(CssTokenType tokenType)
    {
        switch (tokenType)
        {
            case CssTokenType.OpeningCurlyBracketToken:
                return CssTokenType.ClosingCurlyBracketToken;
            case CssTokenType.OpeningRoundBracketToken:
                return CssTokenType.ClosingRoundBracketToken;
            case CssTokenType.OpeningSquareBracketToken:
                return CssTokenType.ClosingSquareBracketToken;
            default:
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678506964));
        }
    }
    /// <summary>
    /// Maps both ways between opening and closing brackets. Any other token type throws.
    /// </summary>
    internal static CssTokenType GetMatchingToken(CssTokenType tokenType)
    {
        switch (tokenType)
        {
            case CssTokenType.OpeningCurlyBracketToken:
                return CssTokenType.ClosingCurlyBracketToken;
            case CssTokenType.OpeningRoundBracketToken:
                return CssTokenType.ClosingRoundBracketToken;
            case CssTokenType.OpeningSquareBracketToken:
                return CssTokenType.ClosingSquareBracketToken;
            case CssTokenType.ClosingCurlyBracketToken:
                return CssTokenType.OpeningCurlyBracketToken;
            case CssTokenType.ClosingRoundBracketToken:
                return CssTokenType.OpeningRoundBracketToken;
            case CssTokenType.ClosingSquareBracketToken:
                return CssTokenType.OpeningSquareBracketToken;
            default:
                throw new ArgumentOutOfRangeException(StringTable.Lookup(678506785));
        }
    }
    /// <summary>
    /// True for every token except a function or an opening bracket.
    /// </summary>
    internal static bool IsNonBlockStart(CssTokenType tokenType)
    {
        return !(tokenType == CssTokenType.FunctionToken || tokenType == CssTokenType.OpeningCurlyBracketToken || tokenType == CssTokenType.OpeningRoundBracketToken || tokenType == CssTokenType.OpeningSquareBracketToken);
    }
}

internal sealed class Anchor : ClassRule
{
    private Anchor(string pattern) : base(pattern, string.Empty)
    {
    }

    /// <summary>
    /// The static anchors are shared. The Create methods build a fresh instance for each call
    /// before setting a level.
    /// </summary>
    public static readonly Anchor Before = new Anchor(StringTable.Lookup(678606516));
    public static readonly Anchor After = new Anchor(StringTable.Lookup(678606481));
    public static readonly Anchor Around = new Anchor(StringTable.Lookup(678606587));

    internal static Anchor CreateBefore(int level)
    {
        return new Anchor(StringTable.Lookup(678606516)).SetIntValue(level) as Anchor;
    }
    internal static Anchor CreateAfter(int level)
    {
        return new Anchor(StringTable.Lookup(678606481)).SetIntValue(level) as Anchor;
    }
    internal static Anchor CreateAround(int level)
    {
        return new Anchor(StringTable.Lookup(678606587)).SetIntValue(level) as Anchor;
    }
}

internal abstract class PdfViewRenderer : IFileWriter
{
    private readonly IViewerDocument document;
    protected readonly PdfViewOptions pdfOptions;

    protected internal abstract void RenderPages(int[] pageNumbers, Stream stream);
    protected PdfViewRenderer(IViewerDocument document, PdfViewOptions options)
    {
        if (document == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678677850));
        }
        if (options == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678677847));
        }

        this.document = document;
        this.pdfOptions = options;
    }

    public void WriteFiles(int[] pageNumbers, IFileStreamFactory streamFactory)
    {
        // Stream.Null marks that no stream was obtained. If CreateFileStream throws, nothing is
        // handed back to the factory.
        Stream output = Stream.Null;
        try
        {
            output = streamFactory.CreateFileStream();
            RenderPages(pageNumbers, output);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (GalnoRasViewerException)
        {
            throw;
        }
        catch (Exception exception)
        {
            // Any other failure is wrapped with only its message, so the inner exception and its
            // stack are not kept.
            throw new GalnoRasViewerException(exception.Message);
        }
        finally
        {
            if (output != Stream.Null)
            {
                // Every stream the factory returned is given back to it, whether rendering
                // succeeded or failed.
                streamFactory.ReleaseFileStream(output);
            }
        }
    }

    /// <summary>
    /// The document passed to the constructor must be a T, otherwise this throws
    /// InvalidCastException.
    /// </summary>
    protected T GetOwner<T>() where T : class
    {
        T owner = this.document as T;
        if (owner == null)
        {
            throw new InvalidCastException(StringTable.Lookup(678685705));
        }

        return owner;
    }
}

internal sealed class FileBackedDocument : SignedFile
{
    public FileBackedDocument(string fileName, string password) : base(fileName, password, false)
    {
    }

    public FileBackedDocument(string name, Stream stream, bool createCopy) : base(name, stream, false, createCopy)
    {
    }

    private static readonly DocumentFormat format = DocumentFormat.Djvu2();
    public static bool IsSupported(Stream stream)
    {
        return SignedFile.HasSecondarySignatureStream(stream);
    }
    public static bool IsSupported(string path)
    {
        return SignedFile.HasSecondarySignatureText(path);
    }

    public override DocumentFormat Format()
    {
        return FileBackedDocument.format;
    }

    public override Stream GetName()
    {
        if (isDisposed)
        {
            throw new ObjectDisposedException(StringTable.Lookup(678651346));
        }

        if (stream == null)
        {
            throw new InvalidOperationException(StringTable.Lookup(678651171));
        }

        // Each call moves the shared stream back to the offset held in length, so the caller must
        // read from there. Any earlier reader's position is lost.
        this.stream.Position = length;
        return this.stream;
    }
    public override string GetExtension()
    {
        if (isDisposed)
        {
            throw new ObjectDisposedException(StringTable.Lookup(678651346));
        }

        if (this.path != null)
        {
            return this.path;
        }

        // The Base64 text covers the content from offset length onward. It is computed once and
        // cached, and the position is restored afterwards.
        this.stream.Position = length;
        this.path = DataUriHelper.ToBase64(this.stream, true);
        this.stream.Position = length;
        return this.path;
    }

    public override void SetPassword(string filePath)
    {
        // The path argument is checked before the disposed state, so a bad path reports
        // ArgumentException even on a disposed object.
        if (!PathChecks.ikz(filePath))
        {
            throw new ArgumentException(StringTable.Lookup(678651230), StringTable.Lookup(678651067));
        }

        if (isDisposed)
        {
            throw new ObjectDisposedException(StringTable.Lookup(678651346));
        }

        // File.Create overwrites any existing file at that path.
        using (FileStream fileStream = File.Create(filePath))
        {
            StreamUtilities.CopyStream(GetName(), fileStream, true);
        }
    }
    public override void Dispose()
    {
        // Calling Dispose a second time does nothing.
        if (isDisposed)
        {
            return;
        }

        this.path = null;
        // The stream is disposed only when this object owns it. A stream the caller supplied
        // without ownership stays open.
        if (this.ownsStream)
        {
            this.stream.Dispose();
        }

        this.stream = null;
        this.isDisposed = true;
        // Listeners are notified only after the object is marked disposed.
        this.RaiseDisposed();
    }
}
