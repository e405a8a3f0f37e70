/*
 * Holds four separate pieces of a document converter: an immutable pair of a location string and a
 * CellValueKind, a job that writes an SVG into a word-processing document as one image, a
 * folder-backed key-value store, and CSS parsers for background-size, background-repeat and
 * background-image. The store writes Stream values byte for byte and other objects through
 * BinaryFormatter into ".dat" files under cachePath/cacheSubFolder. Save and TryLoad22 share the
 * key-to-file-name mapping in GetFilePath, and every file is opened through a short retry loop.
 * The CSS parsers pull component values from a CssTokenReader and return null for values they
 * reject; ParseBackgroundImage also records ParseErrors and pushes a closing semicolon back onto
 * the reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;

/// <summary>
/// Immutable pair: both fields are set once in the constructor and are only read back through the
/// two getters.
/// </summary>
internal sealed class ResourceReference
{
    private readonly string location;
    private readonly CellValueKind context;
    internal ResourceReference(string location, CellValueKind context)
    {
        this.location = location;
        this.context = context;
    }

    internal string GetLocation()
    {
        return location;
    }

    internal CellValueKind GetContext()
    {
        return context;
    }
}
internal sealed partial class SvgToWordsConverter : ConversionJob
{
    /// <summary>
    /// Built by PairFileTypes from the types SvgLoader can load and from the word-processing file
    /// types that are not in WordProcessingFileType.ExcludedTargetTypes.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(SvgLoader.CanLoad, GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.WordProcessingFileType>(GalnoRas.Conversion.FileTypes.WordProcessingFileType.ExcludedTargetTypes));
    protected override void WriteOutput(IConvertibleDocument document, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default)
    {
        // The cast throws InvalidCastException if the job is handed a document that is not an
        // SvgDocumentLoader; the result always holds exactly the one inserted image.
        SvgDocumentLoader loader = (SvgDocumentLoader)document;
        ZenbeMex.Document wordDocument = LoaderFactory2.CreateWordDocument();
        ZenbeMex.DocumentBuilder builder = new ZenbeMex.DocumentBuilder(wordDocument);
        // The SVG is placed as one floating image anchored at the top-left of the margins.
        // Negative width and height ask ZenbeMex for the image at 100% scale, and
        // WrapType.None lets it sit over text instead of moving it.
        builder.InsertImage((System.IO.Stream)loader.Content(), ZenbeMex.Drawing.RelativeHorizontalPosition.Margin, 0.0, ZenbeMex.Drawing.RelativeVerticalPosition.Margin, 0.0, -1.0, -1.0, ZenbeMex.Drawing.WrapType.None);
        // Save options come from the job's CreateSaveOptions for the new document, so the output
        // format follows the job's settings rather than anything in the SVG.
        ZenbeMex.Saving.SaveOptions saveOptions = CreateSaveOptions(wordDocument);
        wordDocument.Save(output, saveOptions);
    }

    /// <summary>
    /// Single-page output is never produced for this pairing; every call throws, whatever the page
    /// number.
    /// </summary>
    protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream output, int pageNumber, System.Threading.CancellationToken cancellationToken = default)
    {
        throw new System.NotSupportedException("Saving svg to words page by page is not supported");
    }
}
/// <summary>
/// Each key maps to one file, so a later Save for the same key replaces the earlier value, and
/// distinct keys can share a file when they mangle to the same name.
/// </summary>
internal sealed class FileCache2 : IKeyValueStore
{
    private string cachePath;
    private string cacheSubFolder;
    /// <summary>
    /// With the 50 ms retry step in OpenFile, a file that stays locked is tried three times: the
    /// waits add up to 50, 100 and then 150 ms, and only 150 exceeds this limit, so the third
    /// IOException is rethrown.
    /// </summary>
    private readonly System.TimeSpan maxWaitTime = System.TimeSpan.FromMilliseconds(100);
    /// <summary>
    /// Initializes a new instance of the <see cref="FileCache2"/> class.
    /// </summary>
    /// <param name="cachePath">The cache path.</param>
    /// <exception cref="System.ArgumentNullException">cachePath</exception>
    public FileCache2(string cachePath)
    {
        // With an empty subfolder, Path.Combine returns cachePath unchanged, so files sit directly
        // in cachePath.
        if (cachePath == null)
            throw new System.ArgumentNullException("cachePath");
        SetCachePath(cachePath);
        SetCacheSubFolder(string.Empty);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileCache2" /> class.
    /// </summary>
    /// <param name="cachePath">The cache path.</param>
    /// <param name="cacheSubFolder">The cache subfolder.</param>
    /// <exception cref="System.ArgumentNullException">cachePath
    /// or
    /// cacheSubFolder</exception>
    public FileCache2(string cachePath, string cacheSubFolder)
    {
        if (cachePath == null)
        {
            throw new System.ArgumentNullException("cachePath");
        }
        if (cacheSubFolder == null)
            throw new System.ArgumentNullException("cacheSubFolder");
        SetCachePath(cachePath);
        SetCacheSubFolder(cacheSubFolder);
    }


    /// <summary>
    /// Gets the cache path.
    /// </summary>
    public string GetCachePath()
    {
        return cachePath;
    }
    private void SetCachePath(string value)
    {
        cachePath = value;
    }

    /// <summary>
    /// Gets the cache subfolder.
    /// </summary>
    public string GetCacheSubFolder()
    {
        return cacheSubFolder;
    }
    private void SetCacheSubFolder(string value)
    {
        cacheSubFolder = value;
    }

    /// <summary>
    /// Sets the object.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="value">The value.</param>
    public void Save(string key, object value)
    {
        // A null value returns at once without touching the disk, so an existing file for that key
        // is left as it was.
        Stream stream = default(Stream);
        if (value == null)
            return;

        string filePath = GetFilePath(key);
        // FileMode.Create truncates any earlier file, and FileShare.None blocks other readers and
        // writers until the copy ends.
        if ((((stream = value as Stream) != null)))
            using (FileStream fileStream = OpenFile(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // The source is rewound first so the whole stream is stored even if the caller has
                // already read part of it.
                StreamHelper2.Rewind(stream);
                StreamHelper2.Copy(stream, fileStream);
            }
        else
            using (FileStream fileStream = OpenFile(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // Non-stream values go through BinaryFormatter, so their types must be
                // serializable or Serialize throws and the truncated file stays behind.
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(fileStream, value);
            }
    }

    /// <summary>
    /// Gets the object associated with the specified cache key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="value">The value.</param>
    /// <returns><see langword="true" /> if an instance is found; otherwise, <see langword="false" /></returns>
    public bool TryLoad22<T>(string key, out T value)
    {
        // GetFilePath creates the cache folder even for a lookup, so a miss still leaves the
        // directory in place.
        string filePath = GetFilePath(key);
        if (File.Exists(filePath))
        {
            // Only when T is exactly Stream is the raw file returned, as an open FileStream the
            // caller must dispose; a T such as FileStream takes the deserialization path. When
            // deserialization fails, LoadObject yields null and the method still returns true,
            // with value set to null for reference types; for a value type T, unboxing the null
            // throws.
            value = typeof(T) == typeof(Stream) ? (T)LoadStream(filePath) : (T)LoadObject(filePath);
            return true;
        }

        value = default(T);
        return false;
    }
    /// <summary>
    /// Gets all keys from the cache.
    /// </summary>
    public System.Collections.Generic.IEnumerable<string> EnumerateKeys(string prefix)
    {
        // Unlike GetFilePath, this does not create the folder; a missing folder yields no keys.
        string folder = Path.Combine(GetCachePath(), GetCacheSubFolder());
        if (Directory.Exists(folder))
        {
            // The prefix is matched against the stored file names as given, so it must already be
            // in the mangled form, with '_' where the key had '.'.
            string[] files = Directory.GetFiles(folder, string.Concat(prefix, "*"));
            for (int i = 0; i < files.Length; i++)
            {
                string fileName = Path.GetFileNameWithoutExtension(files[i]);
                // Only the last underscore is turned back into a dot. For example, key "a.b.c" is
                // stored as "a_b_c.dat" and comes back as "a_b.c", and key "my_key" comes back as
                // "my.key".
                int separatorIndex = fileName.LastIndexOf("_", StringComparison.InvariantCultureIgnoreCase);
                System.Text.StringBuilder builder = new System.Text.StringBuilder(fileName);
                if (separatorIndex >= 0)
                    builder[separatorIndex] = '.';

                string key = builder.ToString();
                yield return key;
            }
        }
    }

    /// <summary>
    /// The stream stays open and belongs to the caller; while it is open with FileShare.Read, a
    /// Save for the same key cannot open the file and fails after the retry loop.
    /// </summary>
    private object LoadStream(string filePath)
    {
        FileStream stream = OpenFile(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        return stream;
    }

    /// <summary>
    /// The binder routes every type name to the executing assembly. A SerializationException
    /// becomes null, while IO and other exceptions propagate.
    /// </summary>
    private object LoadObject(string filePath)
    {
        using (FileStream stream = OpenFile(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new ExecutingAssemblyBinder();

            try
            {
                return formatter.Deserialize(stream);
            }
            catch (SerializationException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Characters that Path.GetInvalidFileNameChars reports, which depend on the platform, become
    /// '_', and so does every '.'. For example, "a/b.png" splits into "a" and "b.png", is joined to
    /// "a_b.png", becomes "a_b_png" and ends as "a_b_png.dat".
    /// </summary>
    private string GetFilePath(string key)
    {
        string folder = Path.Combine(GetCachePath(), GetCacheSubFolder());
        string fileName = string.Join("_", key.Split(Path.GetInvalidFileNameChars())).Replace('.', '_');
        string filePath = Path.Combine(folder, fileName + ".dat");
        if (!(Directory.Exists(folder)))
            Directory.CreateDirectory(folder);

        return filePath;
    }


    /// <summary>
    /// Only IOException is retried, and FileNotFoundException counts as one, so opening a missing
    /// file waits through the retries before it fails. Other exceptions, such as
    /// UnauthorizedAccessException, escape on the first attempt.
    /// </summary>
    private FileStream OpenFile(string path, FileMode mode, FileAccess access, FileShare share)
    {
        FileStream stream = null;
        TimeSpan delay = new TimeSpan(0, 0, 0, 0, 50);
        TimeSpan waited = default(TimeSpan);
        while (stream == null)
        {
            try
            {
                stream = File.Open(path, mode, access, share);
            }
            catch (IOException)
            {
                Thread.Sleep(delay);
                waited += delay;
                // A zero maxWaitTime turns off the limit, and the loop then retries for as long as
                // the IOException recurs; the bare throw keeps the original stack trace.
                if (maxWaitTime.Ticks != 0L && waited > maxWaitTime)
                    throw;
            }
        }

        return stream;
    }
    /// <summary>
    /// The serialized assemblyName is ignored, and typeName is resolved only against the executing
    /// assembly's full name; Type.GetType returns null when the type is not there.
    /// </summary>
    private sealed class ExecutingAssemblyBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            string assemblyFullName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
            return Type.GetType(typeName + ", " + assemblyFullName);
        }
    }
}
internal static class BackgroundParser
{
    /// <summary>
    /// Reads one or two values, "auto" or lengths, and leaves any further tokens in the reader.
    /// </summary>
    internal static BackgroundSize2? ParseBackgroundSize(CssTokenReader reader)
    {
        CssValue4 first = CssRuleParser.ParseComponentValue(reader);
        if (first == null)
        {
            return null;
        }

        // The CSS-wide keywords map straight to fixed presets, and a lone !important flag is
        // rejected.
        switch (first.GetKind())
        {
            case CssValue4.ValueKind.Inherit:
                return BackgroundSize2.Preset96;
            case CssValue4.ValueKind.Initial:
                return BackgroundSize2.Preset128;
            case CssValue4.ValueKind.Unset:
                return BackgroundSize2.Preset160;
            case CssValue4.ValueKind.ImportantFlag:
                return null;
        }

        bool firstIsAuto;
        CssLength2 firstLength;
        if (first.GetKind() == CssValue4.ValueKind.Keyword)
        {
            if (first.GetKeyword().Equals("auto", System.StringComparison.OrdinalIgnoreCase))
            {
                firstIsAuto = true;
                firstLength = CssLength2.Auto;
            }
            else
            {
                // A keyword other than "auto" is accepted only if it equals, ignoring case, the
                // text returned by Revision() of Preset64 or of Preset32. Such a keyword is a
                // complete value, and nothing after it is read.
                string keyword = first.GetKeyword();
                BackgroundSize2 preset = BackgroundSize2.Preset64;
                if (keyword.Equals(preset.Revision(), System.StringComparison.OrdinalIgnoreCase))
                {
                    return BackgroundSize2.Preset64;
                }

                preset = BackgroundSize2.Preset32;
                if (keyword.Equals(preset.Revision(), System.StringComparison.OrdinalIgnoreCase))
                {
                    return BackgroundSize2.Preset32;
                }

                return null;
            }
        }
        else if (first.GetKind() == CssValue4.ValueKind.Length)
        {
            firstIsAuto = false;
            firstLength = first.GetLength();
        }
        else
        {
            // Any other value kind is treated as an internal error, not as invalid CSS.
            throw new System.InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'", first.GetKind(), (int)first.GetKind(), "BackgroundRecognizer.TryParseBackgroundSize"));
        }

        // If the declaration ends after the first value, "auto" yields Auto and a length sets only
        // the width.
        reader.ConsumeWhitespace();
        if (reader.IsEndOfDeclaration())
        {
            if (firstIsAuto)
            {
                return BackgroundSize2.Auto;
            }

            return BackgroundSize2.FromWidth(firstLength);
        }

        CssValue4 second = CssRuleParser.ParseComponentValue(reader);
        if (second.IsInvalid())
        {
            return null;
        }

        bool secondIsAuto;
        CssLength2 secondLength;
        if (second.GetKind() == CssValue4.ValueKind.Keyword)
        {
            if (second.GetKeyword().Equals("auto", System.StringComparison.OrdinalIgnoreCase))
            {
                secondIsAuto = true;
                secondLength = CssLength2.Auto;
            }
            else
            {
                return null;
            }
        }
        else if (second.GetKind() == CssValue4.ValueKind.Length)
        {
            secondIsAuto = false;
            secondLength = second.GetLength();
        }
        else
        {
            throw new System.InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'", second.GetKind(), (int)second.GetKind(), "BackgroundRecognizer.TryParseBackgroundSize"));
        }

        // The two values combine as follows: "auto auto" gives Auto, "10px auto" gives
        // FromWidth(10px), "auto 20px" gives FromHeight(20px), and "10px 20px" sets both.
        if (firstIsAuto & secondIsAuto)
        {
            return BackgroundSize2.Auto;
        }

        if (!firstIsAuto & secondIsAuto)
        {
            return BackgroundSize2.FromWidth(firstLength);
        }

        if (firstIsAuto && !secondIsAuto)
        {
            return BackgroundSize2.FromHeight(secondLength);
        }

        return BackgroundSize2.FromWidthAndHeight(firstLength, secondLength);
    }

    /// <summary>
    /// The CSS-wide keywords map to fixed results, lengths and a lone !important are rejected, and
    /// keywords are resolved below.
    /// </summary>
    internal static System.Nullable<BackgroundRepeat2> ParseBackgroundRepeat(CssTokenReader reader)
    {
        CssValue4 first = CssRuleParser.ParseComponentValue(reader);
        if (first == null)
        {
            return null;
        }

        CssValue4 second;
        CssValue4.ValueKind kind = first.GetKind();
        switch (kind)
        {
            case CssValue4.ValueKind.Inherit:
                return new System.Nullable<BackgroundRepeat2>(BackgroundRepeat2.SpaceRepeat);
            case CssValue4.ValueKind.Initial:
                return new System.Nullable<BackgroundRepeat2>(BackgroundRepeat2.RoundRepeat);
            case CssValue4.ValueKind.Unset:
                return new System.Nullable<BackgroundRepeat2>(BackgroundRepeat2.NoRepeat);
            case CssValue4.ValueKind.Length:
                return null;
            case CssValue4.ValueKind.ImportantFlag:
                return null;
            case CssValue4.ValueKind.Keyword:
                // repeat-x and repeat-y are complete one-word values, so the reader is not
                // advanced past them.
                if (first.GetKeyword().Equals("repeat-x", System.StringComparison.OrdinalIgnoreCase))
                {
                    return new System.Nullable<BackgroundRepeat2>(BackgroundRepeat2.RepeatX);
                }

                if (first.GetKeyword().Equals("repeat-y", System.StringComparison.OrdinalIgnoreCase))
                {
                    return new System.Nullable<BackgroundRepeat2>(BackgroundRepeat2.RepeatY);
                }

                System.Nullable<BackgroundRepeat2.BackgroundRepeatStyle> horizontal = ParseRepeatStyle(first.GetKeyword());
                if ((!(horizontal.HasValue)))
                {
                    return null;
                }

                // A single style keyword applies to both axes, so "space" gives Create(Space,
                // Space).
                reader.ConsumeWhitespace();
                if (reader.IsEndOfDeclaration())
                {
                    return new System.Nullable<BackgroundRepeat2>(BackgroundRepeat2.Create(horizontal.Value, horizontal.Value));
                }

                second = CssRuleParser.ParseComponentValue(reader);
                if (second.IsInvalid())
                {
                    return null;
                }

                // A length in second position rejects the whole value, while "repeat no-repeat"
                // yields Create(Repeat, NoRepeat).
                if (second.GetKind() == CssValue4.ValueKind.Length)
                {
                    return null;
                }

                if (second.GetKind() == CssValue4.ValueKind.Keyword)
                {
                    System.Nullable<BackgroundRepeat2.BackgroundRepeatStyle> vertical = ParseRepeatStyle(second.GetKeyword());
                    if ((!(vertical.HasValue)))
                    {
                        return null;
                    }

                    return new System.Nullable<BackgroundRepeat2>(BackgroundRepeat2.Create(horizontal.Value, vertical.Value));
                }

                throw new System.InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'", first.GetKind(), (int)first.GetKind(), "BackgroundRecognizer.TryParseBackgroundRepeat"));
        }

        // Reached only for value kinds that the switch does not list.
        throw new System.InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'", first.GetKind(), (int)first.GetKind(), "BackgroundRecognizer.TryParseBackgroundRepeat"));
    }

    /// <summary>
    /// Matches the four per-axis keywords, ignoring case; anything else, including repeat-x, gives
    /// null.
    /// </summary>
    private static System.Nullable<BackgroundRepeat2.BackgroundRepeatStyle> ParseRepeatStyle(string keyword)
    {
        if (keyword.Equals("repeat", System.StringComparison.OrdinalIgnoreCase))
        {
            return new System.Nullable<BackgroundRepeat2.BackgroundRepeatStyle>(BackgroundRepeat2.BackgroundRepeatStyle.Repeat);
        }

        if (keyword.Equals("space", System.StringComparison.OrdinalIgnoreCase))
        {
            return new System.Nullable<BackgroundRepeat2.BackgroundRepeatStyle>(BackgroundRepeat2.BackgroundRepeatStyle.Space);
        }

        if (keyword.Equals("round", System.StringComparison.OrdinalIgnoreCase))
        {
            return new System.Nullable<BackgroundRepeat2.BackgroundRepeatStyle>(BackgroundRepeat2.BackgroundRepeatStyle.Round);
        }

        if (keyword.Equals("no-repeat", System.StringComparison.OrdinalIgnoreCase))
        {
            return new System.Nullable<BackgroundRepeat2.BackgroundRepeatStyle>(BackgroundRepeat2.BackgroundRepeatStyle.NoRepeat);
        }

        return null;
    }

    /// <summary>
    /// https://www.w3.org/TR/css-backgrounds/#propdef-background-image
    /// Grammar: 
    ///     <bg-image> = <image>#
    /// </summary>
    internal static CssBackgroundImage ParseBackgroundImage(CssTokenReader reader, ItemCollection3 errors)
    {
        // The first component sorts out whole-value forms before the list loop. A missing value or
        // a bare semicolon is an error; a CSS-wide identifier or "none" is returned directly; a
        // url token or a non-token is pushed back for the loop; and any other token is rejected.
        reader.ConsumeWhitespace();
        CssBackgroundImage result;
        ComponentValue item, separator;
        ComponentValue first = reader.ConsumeComponentValue();
        if (first == null)
        {
            errors.Add((IDisplayNamed)new ParseError(reader.Range(), "Value of 'background-image' CSS declaration is completely truncated"));
            return null;
        }

        if (first.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken)
        {
            IShapeProvider token = first.GetPreservedToken();
            if (token.Shape() == CssTokenType.SemicolonToken)
            {
                errors.Add((IDisplayNamed)new ParseError(first.Range(), "Value of 'background-image' CSS declaration is empty"));
                // The semicolon is pushed back so the caller still sees where the declaration
                // ends.
                reader.Reconsume(1);
                return null;
            }

            if (token.Shape() == CssTokenType.IdentToken)
            {
                string name = ((IdentifierToken2)token).GetName();
                if ("none".Equals(name, System.StringComparison.OrdinalIgnoreCase))
                {
                    // "none" maps to CssBackgroundImage.Layered.
                    return CssBackgroundImage.Layered;
                }

                if ("inherit".Equals(name, System.StringComparison.OrdinalIgnoreCase))
                {
                    return CssBackgroundImage.Inherit;
                }

                if ("initial".Equals(name, System.StringComparison.OrdinalIgnoreCase))
                {
                    return CssBackgroundImage.Initial;
                }

                if ("unset".Equals(name, System.StringComparison.OrdinalIgnoreCase))
                {
                    return CssBackgroundImage.Unset;
                }

                errors.Add((IDisplayNamed)new ParseError(first.Range(), string.Format("Value of 'background-image' CSS declaration contains unknown IdentToken '{0}'", name)));
                return null;
            }
            else
            {
                if (token.Shape() != CssTokenType.UrlToken)
                {
                    errors.Add((IDisplayNamed)new ParseError(first.Range(), string.Format("Value of 'background-image' CSS declaration contains token of unsupported type '{0}'", token.Shape())));
                    return null;
                }
                else
                {
                    // The url token is pushed back so the loop below handles the first image the
                    // same way as the later ones.
                    reader.Reconsume(1);
                }
            }
        }
        else
        {
            reader.Reconsume(1);
        }

        // Decoded images go to GetImages and other url strings to GetRawValues; the combined count
        // of the two decides whether a partial result is kept.
        result = new CssBackgroundImage();

        while (!reader.IsExhausted())
        {
            reader.ConsumeWhitespace();
            item = reader.ConsumeComponentValue();
            string url;
            UrlTokenFunction urlToken;
            CallExpression function;
            // When the input runs out where an image was expected, the images gathered so far are
            // still returned, with an error; if none were gathered, the result is null.
            if (item == null)
            {
                if ((result.GetImages().Count > 0) || (result.GetRawValues().Count > 0))
                {
                    errors.Add((IDisplayNamed)new ParseError(reader.Range(), string.Format("Value of 'background-image' CSS declaration is unexpectedly truncated after {0} images", result.GetImages().Count + result.GetRawValues().Count)));
                    return result;
                }
                else
                {
                    errors.Add((IDisplayNamed)new ParseError(reader.Range(), "Value of 'background-image' CSS declaration is unexpectedly truncated and contains no valid images"));
                    return null;
                }
            }

            // A semicolon in an image position, as in "url(a),;", ends the list, and the semicolon
            // is pushed back for the caller.
            if ((item.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken) && (item.GetPreservedToken().Shape() == CssTokenType.SemicolonToken))
            {
                reader.Reconsume(1);
                if ((result.GetImages().Count == 0) && (result.GetRawValues().Count == 0))
                {
                    errors.Add((IDisplayNamed)new ParseError(reader.Range(), "Value of 'background-image' CSS declaration is unexpectedly finished with semicolon token and contains no valid images"));
                    return null;
                }

                return result;
            }
            else if ((item.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken) && (item.GetPreservedToken().Shape() == CssTokenType.UrlToken))
            {
                urlToken = (UrlTokenFunction)item.GetPreservedToken();
                url = urlToken.GetName();
                // An empty url() is logged and skipped, but parsing goes on with the next item.
                if (TextDirectionHelper.IsWhiteSpaceOnly(url))
                {
                    errors.Add((IDisplayNamed)new ParseError(urlToken.Range(), "url() function contains no URL link"));
                }
                else if (url.StartsWith("data:", System.StringComparison.OrdinalIgnoreCase))
                {
                    // Data URIs are decoded at once under a fresh GUID id; content that fails to
                    // decode is logged and skipped, not fatal.
                    Guid imageId = Guid.NewGuid();
                    IDrawingPage image = ImageLoader8.LoadFromDataUri(url, imageId.ToString(), false);
                    if (image == null)
                    {
                        errors.Add((IDisplayNamed)new ParseError(urlToken.Range(), "url() function contains link, that stores base64-encoded image content, but this content is corrupted or invalid"));
                    }
                    else
                    {
                        result.GetImages().Add((FillContent)image);
                    }
                }
                else
                {
                    // Other URLs are kept as plain strings and are not loaded here.
                    result.GetRawValues().Add(url);
                }
            }
            else if (item.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.SimpleBlock)
            {
                // A simple block, unlike the other bad items, discards the whole declaration,
                // including images already collected.
                errors.Add((IDisplayNamed)new ParseError(item.Range(), string.Format("'Simple block' entity '{0}' is an invalid value of 'background-image' CSS declaration", item.ToString())));
                return null;
            }
            else if (item.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.FunctionBlock)
            {
                function = item.GetFunctionBlock();
                // Any function is tried as a gradient; one that is not recognized is logged and
                // skipped.
                IIdentifiable2 gradient = GradientParser.ParseGradientFunction(function, errors);
                if (gradient != null)
                {
                    result.GetImages().Add((FillContent)gradient);
                }
                else
                {
                    errors.Add((IDisplayNamed)new ParseError(function.Range(), string.Format("Value of 'background-image' CSS declaration contains a function '{0}', but it cannot be properly recognized as gradient", function.ToString())));
                }
            }
            else
            {
                errors.Add((IDisplayNamed)new ParseError(item.Range(), string.Format("Value of 'background-image' CSS declaration contains an unexpected token '{0}'", item.ToString())));
            }

            // Each item must be followed by a comma, which continues the list, or a semicolon,
            // which ends it; anything else discards all the items parsed so far.
            reader.ConsumeWhitespace();
            separator = reader.ConsumeComponentValue();
            if (separator == null)
            {
                if ((result.GetImages().Count > 0) || (result.GetRawValues().Count > 0))
                {
                    errors.Add((IDisplayNamed)new ParseError(reader.Range(), string.Format("Value of 'background-image' CSS declaration is unexpectedly truncated after {0} images", result.GetImages().Count + result.GetRawValues().Count)));
                    return result;
                }
                else
                {
                    errors.Add((IDisplayNamed)new ParseError(reader.Range(), "Value of 'background-image' CSS declaration is unexpectedly truncated and contains no valid images"));
                    return null;
                }
            }

            if ((separator.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken) && (separator.GetPreservedToken().Shape() == CssTokenType.SemicolonToken))
            {
                reader.Reconsume(1);
                break;
            }
            else if ((separator.ReadContentType() == GalnoRas.Viewer.HtmlCss.Css.Parsing.ComponentValueType.PreservedToken) && (separator.GetPreservedToken().Shape() == CssTokenType.CommaToken))
            {
                reader.ConsumeWhitespace();
            }
            else
            {
                errors.Add((IDisplayNamed)new ParseError(separator.Range(), string.Format("Comma or semicolon was expected after one bg-image, but instead is '{0}' entity of '{1}' type", separator.ToString(), separator.ReadContentType())));
                return null;
            }
        }

        // Reached after a semicolon or when the reader is exhausted. For example, "url( );" logs
        // the empty URL, stops at the semicolon, holds nothing and so returns null with a second
        // error.
        if ((result.GetImages().Count > 0) || (result.GetRawValues().Count > 0))
        {
            return result;
        }
        else
        {
            errors.Add((IDisplayNamed)new ParseError(reader.Range(), "Semicolon was met and thus value of 'background-image' is ended, but there was no valid images"));
            return null;
        }
    }
}
