// X12
internal sealed partial class HtmlDom2 : ICssValue, System.IEquatable<HtmlDom2>, GalnoRas.Editor.HtmlCss.Resources.IAuxDisposable, System.IDisposable
{
    #region Private and internal fields

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly RootHtmlElement root;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly HeadElement head;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly BodyElement body;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly CssManager cssManager;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Guid instanceId;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly CssTextCollection styleSheets;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.Textual.TextResourceBase> textResources;

    // Image resources that DeduplicateImages took off their elements; Dispose releases them.
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.Images.IImageResource> replacedImages = new System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.Images.IImageResource>();

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool disposed;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private HtmlDocType doctype = HtmlDocType.Html5;

    #endregion

    #region Construction

    // X16
    private HtmlDom2(RootHtmlElement rootElement, HeadElement headElement, BodyElement bodyElement) // X17
    {
        root = rootElement; // X18
        head = headElement; // X19
        body = bodyElement; // X20

        styleSheets = new CssTextCollection(); // X21
        textResources = new System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.Textual.TextResourceBase>(); // X22

        // Create the CSS manager
        cssManager = new CssManager(this, body); // X23

        instanceId = System.Guid.NewGuid(); // X24

        // Runs last, after every field is assigned, so the owner handed to the subtree is fully
        // built.
        DocumentNode2.AssignOwnerSubtree(root, this); // X25
    } // X26

    // X36
    internal static HtmlDom2 Create(RootHtmlElement root) // X37
    {
        if (root == null) { throw new System.ArgumentNullException(nameof(root)); } // X38
        // The first child element must be a HeadElement and the last a BodyElement; otherwise the
        // casts below throw InvalidCastException rather than an argument exception.
        if (!root.HasChildNodes()) { throw new System.ArgumentException("Invalid root - it has no children", nameof(root)); } // X39

        HeadElement headElement; // X40
        BodyElement bodyElement; // X41

        headElement = (HeadElement)root.FirstChildElement(); // X42
        bodyElement = (BodyElement)root.LastChildElement(); // X43

        // Create new instance
        return new HtmlDom2(root, headElement, bodyElement); // X44
    } // X45

    #endregion

    #region Public API

    // X50
    public System.Guid GetInstanceId() // X51
    {
        return instanceId; // X52
    } // X53

    // X55
    public string GetSafeId() // X56
    {
        // Take only the 1st part of a GUID
        char[] chars = instanceId.ToString().Split('-')[0].ToCharArray(); // X57

        // HTML/CSS identifiers can't begin with a digit
        if (char.IsDigit(chars[0])) { chars[0] = 'I'; } // X58

        // The first group of a GUID is 8 hex characters, and a leading digit is replaced, so
        // "3fa85f64" becomes "Ifa85f64". Neither this nor GetInstanceId checks disposal.
        return new string(chars); // X59
    } // X60

    // X61
    internal HtmlDocType GetDoctype() // X62
    {
        EnsureNotDisposed();
        return doctype;
    }

    // X64
    internal void SetDoctype(HtmlDocType value) // X65
    {
        EnsureNotDisposed();
        doctype = value; // X66
    } // X67

    // X68
    internal RootHtmlElement GetRoot() // X69
    {
        EnsureNotDisposed();
        return root;
    }

    // X70
    internal HeadElement GetHead() // X71
    {
        EnsureNotDisposed();
        return head;
    }

    // X72
    internal BodyElement GetBody() // X73
    {
        EnsureNotDisposed();
        return body;
    }

    /// <summary>
    /// Checks whether the body starts with the 'main' element
    /// </summary>
    // X76
    internal bool HasSpecialBody() => GetBody().FirstChildElement() is MainElement; // X77

    // X78
    internal CssManager GetCssManager() // X79
    {
        EnsureNotDisposed();
        return cssManager;
    }

    // X80
    internal CssTextCollection GetRuleSets() // X81
    {
        EnsureNotDisposed();
        return styleSheets;
    }

    // X82
    internal System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.Textual.TextResourceBase> GetTextResources() // X83
    {
        EnsureNotDisposed();
        return textResources;
    }

    // X84
    internal System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.Textual.CssText> GetCssTexts() // X85
    {
        EnsureNotDisposed();

        // Prepare all CSS
        var cssTexts = new System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.Textual.CssText>(); // X86
        foreach (var resource in textResources) // X87
        { // X88
            // Only CssText entries are returned, in textResources order; other text resources are
            // skipped.
            if (resource is not GalnoRas.Editor.HtmlCss.Resources.Textual.CssText cssText) { continue; } // X89

            cssTexts.Add(cssText); // X90
        } // X91
        return cssTexts; // X92
    } // X93

    // X94
    internal System.Collections.Generic.List<DocumentNode2> GetElements() // X95
    {
        EnsureNotDisposed();
        return root.GetDescendantElements();
    }

    /// <summary>
    /// Shortcut for serialization into a string
    /// </summary>
    // X98
    public string ToCssString(IStringAttributes serializationOptions) // X99
    {
        EnsureNotDisposed();
        if (serializationOptions == null) { throw new System.ArgumentNullException(nameof(serializationOptions)); } // X100

        var builder = StringBuilderPool.Acquire(); // X101
        using (var writer = new System.IO.StringWriter(builder)) // X102
        {
            WriteCss(serializationOptions, writer); // X103
        }

        // The writer writes straight into the pooled builder; the text is read after the writer is
        // closed, and the builder goes back to the pool in the same call.
        return StringBuilderPool.GetStringAndRelease(builder); // X104
    } // X105

    // X106
    internal void SaveWithResources(string htmlFilePath) // X107
    {
        EnsureNotDisposed();
        if (htmlFilePath == null) { throw new System.ArgumentNullException(nameof(htmlFilePath)); } // X108
        if (TextDirectionAlt.IsNullOrBlank(htmlFilePath)) { throw new System.ArgumentException("Path cannot be empty", nameof(htmlFilePath)); } // X109
        if (PathValidator2.IsValidPath(htmlFilePath) == false) // X110
        { // X111
            throw new System.ArgumentException("Specified path contains illegal characters or is too long and thus is invalid", nameof(htmlFilePath)); // X112
        }

        // File sample: c:\Somefolder\MyPage.html
        var fileName = System.IO.Path.GetFileNameWithoutExtension(htmlFilePath); // X113

        // Sample: c:\Somefolder\
        var directory = System.IO.Path.GetDirectoryName(htmlFilePath); // X114
        // GetDirectoryName returns null for a root such as "c:\". For a bare file name it returns
        // an empty string, so the resources folder lands in the current directory.
        if (directory == null) { throw new System.ArgumentException("Cannot obtain directory name from specified path", nameof(htmlFilePath)); } // X115

        // Sample: MyPage_resources
        var resourcesFolderName = string.Format("{0}{1}", fileName, "_resources"); // X116

        // Sample: c:\Somefolder\MyPage_resources\
        var resourcesFolder = System.IO.Path.Combine(directory, resourcesFolderName); // X117
        // Example: c:\Somefolder\MyPage.html gives c:\Somefolder\MyPage_resources. An existing
        // folder is reused as it is.
        if (System.IO.Directory.Exists(resourcesFolder) == false) { System.IO.Directory.CreateDirectory(resourcesFolder); } // X118

        // Save with defaults
        SaveHtml(htmlFilePath, resourcesFolder); // X119
    } // X120

    // X121
    internal void SaveHtml(string htmlFilePath, string resourcesFolder) // X122
    {
        EnsureNotDisposed();
        if (htmlFilePath == null) { throw new System.ArgumentNullException(nameof(htmlFilePath)); } // X123
        if (TextDirectionAlt.IsNullOrBlank(htmlFilePath)) { throw new System.ArgumentException("Path cannot be empty", nameof(htmlFilePath)); } // X124
        if (PathValidator2.IsValidPath(htmlFilePath) == false) { throw new System.ArgumentException("Specified path for HTML file is invalid", nameof(htmlFilePath)); } // X125

        if (resourcesFolder == null) { throw new System.ArgumentNullException(nameof(resourcesFolder)); } // X126
        if (TextDirectionAlt.IsNullOrBlank(resourcesFolder)) { throw new System.ArgumentException("Resource folder cannot be empty", nameof(resourcesFolder)); } // X127
        if (PathValidator2.IsValidPath(resourcesFolder) == false) { throw new System.ArgumentException("Specified path for resource folder is invalid", nameof(resourcesFolder)); } // X128

        // Compare html folder vs resources folder to find out relative path
        var htmlFolder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(htmlFilePath).TrimEnd('\\', '/')); // X129
        // Trailing separators are trimmed so "c:\a\b\" and "c:\a\b" compare equal with the HTML
        // folder.
        var resourcesPath = System.IO.Path.GetFullPath(resourcesFolder).TrimEnd('\\', '/'); // X130

        // Example: resources_folder
        string relativePath; // X131
        // Compared case-insensitively, as Windows paths are. The child-folder branch cuts
        // htmlFolder off by its length, so it relies on resourcesPath starting with htmlFolder.
        if (htmlFolder.Equals(resourcesPath, System.StringComparison.OrdinalIgnoreCase)) // X132
        { // X133
            // HTML is: c:/folder/folder/sample.html
            // Resources are in: c:/folder/folder/
            relativePath = string.Empty; // X134
        } // X135
        else if (PathValidator2.IsParentPath(htmlFolder, resourcesPath)) // resources could be one level higher, or lower; let's check if resource path starts with HTML path // X136
        { // X137
            // HTML is: c:/folder/folder/sample.html
            // Resources are in: c:/folder/folder/resources_folder/
            relativePath = resourcesPath.Substring(htmlFolder.Length).TrimStart('\\') + "\\"; // X138
        } // X139
        else // totally different top-level location! // X140
        { // X141
            // HTML is: c:/folder/folder/sample.html
            // Resources are in: c:/folder2/folder3/
            relativePath = resourcesPath + "\\"; // X142
        } // X143

        // Backslashes become forward slashes so the path works as a URL in the HTML. Example: HTML
        // in c:\a\b\, resources in c:\a\b\res gives "res/"; resources in c:\x\y gives "c:/x/y/";
        // resources in c:\a\b gives an empty path, so resources are referenced by bare file name.
        relativePath = relativePath.Replace('\\', '/'); // X144

        var settings = new HtmlSerializerSettings(); // X145
        // CSS images and fonts get an empty path because SaveResources writes them into the same
        // folder as the stylesheet that references them, so a bare file name resolves. Images and
        // stylesheets are referenced from the HTML file, so they get the path from the HTML folder
        // to the resources folder.
        settings.SetEmbedCssImages(false); // X146
        settings.SetCssImagesPath(string.Empty); // X147

        settings.SetEmbedCssFonts(false); // X148
        settings.SetCssFontsPath(string.Empty); // X149

        settings.SetEmbedImages(false); // X150
        settings.SetImagesPath(relativePath); // X151

        settings.SetEmbedStylesheets(false); // X152
        settings.SetStylesheetsPath(relativePath); // X153

        settings.SetCssQuoteType(GalnoRas.Editor.HtmlCss.Serialization.QuoteType.SingleQuote); // X154
        settings.SetAttributeQuoteType(GalnoRas.Editor.HtmlCss.Serialization.QuoteType.DoubleQuote); // X155
        settings.SetTagCase(GalnoRas.Editor.HtmlCss.Serialization.TagRenderingCase.UpperCase); // X156
        settings.SetIndentOutput(true); // X157
        settings.SetSelfClosingTags(false); // X158

        // Only the resources folder is created, so the folder of the HTML file must already exist.
        // An existing HTML file is overwritten.
        using (var writer = new System.IO.StreamWriter(htmlFilePath, false)) // X159
        {
            WriteCss(settings, writer); // X160
        }

        // Created after the HTML is written, so a failed HTML write leaves no new folder behind.
        if (System.IO.Directory.Exists(resourcesPath) == false) // X161
        { // X162
            System.IO.Directory.CreateDirectory(resourcesPath); // X163
        }

        // The caller's resourcesFolder is passed, not the full path; a relative value resolves
        // against the current directory in both places.
        SaveResources(resourcesFolder, settings); // X164
    } // X165

    /// <summary>
    /// Gets list of all images in this whole document
    /// </summary>
    internal System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.Images.IImageResource> GetImageResources() // X168
    {
        EnsureNotDisposed();

        var images = new System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.Images.IImageResource>(); // X169

        var imageElements = GetRoot().FindByElementName("img").ConvertAll(node => new ImageElement3(node)); // X170

        foreach (var imageElement in imageElements) // X171
        { // X172
            if (imageElement.GetImageResource() == null) { continue; } // X173

            // Store this resource reference
            if (images.Exists(existing => ReferenceEquals(existing, imageElement.GetImageResource())) == false) // X174
            { // X175
                // img resources are deduplicated by reference, but CSS images below are added
                // without a check, so the list can repeat an entry.
                images.Add(imageElement.GetImageResource()); // X176
            }
        } // X177

        // Take CSS rules which could contain backgrounds
        if (GetRuleSets() == null || GetRuleSets().Count == 0) { return images; } // X178

        // Only top-level style rules are scanned; rules of other types add no images here.
        foreach (var styleSheet in GetRuleSets()) // X179
        { // X180
            if (styleSheet == null) { continue; } // X181

            foreach (var rule in styleSheet) // X182
            { // X183
                // Take style which contains some resources
                if (rule is StyleEntry styleEntry) // X184
                { // X185
                    foreach (var declaration in styleEntry.GetDeclarations()) // X186
                    { // X187
                        // X189
                        // List-style image
                        if (declaration is ListStyleImage2 listStyleImage && listStyleImage.GetImage() != null) // X190
                        {
                            images.Add(listStyleImage.GetImage()); // X192
                        } // X193
                        // List-style
                        else if (declaration is ListStyleProperty listStyle && listStyle.GetListStyleImage().GetImage() != null) // X194
                        {
                            images.Add(listStyle.GetListStyleImage().GetImage()); // X196
                        } // X197
                        // Background images
                        else if (declaration is BackgroundImageValue backgroundImages) // X198
                        {
                            foreach (var image in backgroundImages.GetImages()) // X200
                            {
                                // Store this resource reference
                                if (image is GalnoRas.Editor.HtmlCss.Resources.Images.IImageResource imageResource) { images.Add(imageResource); } // X201
                            }
                        } // X203
                        // Background
                        else if (declaration is BackgroundProperty background) // X204
                        {
                            foreach (var image in background.GetImage().GetImages()) // X206
                            {
                                // Store this resource reference
                                if (image is GalnoRas.Editor.HtmlCss.Resources.Images.IImageResource imageResource) { images.Add(imageResource); } // X207
                            }
                        } // X209
                    } // X212
                } // X213
            } // X214
        } // X215

        return images; // X219
    } // X220

    /// <summary>
    /// Gets list of all fonts in this whole document
    /// </summary>
    internal System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.Fonts.FontResourceBase> GetFontResources() // X223
    {
        EnsureNotDisposed();

        var fonts = new System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.Fonts.FontResourceBase>(); // X224

        // Take CSS rules where fonts could be declared
        if (GetRuleSets() == null || GetRuleSets().Count == 0) { return fonts; } // X225

        foreach (var styleSheet in GetRuleSets()) // X226
        { // X227
            if (styleSheet == null) { continue; } // X228

            foreach (var rule in styleSheet) // X229
            { // X230
                // Take font-face
                if (rule is not CssFontFace fontFace) { continue; } // X231

                foreach (var font in fontFace.GetFontResources()) { fonts.Add(font); } // X232
            }
        } // X234

        return fonts; // X235
    } // X236

    /// <summary>
    /// Gets list of all audio in this whole document
    /// </summary>
    internal System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.Audio.Mp3Audio> GetAudioResources() // X237
    {
        EnsureNotDisposed();

        var audios = new System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.Audio.Mp3Audio>(); // X238

        var audioElements = GetRoot().FindByElementName("audio").ConvertAll(node => new AudioElement2(node)); // X239

        foreach (var audioElement in audioElements) // X240
        { // X241
            if (audioElement.GetAudioFile() == null) { continue; } // X242

            // Store this resource reference - but only if there is no same audio there
            if (audios.Exists(existing => existing.Equals(audioElement.GetAudioFile())) == false) // X243
            { // X244
                // Audio is deduplicated with Equals, unlike img resources, which use reference
                // identity.
                audios.Add(audioElement.GetAudioFile()); // X245
            }
        } // X246

        return audios; // X248
    } // X249

    // X250
    internal System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.IHtmlResource> GetHtmlResources(string relativePath) // X251
    {
        EnsureNotDisposed();

        var resources = new System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.IHtmlResource>(); // X252
        resources.AddRange(GetImageResources()); // X253
        resources.AddRange(GetFontResources()); // X254
        resources.AddRange(GetAudioResources()); // X255

        // Prepare all CSS
        foreach (var styleSheet in GetRuleSets()) // X256
        { // X257
            if (styleSheet == null) { continue; } // X258

            // Each stylesheet is serialized with relativePath for its images and fonts, because it
            // is returned as a standalone CSS document. Images, fonts and audio come first in the
            // list, stylesheets last.
            var settings = new HtmlSerializerSettings(); // X259
            settings.SetEmbedCssImages(false); // X260
            settings.SetEmbedCssFonts(false); // X261

            // Save the main CSS using different relative path
            settings.SetCssImagesPath(relativePath); // X262
            settings.SetCssFontsPath(relativePath); // X263

            // Serialize it to CSS string
            string cssContent; // X264
            cssContent = styleSheet.ToCssString(settings); // X265

            // Wrap it into CSS document
            var cssText = new GalnoRas.Editor.HtmlCss.Resources.Textual.CssText(styleSheet.GetName(), cssContent, System.Text.Encoding.UTF8); // X266

            // Store it
            resources.Add(cssText); // X267
        } // X268

        return resources; // X269
    } // X270

    // X271
    internal void SaveResources(string folder, HtmlSerializerSettings settings) // X272
    {
        EnsureNotDisposed();

        // Get various resources in this tree.
        foreach (var image in GetImageResources()) // X273
        { // X274
            if (image == null) { continue; } // X275

            // Images come from both img elements and CSS, and CSS images are not deduplicated, so
            // one resource can be saved more than once under the same file name.
            image.Save(System.IO.Path.Combine(folder, image.FilenameWithExtension)); // X276
        }

        // Prepare all CSS
        if (GetRuleSets() == null || GetRuleSets().Count == 0) { return; } // X277

        // With no stylesheets the method has already returned above, so text resources and audio
        // are written only when at least one stylesheet exists.
        foreach (var textResource in GetTextResources()) { textResource.Save(System.IO.Path.Combine(folder, textResource.FilenameWithExtension)); } // X278
        foreach (var audio in GetAudioResources()) { audio.Save(System.IO.Path.Combine(folder, audio.FilenameWithExtension)); } // X279

        foreach (var styleSheet in GetRuleSets()) // X280
        { // X281
            if (styleSheet == null) { continue; } // X282

            // The first matching case wins, so a rule matching several case types is handled by
            // the earliest one.
            foreach (var rule in styleSheet) // X283
            { // X284
                // Export the resources which the rule references into the folder
                switch (rule) // X285
                { // X286
                    // Fonts
                    case CssFontFace fontFace: // X287
                        // X288
                        ResourceExporter.ExportFonts(fontFace, folder); // X289
                        break; // X290

                    case FontFaceRule3 fontFaceRule: // X291
                        // X293
                        ResourceExporter.ExportPresentationImages(fontFaceRule, folder); // X294
                        break; // X295

                    case StyleEntry styleEntry: // X296
                        // X298
                        ResourceExporter.ExportDocumentImages(styleEntry.GetDeclarations(), folder); // X299
                        break; // X300

                    case CompositeNode2 compositeNode: // X301
                        // X303
                        ResourceExporter.ExportAllResources(compositeNode, folder); // X304
                        break; // X305

                    // Rules without resources - nothing to export
                    case CharsetParameter: // X306
                    case NamespaceRule: // X307
                    case PageSelector: // X308
                        // X309
                        break; // X311

                    // Unknown type
                    default: // X312
                        // Any new CSS rule type needs a case here. The throw happens after earlier
                        // files were already written, leaving a partial save.
                        throw new System.InvalidOperationException("Unknown type of the CSS rule detected: " + rule.GetType()); // X313
                }
            }

            // Serialize CSS document
            using (var writer = new System.IO.StreamWriter(System.IO.Path.Combine(folder, styleSheet.GetName()), false)) // X314
            {
                // Written after the rule resources are exported, under the stylesheet's own name
                // and with the same settings as the HTML, replacing any existing file of that
                // name.
                styleSheet.WriteCss(settings, writer); // X315
            }
        } // X318
    } // X326

    // X327
    internal int DeduplicateImages() // X328
    {
        // Compares every pair of img elements, so the cost grows with the square of their count.
        // There is no disposal check of its own; GetRoot throws once disposed.
        var imageElements = GetRoot().FindByElementName("img").ConvertAll(node => new ImageElement3(node)); // X329
        imageElements.RemoveAll(element => element.GetImageResource() == null); // X330

        var replacedIndexes = new System.Collections.Generic.HashSet<int>(); // X331

        for (var i = 0; i < imageElements.Count; i++) // X332
        { // X333
            // An element already repointed shares its resource with an earlier original, so it is
            // not used as an original itself.
            if (replacedIndexes.Contains(i)) { continue; } // X334

            var original = imageElements[i]; // X335
            for (var j = i + 1; j < imageElements.Count; j++) // X336
            { // X337
                if (replacedIndexes.Contains(j)) { continue; } // X338

                var candidate = imageElements[j]; // X339
                if (ImageResourceComparer.AreImagesEqual(original.GetImageResource(), candidate.GetImageResource()) == false) { continue; } // X340

                replacedIndexes.Add(j); // X341
                if (!ReferenceEquals(candidate.GetImageResource(), original.GetImageResource())) { replacedImages.Add(candidate.GetImageResource()); }
                candidate.ClearImageResource(); // X342
                candidate.SetImageResource(original.GetImageResource()); // X343
            } // X344
        }

        // Counts repointed elements, not distinct images. Example: img elements A, B, A2, A3 where
        // A2 and A3 equal A gives 2.
        return replacedIndexes.Count; // X346
    } // X347

    #endregion

    #region Equality check

    // X365
    public bool Equals(HtmlDom2 other) => ReferenceEquals(this, other); // X366

    // X368
    public override bool Equals(object obj) // X369
    {
        if (ReferenceEquals(null, obj)) { return false; } // X370
        if (ReferenceEquals(this, obj)) { return true; } // X371

        return obj is HtmlDom2 other && Equals(other); // X372
    } // X373

    // X374
    public static bool operator ==(HtmlDom2 left, HtmlDom2 right) => ReferenceEquals(left, right); // X375
    public static bool operator !=(HtmlDom2 left, HtmlDom2 right) => !ReferenceEquals(left, right);
    /// <summary>
    /// The hash uses the instance id, which is fixed per instance and still readable after Dispose,
    /// so it stays stable; equal references always give equal hashes.
    /// </summary>
    public override int GetHashCode() => GetInstanceId().GetHashCode();

    // X379
    public static OperationResult CompareDoms(HtmlDom2 first, HtmlDom2 second) // X380
    {
        if (ReferenceEquals(first, second)) { return OperationResult.Success; } // X381
        if (first == null || second == null) { return new OperationResult("One of the HtmlDom instances is NULL"); } // X382
        // GetDoctype and GetRoot throw ObjectDisposedException if either instance is disposed.
        // Only the first difference found is reported.
        if (first.GetDoctype() != second.GetDoctype()) { return new OperationResult("HtmlDom instances have different DOCTYPE"); } // X383

        return CompareElements(first.GetRoot(), second.GetRoot()); // X384
    } // X391

    // X392
    private static OperationResult CompareElements(DocumentNode2 first, DocumentNode2 second) // X393
    {
        if (ReferenceEquals(first, second)) { return OperationResult.Success; } // X394
        if (first == null || second == null) { return new OperationResult("One of the ElementBase instances is NULL"); } // X395

        // Types should be equal
        if (first.GetType() != second.GetType()) // X396
        { // X397
            // Types are checked first, so the casts of second below cannot fail.
            return new OperationResult($"ElementBase instances are of different types. First is '{first.GetType().FullName}', while second is '{second.GetType().FullName}'"); // X398
        }

        // Special case for pseudo-elements
        if (first is NamedItem2 firstPseudo) // X401
        { // X402
            var secondPseudo = (NamedItem2)second; // X403
            if (firstPseudo.Equals(secondPseudo)) { return OperationResult.Success; } // X404

            return new OperationResult($"Pseudo-elements '{firstPseudo.GetType().FullName}' are not equal. First text content: '{firstPseudo.GetName3()}'. Second text content: '{secondPseudo.GetName3()}'"); // X405
        }

        // Specific case for "normal" elements
        if (first is not DocumentNode) { throw new System.InvalidOperationException($"Internal error - specified ElementBase inheritors are of unexpected type '{first.GetType().FullName}'"); } // X409
        var firstNode = (DocumentNode)first; // X410
        var secondNode = (DocumentNode)second; // X411

        // Named with no prefixes - just compare names
        // We don't compare prefixes here since for attributed names we need to compare full names, not just names
        if (string.Equals(firstNode.GetName2(), secondNode.GetName2(), System.StringComparison.Ordinal) == false) // X412
        { // X413
            return new OperationResult($"Different HTML element names; 1st is '{firstNode.GetName2()}', while 2nd is '{secondNode.GetName2()}'"); // X414
        }

        if (firstNode is IFilterMatcher matcher) // X415
        { // X416
            // Check equality of attributes
            if (matcher.EqualsElement(secondNode) == false) // X417
            { // X418
                return new OperationResult($"Elements '{firstNode.GetName2()}' implement IEquatableElement, and equality check has failed. 1st attributes: '{firstNode.GetContext().ToCssString(new HtmlSerializerSettings())}', 2nd attributes; '{secondNode.GetContext().ToCssString(new HtmlSerializerSettings())}'."); // X419
            }
        } // X420
        else // X421
        { // X422
            // Check equality of attributes
            if (NamedItemCollection2.AreEqual(firstNode.GetContext(), secondNode.GetContext()) == false) // X423
            { // X424
                return new OperationResult($"Elements '{firstNode.GetName2()}' have unequal attributes. 1st attributes: '{firstNode.GetContext().ToCssString(new HtmlSerializerSettings())}', 2nd attributes; '{secondNode.GetContext().ToCssString(new HtmlSerializerSettings())}'."); // X425
            }
        }

        // Element-specific check (or, more precise, check specific for element ancestors)
        switch (firstNode) // X426
        { // X427
            // Void element - nothing special
            case HtmlElementBase: // X428
                // X429
                return OperationResult.Success; // X431

            // Text element
            case TextAccumulator textElement: // X432
                // X433
                var firstText = textElement.GetText(); // X434
                var secondText = ((TextAccumulator)secondNode).GetText(); // X435

                // Compared ordinally, so differences in case or whitespace count as unequal.
                if (string.Equals(firstText, secondText, System.StringComparison.Ordinal) == false) // X436
                { // X437
                    return new OperationResult($"Text elements '{textElement.GetName2()}' have different textual content; 1st is '{firstText}', while 2nd is '{secondText}'"); // X438
                }
                return OperationResult.Success; // X440

            // Element with children: all other elements; check inner children
            case ElementNode4 container: // X441
                // X443
                var firstChildren = container.GetChildNodes(); // X444
                var secondChildren = ((ElementNode4)secondNode).GetChildNodes(); // X445
                // Children are compared pairwise in order only after the counts match, so GetAt
                // never runs past the end of the second list.
                if (container.GetChildCount() != ((ElementNode4)secondNode).GetChildCount()) // X446
                { // X447
                    return new OperationResult($"Number of children elements is unequal for '{firstNode.GetName2()}' element: 1st has {container.GetChildCount()} children ({firstChildren.ToShortString()}), while 2nd - {((ElementNode4)secondNode).GetChildCount()} ({secondChildren.ToShortString()}).");
                }

                for (var index = 0; index < container.GetChildCount(); index++) // X448
                { // X449
                    var firstChild = firstChildren.GetAt(index); // X450
                    var secondChild = secondChildren.GetAt(index); // X451
                    var result = CompareElements(firstChild, secondChild); // X452
                    // Stops at the first failing child and returns its message unchanged.
                    if (!(bool)result) { return result; } // X454
                } // X455
                return OperationResult.Success; // X457
            // The first matching case wins, so an element matching HtmlElementBase never has its
            // text or children compared.
            default: // X458
                throw new System.InvalidOperationException($"Internal error - specified HtmlElementBase inheritors are of unexpected type '{first.GetType().FullName}'"); // X459
        }
    } // X466

    #endregion
    #region IDisposable

    // X260
    public void Dispose()
    {
        if (disposed) { return; }

        // At first dispose resources collections
        if (!SequenceUtilities.IsNullOrEmpty(textResources)) { foreach (var resource in textResources) { resource.Dispose(); } }

        // Then dispose resources, attached to CSS rules
        if (!SequenceUtilities.IsNullOrEmpty(styleSheets))
        {
            foreach (var styleSheet in styleSheets)
            {
                if (styleSheet is null) { continue; }

                foreach (var cssRule in styleSheet)
                {
                    switch (cssRule)
                    {
                        // Fonts declared in the font-face rule
                        case CssFontFace fontFace:
                            // X375
                            foreach (var font in fontFace.GetFontResources()) { font.Dispose(); }
                            break;

                        // If we have embedded image now - release it
                        case StyleEntry styleEntry:
                            // X387
                            foreach (var declaration in styleEntry.GetDeclarations())
                            {
                                // List-style image
                                if (declaration is ListStyleImage2 listStyleImage && listStyleImage.GetImage() != null) // X388
                                {
                                    listStyleImage.GetImage().Dispose(); // X389
                                }
                                // List-style
                                else if (declaration is ListStyleProperty listStyle && listStyle.GetListStyleImage().GetImage() != null) // X355
                                {
                                    listStyle.GetListStyleImage().GetImage().Dispose(); // X356
                                }
                                // Background images
                                else if (declaration is BackgroundImageValue backgroundImages) // X390
                                {
                                    foreach (var image in backgroundImages.GetImages())
                                    {
                                        // Release image
                                        if (image is GalnoRas.Editor.HtmlCss.Resources.Images.IImageResource imageResource) { imageResource.Dispose(); } // X391
                                    }
                                }
                                // Background
                                else if (declaration is BackgroundProperty background) // X392
                                {
                                    foreach (var image in background.GetImage().GetImages())
                                    {
                                        // Release image
                                        if (image is GalnoRas.Editor.HtmlCss.Resources.Images.IImageResource imageResource) { imageResource.Dispose(); } // X353
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        foreach (var imageElement in GetRoot().FindByElementName("img").ConvertAll(node => new ImageElement3(node)))
        {
            if (imageElement.GetImageResource() != null)
            {
                imageElement.GetImageResource().Dispose(); // X354
                // The img element's reference is cleared after disposing; audio elements keep
                // theirs.
                imageElement.ClearImageResource();
            }
        }

        foreach (var image in replacedImages) { image.Dispose(); }

        foreach (var audioElement in GetRoot().FindByElementName("audio").ConvertAll(node => new AudioElement2(node)))
        {
            if (audioElement.GetAudioFile() != null)
            {
                audioElement.GetAudioFile().Dispose();
            }
        }

        // The flag is set only after every release above, because GetRoot checks it and would
        // throw if it were set first. If any resource's Dispose throws, the flag stays false and a
        // later call walks everything again.
        disposed = true; // X357
        // Raised after the flag is set, so handlers already see IsDisposed as true. A second
        // Dispose returns early and does not raise it again.
        Disposed?.Invoke(this, System.EventArgs.Empty); // X358
    }

    // X392
    private void EnsureNotDisposed()
    {
        // Every accessor that reads state calls this first, so use after Dispose fails with
        // ObjectDisposedException.
        if (disposed) // X393
        { // X394
            throw new System.ObjectDisposedException("HtmlDom"); // X395
        }
    } // X397

    /// <summary>
    /// Gets whether the component was disposed
    /// </summary>
    // X398
    public bool IsDisposed
    {
        // Reads the flag directly, so it never throws.
        get { return disposed; } // X404
    }

    // X540
    public event System.EventHandler Disposed; // X541


    #endregion
}
