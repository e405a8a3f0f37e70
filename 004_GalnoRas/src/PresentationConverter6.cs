/*
 * Loads presentation archives through Aspose.Slides and reports on them. LoadDocument first checks
 * whether the source is password protected, which IsEnabled caches. It then builds load options
 * from the conversion settings, loads the document and applies font substitutions. Other members
 * read the loaded document for slide counts, document info and embedded OLE files. These require
 * LoadDocument to have run first.
 */
#nullable enable

internal sealed partial class PresentationConverter6 : ArchiveDocumentBase<global::Aspose.Slides.Presentation>, IEnabledState, IStreamSet
{
    /// <summary>
    /// Null until IsEnabled first inspects the source stream; afterwards it holds the cached
    /// answer.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool? isPasswordProtected;

    public override void LoadDocument() {
        GalnoRas.Conversion.Options.Load.PresentationLoadOptions presentationLoadOptions =
            (GalnoRas.Conversion.Options.Load.PresentationLoadOptions)GetLoadOptions();
        // A protected file with no password stops loading before Aspose is asked to open it.
        if (IsEnabled()) {
            if (string.IsNullOrEmpty(presentationLoadOptions.Password)) {
                throw new global::GalnoRas.Conversion.Exceptions.PasswordRequiredException(GetFileType());
            }
        }

        global::Aspose.Slides.LoadOptions loadOptions = CreateLoadOptions(presentationLoadOptions);
        // For unprotected files any supplied password is cleared, so it is never passed to the
        // loader.
        if (!IsEnabled()) {
            loadOptions.Password = null;
        }

        document = LoaderFactory2.LoadCadWithOptions(GetSourceStream(), loadOptions);
        // Substitutions are applied after loading, because they act on the loaded presentation's
        // font manager.
        ApplyFontSubstitutes(document, presentationLoadOptions);
    }

    /// <summary>
    /// Only the first call reads the source stream through GetPresentationInfo; later calls return
    /// the cached flag.
    /// </summary>
    public bool IsEnabled() {
        if (isPasswordProtected.HasValue) {
            return isPasswordProtected.Value;
        }

        global::Aspose.Slides.IPresentationInfo presentationInfo =
            global::Aspose.Slides.PresentationFactory.Instance.GetPresentationInfo(GetSourceStream());
        isPasswordProtected = presentationInfo.IsPasswordProtected;
        return isPasswordProtected.Value;
    }

    public override GalnoRas.Conversion.Contracts.IDocumentInfo GetDocumentInfo() {
        GalnoRas.Conversion.Contracts.PresentationDocumentInfo result = new
            GalnoRas.Conversion.Contracts.PresentationDocumentInfo(GetDocument(), GetFileType(), GetFileSize(), IsEnabled());
        return result;
    }

    public override int SlideCount() {
        int count = GetDocument().Slides.Count;
        return count;
    }

    /// <summary>
    /// Each option is set only when the caller supplied a value, so unset values keep the Aspose
    /// defaults.
    /// </summary>
    private static global::Aspose.Slides.LoadOptions CreateLoadOptions(GalnoRas.Conversion.Options.Load.PresentationLoadOptions
        p1) {
        global::Aspose.Slides.LoadOptions loadOptions = new global::Aspose.Slides.LoadOptions();
        // Skipping external resources installs a callback that only lets whitelisted resources
        // load.
        if (p1.SkipExternalResources) {
            loadOptions.ResourceLoadingCallback = new WhitelistResourceCallback(p1);
        }

        if (!string.IsNullOrEmpty(p1.Password)) {
            loadOptions.Password = p1.Password;
        }

        // One default font name serves both the regular and the Asian default.
        if (!string.IsNullOrEmpty(p1.DefaultFont)) {
            loadOptions.DefaultRegularFont = p1.DefaultFont;
            loadOptions.DefaultAsianFont = p1.DefaultFont;
        }

        // A null or empty resource array leaves the document's font folders untouched.
        if (p1.GetResourceArray() != null && p1.GetResourceArray().Length != 0) {
            loadOptions.DocumentLevelFontSources.FontFolders = p1.GetResourceArray();
        }

        return loadOptions;
    }

    private static void ApplyFontSubstitutes(global::Aspose.Slides.Presentation p1, GalnoRas.Conversion.Options.Load.PresentationLoadOptions p2) {
        // A null or empty substitute list makes this a no-op.
        if (p2.FontSubstitutes?.Count > 0) {
            foreach (GalnoRas.Conversion.Contracts.FontSubstitute fontSubstitute in p2.FontSubstitutes) {
                global::Aspose.Slides.IFontData orginalFont =
                    new global::Aspose.Slides.FontData(fontSubstitute.OriginalFontName);
                global::Aspose.Slides.IFontData substituteFont =
                    new global::Aspose.Slides.FontData(fontSubstitute.SubstituteFontName);
                p1.FontsManager.ReplaceFont(orginalFont, substituteFont);
            }
        }
    }

    /// <summary>
    /// Yields one named stream per embedded OLE object, slide by slide, lazily as the caller
    /// enumerates.
    /// </summary>
    public global::System.Collections.Generic.IEnumerable<INamedStream> GetEmbeddedStreams() {
        foreach (global::Aspose.Slides.ISlide slide in GetDocument().Slides) {
            global::Aspose.Slides.IShapeCollection shapes = slide.Shapes;
            // The shape filter delegate is created once and cached in a static field for later
            // slides and calls.
            global::System.Func<global::Aspose.Slides.IShape, bool> predicate = ShapeFilterHolder.shapeFilter;
            if (predicate == null) {
                predicate = ShapeFilterHolder.Instance.Accepts;
                ShapeFilterHolder.shapeFilter = predicate;
            }

            global::System.Collections.Generic.List<global::Aspose.Slides.IShape> oleShapes =
                global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Where(shapes, predicate));
            foreach (global::Aspose.Slides.IShape shape in oleShapes) {
                // The cast requires every shape the filter accepts to be an OleObjectFrame.
                global::Aspose.Slides.OleObjectFrame oleObjectFrame = (global::Aspose.Slides.OleObjectFrame)shape;
                byte[] embeddedFileData = oleObjectFrame.EmbeddedData.EmbeddedFileData;
                string a = oleObjectFrame.EmbeddedFileName.Replace('\\', '/');
                // Only the last path segment is kept: dir\sub\a.xlsx becomes dir/sub/a.xlsx and
                // then a.xlsx; a name without a slash gives LastIndexOf -1, so the whole name is
                // kept.
                a = a.Substring(a.LastIndexOf("/", global::System.StringComparison.Ordinal) + 1);
                // Each entry wraps the embedded bytes in a new MemoryStream that the consumer must
                // dispose.
                yield return new NamedStreamEntry(a, new global::System.IO.MemoryStream(embeddedFileData));
            }
        }
    }

    [global::System.Serializable]
    private sealed partial class ShapeFilterHolder
    {
        /// <summary>
        /// Lazily filled by GetEmbeddedStreams on first use.
        /// </summary>
        public static global::System.Func<global::Aspose.Slides.IShape, bool> shapeFilter;

        public static readonly ShapeFilterHolder Instance = new ShapeFilterHolder();
    }

    private sealed partial class WhitelistResourceCallback : global::Aspose.Slides.IResourceLoadingCallback
    {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly global::System.Collections.Generic.IList<string> whitelistedResources;

        public WhitelistResourceCallback(GalnoRas.Conversion.Options.Load.IResourceLoadingOptions p1) {
            // A missing whitelist becomes an empty list, so every resource is skipped.
            whitelistedResources = p1.WhitelistedResources ?? new global::System.Collections.Generic.List<string>();
        }

        public global::Aspose.Slides.ResourceLoadingAction ResourceLoading(
            global::Aspose.Slides.IResourceLoadingArgs p1)
        {
            ResourceArgsHolder holder = new ResourceArgsHolder();
            holder.args = p1;
            // Loads the resource normally when holder.IsWhitelisted matches any entry, and skips
            // it otherwise; an empty list always gives Skip.
            global::Aspose.Slides.ResourceLoadingAction result = global::System.Linq.Enumerable.Any(whitelistedResources, holder.IsWhitelisted)
                ? global::Aspose.Slides.ResourceLoadingAction.Default
                : global::Aspose.Slides.ResourceLoadingAction.Skip;
            return result;
        }

        internal sealed partial class ResourceArgsHolder
        {
            public global::Aspose.Slides.IResourceLoadingArgs args;
        }
    }
}
