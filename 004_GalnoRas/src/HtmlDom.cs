/*
 * Holds an HTML element tree together with its DOCTYPE, its external style sheets, an element
 * cursor and a name generator. It serializes the tree to a string, to a caller's writer, or to a
 * file that has a folder of extracted resources. Create takes a root whose first element child is
 * the head and whose last is the body, and caches both. Save writes the HTML through WriteHtml and
 * then lets SaveResources write images, audio, fonts and style sheets into the resource folder.
 * The resource getters walk img and audio elements and CSS rules, and Dispose releases those same
 * resources. After Dispose, most members throw ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;
using GalnoRas.Viewer;

/// <summary>
/// Represents document object model for HTML document.
/// </summary>
internal sealed partial class HtmlDom : ITextExporter, IEquatable<HtmlDom>, IAuxDisposable, IDisposable
{
	#region Instance fields

	/// <summary>
	/// Tree root, owned by this document once the constructor calls SetOwner; head and body are its
	/// first and last element children.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly RootHtmlElement2 root;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly HeadElement2 head;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly BodyElement2 body;
	/// <summary>
	/// Built once over this document and its body element, and handed out unchanged by
	/// GetDomAccessor.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly ElementCursor cursor;
	/// <summary>
	/// A random value per instance, used only by GetHashCode; because equality is by reference, two
	/// documents with identical content still hash differently, which is consistent.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly Guid id;
	/// <summary>
	/// Created empty in the constructor and never replaced; GetImages, GetFonts, SaveResources and
	/// Dispose walk the rules of every non-null sheet in it.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly NamedItemCollection styleSheets;

	/// <summary>
	/// Defaults to HTML5 until SetOutputMode changes it; Compare treats documents with different
	/// values as unequal before looking at their trees.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private HtmlDoctype doctype = HtmlDoctype.Html5;

	/// <summary>
	/// Set only at the end of Dispose; it makes a second Dispose a no-op and makes ThrowIfDisposed
	/// throw.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private bool disposed;
	/// <summary>
	/// Backing delegate for the Disposed event, updated without locks by the event accessors.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private EventHandler disposedHandler;

	/// <summary>
	/// Created with the document and returned without a disposal check, so it stays reachable after
	/// Dispose.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly NameGenerator nameGenerator = new NameGenerator();

	#endregion Instance fields

	#region Instance constructors

	private HtmlDom(RootHtmlElement2 root, HeadElement2 head, BodyElement2 body)
	{
		this.root = root;
		this.head = head;
		this.body = body;
		this.styleSheets = new NamedItemCollection();
		this.cursor = new ElementCursor(this, this.body);
		this.id = Guid.NewGuid();
		// Registers this document as owner of the root node, so the tree can be tied back to the
		// document that wraps it.
		StyleNode.SetOwner((StyleNode) this.root, this);
	}

	#endregion Instance constructors

	#region Construction helpers

	/// <summary>
	/// Needs a non-null root with children; the first element child is cast to HeadElement2 and the
	/// last to BodyElement2, so a child of any other type makes the cast throw
	/// InvalidCastException.
	/// </summary>
	internal static HtmlDom Create(RootHtmlElement2 root)
	{
		if (root == null) {
			throw new ArgumentNullException("root");
		}
		if (!root.HasChildren()) {
			throw new ArgumentException("Invalid root - it has no children", "root");
		}
		HeadElement2 head = (HeadElement2) root.FirstElementChild();
		BodyElement2 body = (BodyElement2) root.LastElementChild();

		return new HtmlDom(root, head, body);
	}

	#endregion Construction helpers
	
	#region Public properties

	/// <summary>
	/// The only getter here with no disposal check.
	/// </summary>
	internal NameGenerator GetNameGenerator()
	{
		return this.nameGenerator;
	}

	/// <summary>
	/// Document type information - DOCTYPE element.
	/// </summary>
	internal HtmlDoctype GetOutputMode()
	{
		this.ThrowIfDisposed();

		return this.doctype;
	}

	/// <summary>
	/// Document type information - DOCTYPE element.
	/// </summary>
	internal void SetOutputMode(HtmlDoctype value)
	{
		this.ThrowIfDisposed();

		// Only this field changes; the tree itself is not touched.
		this.doctype = value;
	}

	/// <summary>
	/// Obtain root <html /> element.
	/// </summary>
	internal RootHtmlElement2 GetRoot()
	{
		this.ThrowIfDisposed();

		return this.root;
	}

	/// <summary>
	/// Obtain head element.
	/// </summary>
	internal HeadElement2 GetDocumentElement()
	{
		this.ThrowIfDisposed();

		return this.head;
	}

	/// <summary>
	/// Obtain body element.
	/// </summary>
	internal BodyElement2 GetHtmlRoot()
	{
		this.ThrowIfDisposed();

		return this.body;
	}

	/// <summary>
	/// True only when the body's first element child is a MainElement2; it throws after disposal
	/// through GetHtmlRoot.
	/// </summary>
	internal bool HasDocType()
	{
		return this.GetHtmlRoot().FirstElementChild() is MainElement2;
	}

	internal ElementCursor GetDomAccessor()
	{
		this.ThrowIfDisposed();

		return this.cursor;
	}

	/// <summary>
	/// External CSS content (combination of all typically external CSS files).
	/// </summary>
	internal NamedItemCollection GetStyleSheets()
	{
		this.ThrowIfDisposed();

		return this.styleSheets;
	}

	#endregion Public properties

	#region Serialization

	/// <summary>
	/// Returns the list from the root's DescendantNodes rather than a list owned by this document.
	/// </summary>
	internal List<StyleNode> GetRootChildren()
	{
		this.ThrowIfDisposed();

		return this.root.DescendantNodes();
	}

	/// <summary>
	/// Serializes model to HTML string
	/// </summary>
	/// <returns>HTML string</returns>
	public string Export(RenderSettings6 serializationOptions)
	{
		this.ThrowIfDisposed();

		if (serializationOptions == null) {
			throw new ArgumentNullException("serializationOptions");
		}

		// The rented builder collects the output; disposing the StringWriter does not clear it, so
		// the text survives the using block.
		StringBuilder htmlBuilder = StringBuilderPool2.Rent();

		using (StringWriter htmlWriter = new StringWriter(htmlBuilder)) {
			this.WriteHtml(serializationOptions, htmlWriter, null);
		}

		// Return yields the accumulated text as the result and takes the builder back into the
		// pool.
		return StringBuilderPool2.Return(htmlBuilder);
	}
	
	/// <summary>
	/// Serializes model to specified text writer.
	/// </summary>
	public void ExportTo(RenderSettings6 serializationOptions, TextWriter htmlWriter)
	{
		// Forwards straight to WriteHtml with the caller's writer, which stays open; the caller
		// owns and disposes it.
		this.WriteHtml(serializationOptions, htmlWriter, null);
	}

	internal void Save(string htmlFilePath)
	{
		this.ThrowIfDisposed();

		if (htmlFilePath == null) {
			throw new ArgumentNullException("htmlFilePath");
		}

		if (TextDirectionHelper.IsWhiteSpaceOnly(htmlFilePath)) {
			throw new ArgumentException("Path cannot be empty", "htmlFilePath");
		}

		if (!PathValidator.IsValidPath(htmlFilePath)) {
			throw new ArgumentException("Specified path contains illegal characters or is too long and thus is invalid", "htmlFilePath");
		}

		string htmlFileName = Path.GetFileNameWithoutExtension(htmlFilePath);
		string htmlFileDir = Path.GetDirectoryName(htmlFilePath);

		// GetDirectoryName returns null for a root path such as C:\, which has no parent folder to
		// hold resources.
		if (htmlFileDir == null) {
			throw new ArgumentException("Cannot obtain directory name from specified path", "htmlFilePath");
		}

		string rootResFolderName = $"{htmlFileName}{"_resources"}";

		string resFolder = Path.Combine(htmlFileDir, rootResFolderName);

		// Created up front; the two-argument overload also creates it when absent, so this is
		// harmless if repeated.
		if (!Directory.Exists(resFolder)) {
				Directory.CreateDirectory(resFolder);
		}

		this.Save(htmlFilePath, resFolder);
	}

	internal void Save(string htmlFilePath, string resourcesFolder)
	{
		this.ThrowIfDisposed();

		if (htmlFilePath == null) {
			throw new ArgumentNullException("htmlFilePath");
		}

		if (TextDirectionHelper.IsWhiteSpaceOnly(htmlFilePath)) {
			throw new ArgumentException("Path cannot be empty", "htmlFilePath");
		}

		if (!PathValidator.IsValidPath(htmlFilePath)) {
			throw new ArgumentException("Specified path for HTML file is invalid", "htmlFilePath");
		}

		if (resourcesFolder == null) {
			throw new ArgumentNullException("resourcesFolder");
		}

		if (TextDirectionHelper.IsWhiteSpaceOnly(resourcesFolder)) {
			throw new ArgumentException("Resource folder cannot be empty", "resourcesFolder");
		}

		if (!PathValidator.IsValidPath(resourcesFolder)) {
			throw new ArgumentException("Specified path for resource folder is invalid", "resourcesFolder");
		}

		// Both paths are made absolute and stripped of trailing separators, so the equality and
		// subdirectory tests below compare like with like.
		string htmlDir = Path.GetDirectoryName(Path.GetFullPath(htmlFilePath).TrimEnd('\\', '/'));
		string resourcesFolderFullPath = Path.GetFullPath(resourcesFolder).TrimEnd('\\', '/');

		string relativeResourceUri;

		// The comparison ignores case. Example: html C:\out\page.html with resources
		// C:\out\page_resources gives htmlDir C:\out; Substring gives \page_resources, TrimStart
		// and the appended separator give page_resources\, and the replace below makes
		// page_resources/. A folder elsewhere, such as D:\res, becomes D:/res/.
		if (htmlDir.Equals(resourcesFolderFullPath, StringComparison.OrdinalIgnoreCase)) {
			relativeResourceUri = string.Empty;
		} else if (PathValidator.IsSubdirectory(htmlDir, resourcesFolderFullPath)) {
			// resources folder is inside html file directory
			relativeResourceUri = resourcesFolderFullPath.Substring(htmlDir.Length).TrimStart('\\')
				+ @"\";
		} else {
			// fallback: use full path
			relativeResourceUri = resourcesFolderFullPath + @"\";
		}

		// normalize backslashes to forward slashes for URL
		relativeResourceUri = relativeResourceUri.Replace('\\', '/');

		// The HTML refers to resources through this prefix, so a file named img1.png becomes
		// page_resources/img1.png; when the folder is the HTML folder the prefix is empty and the
		// name stays bare.
		PrefixedText resourcePromise = new PrefixedText(relativeResourceUri + "{0}");
		// Style sheets are written into the resource folder itself by SaveResources, next to the
		// files they reference, so names inside them stay bare.
		PrefixedText cssResourcePromise = new PrefixedText("{0}");

		// Rendering options are built fresh here, so callers of Save can't change quoting,
		// formatting or name providers; SaveResources later reuses the same FormatOptions for the
		// CSS files.
		RenderSettings6 renderingOptions = new RenderSettings6();

		FormatOptions formatOptions = new FormatOptions();
		formatOptions.SetQuoteType(QuoteType2.SingleQuote);
		formatOptions.SetFormatted(true);
		formatOptions.SetResourceNameProvider(cssResourcePromise);
		formatOptions.SetCssResourceNameProvider(cssResourcePromise);
		renderingOptions.SetOptions(formatOptions);

		renderingOptions.SetSource(resourcePromise);
		renderingOptions.SetTarget(ChildSelector.External);
		renderingOptions.SetEnabled(false);
		renderingOptions.SetLabel(relativeResourceUri + "{0}");
		renderingOptions.SetMode(QuoteType2.DoubleQuote);
		renderingOptions.SetKind(CaseConversion.Lower);

		// Passing false for append overwrites any existing file at this path.
		using (StreamWriter htmlWriter = new StreamWriter(htmlFilePath, false))
		{
			this.WriteHtml(renderingOptions, htmlWriter, null);
		}

		// The folder is created only after the HTML has been written, so a failure while writing
		// the HTML leaves no new folder behind.
		if (!Directory.Exists(resourcesFolderFullPath))
		{
			Directory.CreateDirectory(resourcesFolderFullPath);
		}
		// The folder is passed as the caller gave it; a relative path resolves against the current
		// directory, as GetFullPath did above.
		this.SaveResources(resourcesFolder, renderingOptions);
	}
	#endregion Serialization

	#region Helper getters

	/// <summary>
	/// Obtains all the resources (i.e. links to images) which are utilized in the document.
	/// </summary>
	internal List<IDrawingPage> GetImages()
	{
		this.ThrowIfDisposed();

		List<IDrawingPage> result = new List<IDrawingPage>();

		List<CssNodeBase> imgs = this.GetRoot().FindByTagName("img");

		// ConvertAll casts every img match, so an img node that is not an ImageElement2 throws
		// InvalidCastException.
		foreach (ImageElement2 image in imgs.ConvertAll(x => (ImageElement2) x)) {
			if (image.GetResource() == null) {
				continue;
			}

			// Linear search per image, so the cost grows with the square of the image count.
			if (!result.Exists(x => x.GetResourceId() == image.GetResource().GetResourceId())) {
				result.Add(image.GetResource());
			}
		}

		if (this.GetStyleSheets() == null || this.GetStyleSheets().Count == 0) {
			return result;
		}

		foreach (CssStyleSheet item in this.GetStyleSheets()) {
			if (item == null) {
				continue;
			}

			foreach (CssRule2 rule in item) {
				SelectorRule rule2 = rule as SelectorRule;
				if (rule2 == null) {
					continue;
				}

				foreach (IVersionedItem declaration in rule2.GetDeclarationBlock()) {
					IDrawingPage res;

					// Each declaration matches at most one of these branches; the continue
					// statements stop it from being tested against the later types.
					ListStyleImage objWithBgUri = declaration as ListStyleImage;
					if (objWithBgUri != null && objWithBgUri.Url() != null) {
						result.Add(objWithBgUri.Url());
						continue;
					}

					ListStyleDeclaration resObj = declaration as ListStyleDeclaration;
					if (resObj != null && resObj.ImageValue().Url() != null) {
						result.Add(resObj.ImageValue().Url());
						continue;
					}

					CssBackgroundImage multiSpecificObj = declaration as CssBackgroundImage;
					if (multiSpecificObj != null) {
						// Only entries that are IDrawingPage are collected; other fill content,
						// such as gradients, is skipped.
						foreach (FillContent resource in multiSpecificObj.GetImages()) {
							res = resource as IDrawingPage;
							if (res != null) {
								result.Add(res);
							}
						}

						continue;
					}

					BackgroundStyle animationProp = declaration as BackgroundStyle;
					if (animationProp != null) {
						foreach (FillContent resource in animationProp.BackgroundImage().GetImages()) {
							res = resource as IDrawingPage;
							if (res != null) {
								result.Add(res);
							}
						}
					}
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Collects the resources of every FontFaceRule2 in every sheet, keeping order and without
	/// deduplication; other rule types are ignored.
	/// </summary>
	internal List<FontResourceBase2> GetFonts()
	{
		this.ThrowIfDisposed();

		List<FontResourceBase2> result = new List<FontResourceBase2>();

		if (this.GetStyleSheets() == null || this.GetStyleSheets().Count == 0) {
			return result;
		}

		foreach (CssStyleSheet item in this.GetStyleSheets()) {
			if (item == null) {
				continue;
			}

			foreach (CssRule2 rule in item) {
				FontFaceRule2 fontFace = rule as FontFaceRule2;
				if (fontFace == null) {
					continue;
				}

				foreach (FontResourceBase2 declaration in fontFace.GetFontResources()) {
					result.Add(declaration);
				}
			}
		}

		return result;
	}

	internal List<AudioResource> GetAudios()
	{
		this.ThrowIfDisposed();

		List<AudioResource> result = new List<AudioResource>();
		List<CssNodeBase> audioElements = this.GetRoot().FindByTagName("audio");

		// Audio resources are deduplicated with Equals through a linear scan, so two elements that
		// share a resource yield it once.
		foreach (AudioElement audio in audioElements.ConvertAll(x => (AudioElement) x)) {
			if (audio.GetResource() != null) {
				bool found = false;

				foreach (AudioResource res in result) {
					if (res.Equals(audio.GetResource())) {
						found = true;
						break;
					}
				}

				if (!found) {
					result.Add(audio.GetResource());
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Combines images, fonts, audio and the CSS link records, in that order. The prefix is put in
	/// front of each CSS name: with res/ a sheet named a.css becomes res/a.css, and with a null
	/// prefix the concatenation leaves a bare {0}.
	/// </summary>
	internal List<IResourceHandle> GetAllResources(string prefix)
	{
		this.ThrowIfDisposed();

		List<IResourceHandle> result = new List<IResourceHandle>();

		// add from images and css background images
		result.AddRange(this.GetImages());

		// add from fonts
		result.AddRange(this.GetFonts());

		// add from audios
		result.AddRange(this.GetAudios());

		// add from css
		var context = new FormatOptions();
		var tokenPromise = new PrefixedText(prefix + "{0}");
		context.SetResourceNameProvider(tokenPromise);
		context.SetCssResourceNameProvider(tokenPromise);
		List<LinkRecord> css = this.GetStyleSheets().CreateResults(context);

		// add from css
		result.AddRange(css);

		return result;
	}

	#endregion Helper getters

	#region Update resources urls

	/// <summary>
	/// Saves resources extracted from the document.
	/// </summary>
	/// <param name="folder">The folder.</param>
	/// <param name="format">Save format options.</param>
	internal void SaveResources(string folder, RenderSettings6 format)
	{
		this.ThrowIfDisposed();

		// GetImages includes CSS background and list images, so those files are written here too,
		// not in the rule loop below.
		foreach (var item in this.GetImages()) {
			if (item == null) {
				continue;
			}

			((IResourceHandle) item).Save3(Path.Combine(folder, item.FullFileName()));
		}

		if (this.GetStyleSheets() == null || this.GetStyleSheets().Count == 0) {
			return;
		}

		foreach (var item in this.GetAudios()) {
			item.Save3(Path.Combine(folder, item.FullFileName()));
		}

		foreach (CssStyleSheet cssFile in this.GetStyleSheets()) {
			if (cssFile == null) {
				continue;
			}

			foreach (CssRule2 rule in cssFile) {
				// Embedded files are written for each rule type by EmbeddedFileExporter; charset,
				// namespace and page rules have nothing to extract.
				if (rule is FontFaceRule2) {
					EmbeddedFileExporter.SaveEmbeddedFiles((FontFaceRule2) rule, folder);
				}
				else if (rule is FontFaceRule) {
					EmbeddedFileExporter.SaveEmbeddedFiles((FontFaceRule) rule, folder);
				}
				else if (rule is SelectorRule) {
					EmbeddedFileExporter.SaveEmbeddedFiles(((SelectorRule) rule).GetDeclarationBlock(), folder);
				}
				else if (rule is ElementGroup) {
					EmbeddedFileExporter.SaveEmbeddedFiles((ElementGroup) rule, folder);
				}
				else if (rule is CharsetRule || rule is NamespaceRule2 || rule is PageRule)
				{
					//we don't need to do anything in those cases
				}
				else {
					// Files written before an unknown rule type is met stay on disk, and the sheet
					// that holds that rule is never written.
					throw new InvalidOperationException("Unknown type of the CSS rule detected: " + rule.GetType());
				}
			}

			// Each sheet is serialized with the FormatOptions from the settings, which Save set up
			// with bare resource names.
			using (StreamWriter cssFsWriter = new StreamWriter(Path.Combine(folder, cssFile.GetStylesheetName()), false)) {
				cssFile.WriteTo(format.GetOptions(), cssFsWriter);
			}
		}
	}

	#endregion Update resources urls

	#region Non-public methods
	
	/// <summary>
	/// Removes all references to the same file stream.
	/// </summary>
	internal int RemoveDuplicateImages()
	{
		List<ImageElement2> imgs = this.GetRoot().FindByTagName("img").ConvertAll(x => (ImageElement2) x);
		imgs.RemoveAll(x => x.GetResource() is NetDocResource);

		HashSet<int> dedupIndexes = new HashSet<int>();

		for (int i = 0; i < imgs.Count; i++) {
			// An image already merged into an earlier one is skipped as a base, so it is never
			// counted again.
			if (dedupIndexes.Contains(i)) {
				continue;
			}

			ImageElement2 baseImage = imgs[i];

			for (int j = i + 1; j < imgs.Count; j++) {
				if (dedupIndexes.Contains(j)) {
					continue;
				}

				ImageElement2 compImage = imgs[j];

				if (ObjectEqualityComparer.AreEqual(baseImage.GetResource(), compImage.GetResource())) {
					dedupIndexes.Add(j);
					// The old reference is cleared first and the earlier image's resource is
					// assigned, so both elements then share one resource instance.
					compImage.ClearResource();
					compImage.SetResource(baseImage.GetResource());
				}
			}
		}

		return dedupIndexes.Count;
	}
	#endregion Non-public methods

	#region IEquatable<HtmlDom> methods

	/// <summary>
	/// Reference identity is the only notion of equality, which matches the per-instance id used by
	/// GetHashCode.
	/// </summary>
	public bool Equals(HtmlDom y)
	{
		return this == y;
	}

	/// <summary>
	/// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
	/// </summary>
	/// <param name="y">The <see cref="System.Object"/> to compare with this instance.</param>
	/// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
	public override bool Equals(object y)
	{
		if (ReferenceEquals(y, null)) {
			return false;
		}

		if (ReferenceEquals(this, y)) {
			return true;
		}

		return y is HtmlDom && this.Equals((HtmlDom) y);
	}

	/// <summary>
	/// Tests whether this instance of <see cref="HtmlDom" /> is considered equal to another.
	/// </summary>
	public static bool operator ==(HtmlDom x, HtmlDom y)
	{
		return ReferenceEquals(x, y);
	}

	/// <summary>
	/// Tests whether this instance of <see cref="HtmlDom" /> is not equal to another.
	/// </summary>
	public static bool operator !=(HtmlDom left, HtmlDom right)
	{
		return !(left == right);
	}

	public override int GetHashCode()
	{
		return id.GetHashCode();
	}
	#endregion

	#region Helpers

	/// <summary>
	/// Used for comparing structures (typically - for assertions).
	/// </summary>
	public static ErrorMessage Compare(HtmlDom first, HtmlDom second)
	{
		if (ReferenceEquals(first, second)) {
			return ErrorMessage.Empty;
		}

		if (first == null || second == null) {
			return new ErrorMessage("One of the HtmlDom instances is NULL");
		}

		if (first.GetOutputMode() != second.GetOutputMode()) {
			return new ErrorMessage("HtmlDom instances have different DOCTYPE");
		}

		return HtmlDom.Compare((StyleNode) first.GetRoot(), (StyleNode) second.GetRoot());
	}

	/// <summary>
	/// Used for comparing structures (typically - for assertions).
	/// </summary>
	private static ErrorMessage Compare(StyleNode first, StyleNode second)
	{
		if (ReferenceEquals(first, second)) {
			return ErrorMessage.Empty;
		}

		if (first == null || second == null) {
			return new ErrorMessage("One of the ElementBase instances is NULL");
		}

		if (first.GetType() != second.GetType()) {
			return new ErrorMessage($"ElementBase instances are of different types. First is '{first.GetType().FullName}', while second is '{second.GetType().FullName}'");
		}

		if (first is KeywordPropertyBase) {
			KeywordPropertyBase pseudo = (KeywordPropertyBase)(object)first;
			KeywordPropertyBase pseudo2 = (KeywordPropertyBase)(object)second;

			if (pseudo.Equals(pseudo2)) {
				return ErrorMessage.Empty;
			}

			return new ErrorMessage($"Pseudo-elements '{pseudo.GetType().FullName}' are not equal. First text content: '{pseudo.GetKeyword()}'. Second text content: '{pseudo2.GetKeyword()}'");
		}

		if (first is CssNodeBase) {
			CssNodeBase element = (CssNodeBase)first;
			CssNodeBase element2 = (CssNodeBase) second;

			if (!element.GetTagName().Equals(element2.GetTagName(), StringComparison.Ordinal)) {
				return new ErrorMessage($"Different HTML element names; 1st is '{element.GetTagName()}', while 2nd is '{element2.GetTagName()}'");
			}

			// Elements that implement IFilter decide equality through Accepts instead of the
			// generic attribute comparison.
			if (element is IFilter) {
				if (!((IFilter) element).Accepts(element2)) {
					return new ErrorMessage($"Elements '{element.GetTagName()}' implement IEquatableElement, and equality check has failed. 1st attributes: '{element.GetAttributes().Export(new RenderSettings6())}', 2nd attributes; '{element2.GetAttributes().Export(new RenderSettings6())}'.");
				}
			} else if (!AttributeCollection2.ContentEquals(element.GetAttributes(), element2.GetAttributes())) {
				return new ErrorMessage($"Elements '{element.GetTagName()}' have unequal attributes. 1st attributes: '{element.GetAttributes().Export(new RenderSettings6())}', 2nd attributes; '{element2.GetAttributes().Export(new RenderSettings6())}'.");
			}

			if (element is HtmlElementBase2) {
				return ErrorMessage.Empty;
			}

			if (element is TextValue) {
				TextValue textContainer = (TextValue)(object) element;
				TextValue textContainer2 = (TextValue)(object) element2;

				if (!string.Equals(textContainer.GetText(), textContainer2.GetText(), StringComparison.Ordinal)) {
					return new ErrorMessage($"Text elements '{textContainer.GetTagName()}' have different textual content; 1st is '{textContainer.GetText()}', while 2nd is '{textContainer2.GetText()}'");
				}

				return ErrorMessage.Empty;
			}

			if (element is ParentElement) {
				ParentElement htmlElement = (ParentElement)(object) element;
				ParentElement htmlElement2 = (ParentElement)(object) element2;

				// Child counts are checked first, so the indexed walk below never runs past either
				// list.
				if (htmlElement.ChildCount() != htmlElement2.ChildCount()) {
					return new ErrorMessage($"Number of children elements is unequal for '{element.GetTagName()}' element: 1st has {htmlElement.ChildCount()} children ({htmlElement.Children().Describe()}), while 2nd - {htmlElement2.ChildCount()} ({htmlElement2.Children().Describe()}).");
				}

				for (int i = 0; i < htmlElement.ChildCount(); i++) {
					StyleNode firstChild = htmlElement.Children().GetAt(i);
					StyleNode secondChild = htmlElement2.Children().GetAt(i);

					ErrorMessage result = HtmlDom.Compare(firstChild, secondChild);

					// A true conversion means no difference was found, so the loop stops at the
					// first child pair that differs and returns its message.
					if (!(bool) result) {
						return result;
					}
				}

				return ErrorMessage.Empty;
			}

			throw new InvalidOperationException($"Internal error - specified HtmlElementBase inheritors are of unexpected type '{first.GetType().FullName}'");
		}

		throw new InvalidOperationException($"Internal error - specified ElementBase inheritors are of unexpected type '{first.GetType().FullName}'");
	}
	#endregion

	#region IDisposable methods

	/// <summary>
	/// Release all resources associated with this <see cref="HtmlDom"/>.
	/// </summary>
	public void Dispose()
	{
		if (this.disposed) {
			return;
		}

		if (!CollectionExtensions.IsNullOrEmpty(this.styleSheets)) {
			foreach (CssStyleSheet item in this.styleSheets) {
				if (item == null) {
					continue;
				}

				foreach (CssRule2 rule in item) {
					var fontFace = rule as FontFaceRule2;
					if (fontFace != null) {
						foreach (FontResourceBase2 fontResource in fontFace.GetFontResources()) {
							fontResource.Dispose();
						}

						continue;
					}

					var selectorRule = rule as SelectorRule;
					if (selectorRule == null) {
						continue;
					}

					foreach (IVersionedItem declaration in selectorRule.GetDeclarationBlock()) {
						var rule2 = declaration as ListStyleImage;
						if (rule2 != null && rule2.Url() != null) {
							rule2.Url().Dispose();
							continue;
						}

						var rule3 = declaration as ListStyleDeclaration;
						if (rule3 != null && rule3.ImageValue().Url() != null) {
							rule3.ImageValue().Url().Dispose();
							continue;
						}

						var rule7 = declaration as CssBackgroundImage;
						if (rule7 != null) {
							foreach (FillContent image in rule7.GetImages()) {
								if (image is IDrawingPage iDtodocRes) {
									iDtodocRes.Dispose();
								}
							}

							continue;
						}

						var rule8 = declaration as BackgroundStyle;
						if (rule8 != null) {
							foreach (FillContent image in rule8.BackgroundImage().GetImages()) {
								if (image is IDrawingPage iDtodocRes) {
									iDtodocRes.Dispose();
								}
							}
						}
					}
				}
			}
		}

		// GetRoot still works here because the disposed flag is not yet set. Image elements also
		// lose their resource reference, which audio elements keep.
		foreach (ImageElement2 image in this.GetRoot().FindByTagName("img").ConvertAll(x => (ImageElement2) x)) {
			if (image.GetResource() != null) {
				image.GetResource().Dispose();
				image.ClearResource();
			}
		}

		foreach (AudioElement audio in this.GetRoot().FindByTagName("audio").ConvertAll(x => (AudioElement) x)) {
			if (audio.GetResource() != null) {
				audio.GetResource().Dispose();
			}
		}

		// If any Dispose call above throws, this flag stays false and the event is not raised.
		this.disposed = true;

		// Copying the delegate to a local means a concurrent unsubscribe can't change it between
		// the null test and the call.
		EventHandler events = this.disposedHandler;
		if (events != null) {
			events(this, EventArgs.Empty);
		}
	}

	private void ThrowIfDisposed()
	{
		if (this.disposed) {
			throw new ObjectDisposedException("HtmlDom");
		}
	}

	public bool IsDisposed => this.disposed;

	/// <summary>
	/// Both accessors read the delegate, build a combined or reduced copy, and publish it with
	/// CompareExchange. If another thread changed the field in the meantime, the returned value
	/// differs from the one read and the loop retries with it.
	/// </summary>
	public event EventHandler Disposed {
		add
		{
			EventHandler original = this.disposedHandler;
			EventHandler current;

			do {
				current = original;
				EventHandler updated = (EventHandler) Delegate.Combine(current, value);

				original = Interlocked.CompareExchange(ref this.disposedHandler, updated, current);
			}
			while (original != current);
		}
		remove
		{
			EventHandler original = this.disposedHandler;
			EventHandler current;

			do {
				current = original;
				// Removing a handler that was never added leaves the delegate unchanged, so the
				// exchange succeeds without any effect.
				EventHandler updated = (EventHandler) Delegate.Remove(current, value);

				original = Interlocked.CompareExchange(ref this.disposedHandler, updated, current);
			}
			while (original != current);
		}
	}
	#endregion IDisposable methods
}
