/*
 * Wraps a source node tree as an exportable HTML document. Create checks the tree, takes its first
 * and last children as page settings and document info, and the private constructor builds the
 * exporter and hands the tree and this document to LayoutNode.SetOwnerRecursive. Both Format
 * overloads and both export methods end in WriteHtml; ExportWithResources first builds render
 * options that carry the resource path, writes the page, and then WriteAllResources writes images,
 * media data, section files and attachments into the folder. The Collect methods walk the same
 * image elements, sections and media elements that Dispose later releases, and many members throw
 * once Dispose has run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

/// <summary>
/// Represents an HTML document that can be formatted and exported together with its resources.
/// </summary>
/// <remarks>
/// New documents must be created by calling <see cref="Create(UnsupportedNode)"/> method of this class.
/// </remarks>
internal sealed partial class HtmlExportDocument : IValueFormatter, IEquatable<HtmlExportDocument>, IDisposeNotifier, IDisposable
{
	#region State

	/// <summary>
	/// Starts as DoctypeKind.None and is read or changed only through GetStatus and SetStatus, both
	/// of which throw after Dispose; Compare reports two documents with different values as
	/// different.
	/// </summary>
	DoctypeKind status;

	/// <summary>
	/// Built in the constructor from this document and documentInfo, so it is tied to the node
	/// taken from the last child of the source.
	/// </summary>
	readonly ElementBinding exporter;

	// used as the hash code of this object
	readonly Guid guid;

	/// <summary>
	/// Starts empty; the collectors, WriteAllResources and Dispose walk its PropertyCollection
	/// sections and skip null entries, and WriteAllResources writes each section to a file named by
	/// its GetName.
	/// </summary>
	readonly NamedItemCollection2 sections;

	/// <summary>
	/// A list of documents whose content must be written to separate resource files
	/// when the DOM is written to file.
	/// </summary>
	List<EncodedTextDocument> attachments;

	/// <summary>
	/// One generator per document; GetRegistry hands it out without a disposal check.
	/// </summary>
	readonly UniqueNameGenerator registry;

	/// <summary>
	/// Image references that MergeDuplicateFonts took off their elements; Dispose releases them.
	/// </summary>
	readonly List<ImageReference> replacedImages = new List<ImageReference>();

	/// <summary>
	/// Set only in FireDisposedEvent, at the end of Dispose, so a Dispose that throws partway
	/// leaves it false.
	/// </summary>
	bool isDisposed;
	/// <summary>
	/// Changed only through the compare-exchange loops in AddDisposedHandler and
	/// RemoveDisposedHandler.
	/// </summary>
	EventHandler disposed;
	#endregion

	#region Constructor

	/// <summary>
	/// Private, so documents come only from Create, which has already checked the source and cast
	/// its first and last children.
	/// </summary>
	HtmlExportDocument(UnsupportedNode source, ScriptElement pageSettings, SectioningElement documentInfo)
	{
		this.status = DoctypeKind.None;
		this.registry = new UniqueNameGenerator();

		this.source = source;
		this.pageSettings = pageSettings;
		this.documentInfo = documentInfo;

		this.sections = new NamedItemCollection2();
		this.exporter = new ElementBinding(this, this.documentInfo);

		this.guid = Guid.NewGuid();

		// Runs last, after every field has been assigned, so the tree is handed a fully built
		// document.
		LayoutNode.SetOwnerRecursive((LayoutNode)this.source, this);
	}

	/// <summary>
	/// Creates a <see cref="HtmlExportDocument"/> object given the source node.
	/// </summary>
	/// <param name="source">The source node.</param>
	/// <returns>The newly created <see cref="HtmlExportDocument"/> object.</returns>
	internal static HtmlExportDocument Create(UnsupportedNode source)
	{
		// Null is rejected before any cast, which would otherwise fail with a
		// NullReferenceException.
		if (source == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678594848));
		}

		// At least one child is required because the first and last children are read next.
		if (!((ElementNode2)source).HasChildNodes())
		{
			throw new ArgumentException(StringTable.Lookup(678594877), StringTable.Lookup(678594837));
		}

		// The first child must be a ScriptElement and the last a SectioningElement or the casts
		// throw InvalidCastException; with a single child, that same node has to pass both casts.
		ScriptElement pageSettings = (ScriptElement)((ElementNode2)source).FirstChild();
		SectioningElement documentInfo = (SectioningElement)((ElementNode2)source).LastChild();
		return new HtmlExportDocument(source, pageSettings, documentInfo);
	}
	#endregion

	#region Properties

	/// <summary>
	/// No disposal check, so the generator stays reachable after Dispose.
	/// </summary>
	internal UniqueNameGenerator GetRegistry()
	{
		return this.registry;
	}

	internal DoctypeKind GetStatus()
	{
		this.ThrowIfDisposed();
		return this.status;
	}

	internal void SetStatus(DoctypeKind value)
	{
		this.ThrowIfDisposed();
		this.status = value;
	}

	/// <summary>
	/// No disposal check; the id is fixed at construction and also backs GetHashCode.
	/// </summary>
	internal Guid GetInstanceId()
	{
		return this.guid;
	}

	internal UnsupportedNode GetSource()
	{
		this.ThrowIfDisposed();
		return this.source;
	}

	internal ScriptElement GetPageSettings()
	{
		this.ThrowIfDisposed();
		return this.pageSettings;
	}

	internal SectioningElement GetDocumentInfo()
	{
		this.ThrowIfDisposed();
		return this.documentInfo;
	}

	internal ElementBinding GetExporter()
	{
		this.ThrowIfDisposed();
		return this.exporter;
	}

	/// <summary>
	/// Goes through GetDocumentInfo, so it throws after Dispose like the other guarded getters.
	/// </summary>
	internal bool HasImageContent()
	{
		return ((ElementNode2)this.GetDocumentInfo()).FirstChild() is FlowElement2;
	}

	internal NamedItemCollection2 GetSections()
	{
		this.ThrowIfDisposed();
		return this.sections;
	}

	/// <summary>
	/// Null until SetAttachments is called; WriteAllResources and Dispose test the list with
	/// IsEmptySequence before walking it.
	/// </summary>
	internal List<EncodedTextDocument> GetAttachments()
	{
		return this.attachments;
	}

	internal void SetAttachments(List<EncodedTextDocument> value)
	{
		this.attachments = value;
	}

	/// <summary>
	/// Builds the list from the source's GetDescendants on each call.
	/// </summary>
	internal List<LayoutNode> GetNodes()
	{
		this.ThrowIfDisposed();
		return this.source.GetDescendants();
	}
	#endregion

	#region Methods

	/// <summary>
	/// Formats the document as a string.
	/// </summary>
	/// <param name="options">The render options.</param>
	/// <returns>The formatted document.</returns>
	public string Format(RenderOptions options)
	{
		this.ThrowIfDisposed();

		if (options == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678594914));
		}

		// The StringWriter is disposed before the builder goes back to the pool, so no writes
		// reach the builder after ReturnBuilder has produced the string.
		StringBuilder builder = StringBuilderPool.RentBuilder();
		using (StringWriter writer = new StringWriter(builder))
		{
			this.WriteHtml(options, writer, null);
		}

		return StringBuilderPool.ReturnBuilder(builder);
	}

	/// <summary>
	/// Formats the document into the writer.
	/// </summary>
	/// <param name="options">The render options.</param>
	/// <param name="writer">The destination writer.</param>
	public void Format(RenderOptions options, TextWriter writer)
	{
		// Unlike the string overload, this one makes no disposal or null check of its own and
		// passes the arguments straight to WriteHtml.
		this.WriteHtml(options, writer, null);
	}

	/// <summary>
	/// Writes the document to the file and its resources to a folder beside it.
	/// </summary>
	/// <param name="path">The file path.</param>
	internal void ExportToFolder(string path)
	{
		this.ThrowIfDisposed();

		if (path == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678594665));
		}

		// The checks run from cheapest to strictest: null, then empty, then
		// PathChecks.IsValidPath.
		if (TextFlow.IsNullOrEmpty(path))
		{
			throw new ArgumentException(StringTable.Lookup(678594662), StringTable.Lookup(678594627));
		}

		if (!PathChecks.IsValidPath(path))
		{
			throw new ArgumentException(StringTable.Lookup(678594648), StringTable.Lookup(678596588));
		}

		string fileName = Path.GetFileNameWithoutExtension(path);
		string directory = Path.GetDirectoryName(path);
		// Path.GetDirectoryName returns null for a root path such as "C:\", which leaves no folder
		// to put the resource folder in.
		if (directory == null)
		{
			throw new ArgumentException(StringTable.Lookup(678596601), StringTable.Lookup(678596386));
		}

		// The folder name combines the file name without its extension with a second string-table
		// entry, through a string-table format string.
		string folderName = string.Format(StringTable.Lookup(678438610), fileName, StringTable.Lookup(678596415));
		string resourceFolder = Path.Combine(directory, folderName);
		// The folder is created before ExportWithResources runs, which writes the page and
		// resources into it.
		if (!Directory.Exists(resourceFolder))
		{
			Directory.CreateDirectory(resourceFolder);
		}

		this.ExportWithResources(path, resourceFolder);
	}

	/// <summary>
	/// Writes the document to the file and its resources to the given folder.
	/// </summary>
	/// <param name="path">The file path.</param>
	/// <param name="resourceFolder">The resource folder.</param>
	internal void ExportWithResources(string path, string resourceFolder)
	{
		this.ThrowIfDisposed();

		if (path == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678596366));
		}

		if (TextFlow.IsNullOrEmpty(path))
		{
			throw new ArgumentException(StringTable.Lookup(678594662), StringTable.Lookup(678596379));
		}

		if (!PathChecks.IsValidPath(path))
		{
			throw new ArgumentException(StringTable.Lookup(678596368), StringTable.Lookup(678596418));
		}

		if (resourceFolder == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678596447));
		}

		if (TextFlow.IsNullOrEmpty(resourceFolder))
		{
			throw new ArgumentException(StringTable.Lookup(678596436), StringTable.Lookup(678596238));
		}

		if (!PathChecks.IsValidPath(resourceFolder))
		{
			throw new ArgumentException(StringTable.Lookup(678596251), StringTable.Lookup(678596303));
		}

		// Both paths are made absolute and stripped of trailing separators so they can be compared
		// as text; documentFolder is the folder holding the output file.
		string documentFolder = Path.GetDirectoryName(Path.GetFullPath(path).TrimEnd('\\', '/'));
		string fullResourceFolder = Path.GetFullPath(resourceFolder).TrimEnd('\\', '/');

		string relativePath;
		// Chooses how the page refers to resources, comparing without regard to case. For path
		// "C:\out\doc.html" and resource folder "C:\out\res\", documentFolder is "C:\out" and
		// fullResourceFolder is "C:\out\res"; if IsParentOf holds, Substring drops "C:\out",
		// TrimStart leaves "res", and the string-table suffix is appended. The same folder gives
		// an empty prefix, and a folder outside gives the absolute path plus the suffix.
		if (documentFolder.Equals(fullResourceFolder, StringComparison.OrdinalIgnoreCase))
		{
			relativePath = string.Empty;
		}
		else if (PathChecks.IsParentOf(documentFolder, fullResourceFolder))
		{
			relativePath = fullResourceFolder.Substring(documentFolder.Length).TrimStart('\\') + StringTable.Lookup(678596292);
		}
		else
		{
			relativePath = fullResourceFolder + StringTable.Lookup(678596292);
		}

		// Backslashes become forward slashes so the value uses one separator style, for example
		// "res" plus the suffix, with any inner separators turned into "/".
		relativePath = relativePath.Replace('\\', '/');

		// The prefixed value carries the resource path and goes into the page options; the plain
		// value has no prefix and is used for the comment style that WriteAllResources later uses
		// to serialize the section files, which are written into the resource folder itself.
		TextValue prefixedValue = new TextValue(relativePath + StringTable.Lookup(678596316));
		TextValue plainValue = new TextValue(StringTable.Lookup(678596316));

		RenderOptions options = new RenderOptions();

		LayoutState commentStyle = new LayoutState();
		commentStyle.SetCachedFormat(QuoteStyle.SingleQuote);
		commentStyle.SetIsCompact(true);
		commentStyle.SetHeaderLayout(plainValue);
		commentStyle.SetFooterLayout(plainValue);
		options.SetCommentStyle(commentStyle);

		options.SetLeftBorder(prefixedValue);
		options.SetFillStyle(StyleFlag.Inline);
		options.SetRenderNotes(false);
		// The font name gets the same resource-path prefix as the left border.
		options.SetFontName(relativePath + StringTable.Lookup(678596316));

		RenderSettings settings = new RenderSettings();
		settings.SetPageFilter(QuoteStyle.DoubleQuote);
		settings.SetIsPrecise(false);
		settings.SetIsEnabled(false);
		options.SetLayout(settings);

		options.SetResolution(LetterCase.Lower);

		// The HTML is written first and replaces any existing file, because the StreamWriter is
		// opened with append set to false.
		using (StreamWriter writer = new StreamWriter(path, false))
		{
			this.WriteHtml(options, writer, null);
		}

		// Created here as well because ExportWithResources can be called directly, without
		// ExportToFolder having made the folder.
		if (!Directory.Exists(fullResourceFolder))
		{
			Directory.CreateDirectory(fullResourceFolder);
		}

		// The folder is passed as the caller gave it, not as the full path computed above; the
		// options are passed on so the section files use the comment style set up here.
		this.WriteAllResources(resourceFolder, options);
	}

	/// <summary>
	/// Collects the image references of the image elements and of the style sheets.
	/// </summary>
	/// <returns>The list of image references.</returns>
	internal List<ImageReference> CollectFontResources()
	{
		// Returns image references: the distinct sources of the image elements found by tag name,
		// followed by every image found in section values.
		this.ThrowIfDisposed();

		List<ImageReference> result = new List<ImageReference>();

		// Sources are kept only once, using Equals, so elements that share a source appear a
		// single time.
		foreach (ImageSourceNode image in this.GetSource().FindByTagName(StringTable.Lookup(678596138)).ConvertAll(node => (ImageSourceNode)node))
		{
			if (image.Source() != null && !result.Exists(item => item.Equals(image.Source())))
			{
				result.Add(image.Source());
			}
		}

		// With no sections, only the element images are returned.
		if (this.GetSections() == null || this.GetSections().Count == 0)
		{
			return result;
		}

		foreach (PropertyCollection section in this.GetSections())
		{
			if (section == null)
			{
				continue;
			}

			foreach (INamed item in section)
			{
				NodeReference reference = item as NodeReference;
				if (reference == null)
				{
					continue;
				}

				// Each child value is checked against four shapes in turn, and the first shape
				// that matches ends the checks for that value.
				foreach (ITextNode value in reference.Children())
				{
					ListStyleImageValue imageValue = value as ListStyleImageValue;
					if (imageValue != null && imageValue.GetImage() != null)
					{
						// Images taken from sections are not checked for duplicates, unlike the
						// element sources above.
						result.Add(imageValue.GetImage());
						continue;
					}

					ListStyleValue listStyle = value as ListStyleValue;
					if (listStyle != null && listStyle.GetListStyleImage().GetImage() != null)
					{
						result.Add(listStyle.GetListStyleImage().GetImage());
						continue;
					}

					ResourceContainer container = value as ResourceContainer;
					if (container != null)
					{
						foreach (IPositionable entry in container.GetItems())
						{
							ImageReference entryImage = entry as ImageReference;
							if (entryImage != null)
							{
								result.Add(entryImage);
							}
						}

						continue;
					}

					BackgroundStyle background = value as BackgroundStyle;
					if (background != null)
					{
						foreach (IPositionable entry in background.Color().GetItems())
						{
							ImageReference entryImage = entry as ImageReference;
							if (entryImage != null)
							{
								result.Add(entryImage);
							}
						}
					}
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Collects the resources referenced by the font face rules.
	/// </summary>
	/// <returns>The list of resources.</returns>
	internal List<ResourceBase> CollectImageResources()
	{
		// Returns the resources of the font-face rule parameters in every section, skipping
		// parameters that have none; an empty list when there are no sections.
		this.ThrowIfDisposed();

		List<ResourceBase> result = new List<ResourceBase>();
		if (this.GetSections() == null || this.GetSections().Count == 0)
		{
			return result;
		}

		foreach (PropertyCollection section in this.GetSections())
		{
			if (section == null)
			{
				continue;
			}

			foreach (INamed item in section)
			{
				FontFaceRule fontFace = item as FontFaceRule;
				if (fontFace == null)
				{
					continue;
				}

				foreach (FontFaceRule.ParameterList.Parameter2 parameter in fontFace.Arguments().GetParameters())
				{
					if (parameter.GetResource() != null)
					{
						result.Add(parameter.GetResource());
					}
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Collects the distinct data sources of the media elements.
	/// </summary>
	/// <returns>The list of data sources.</returns>
	internal List<StreamImageSource> CollectStyleResources()
	{
		this.ThrowIfDisposed();

		List<StreamImageSource> result = new List<StreamImageSource>();

		// Returns the distinct data sources of the media elements found by tag name, skipping
		// elements that have no source data.
		foreach (MediaElement media in this.GetSource().FindByTagName(StringTable.Lookup(678596128)).ConvertAll(node => (MediaElement)node))
		{
			if (media.GetSourceData() == null)
			{
				continue;
			}

			// Duplicates are found with a linear scan using Equals, so the cost grows with the
			// square of the number of media elements.
			bool exists = false;
			foreach (StreamImageSource existing in result)
			{
				if (existing.Equals(media.GetSourceData()))
				{
					exists = true;
					break;
				}
			}

			if (!exists)
			{
				result.Add(media.GetSourceData());
			}
		}

		return result;
	}

	/// <summary>
	/// Gets all resources of the document.
	/// </summary>
	/// <param name="prefix">The prefix of the style sheet names.</param>
	/// <returns>The list of resources.</returns>
	internal List<IFileHandle> GetPageResources(string prefix)
	{
		this.ThrowIfDisposed();

		List<IFileHandle> resources = new List<IFileHandle>();
		// The list is built in a fixed order: element and section images, then font-face
		// resources, then media data, then the formatted section documents.
		resources.AddRange(this.CollectFontResources());
		resources.AddRange(this.CollectImageResources());
		resources.AddRange(this.CollectStyleResources());

		LayoutState state = new LayoutState();
		// The header and footer layouts both get the caller's prefix followed by a string-table
		// suffix.
		TextValue value = new TextValue(prefix + StringTable.Lookup(678596316));
		state.SetHeaderLayout(value);
		state.SetFooterLayout(value);

		// Each section is turned into a formatted document using that layout state, and these
		// documents are appended after the other resources.
		List<EncodedTextDocument> documents = this.GetSections().ToFormattedList(state);
		resources.AddRange(documents);

		return resources;
	}

	/// <summary>
	/// Writes all resources of the document to the folder.
	/// </summary>
	/// <param name="folder">The destination folder.</param>
	/// <param name="options">The render options.</param>
	internal void WriteAllResources(string folder, RenderOptions options)
	{
		this.ThrowIfDisposed();

		// Each image reference and media source gets a path made from the folder and its own file
		// name, passed through SetPassword.
		foreach (ImageReference image in this.CollectFontResources())
		{
			if (image != null)
			{
				((IFileHandle)image).SetPassword(Path.Combine(folder, image.GetFileName()));
			}
		}

		foreach (StreamImageSource source in this.CollectStyleResources())
		{
			source.SetPassword(Path.Combine(folder, source.GetFileName()));
		}

		// Each section's items are handed to the ResourceSaver overload that matches their type
		// before the section file itself is written.
		foreach (PropertyCollection section in this.GetSections())
		{
			if (section == null)
			{
				continue;
			}

			foreach (INamed item in section)
			{
				FontFaceRule fontFace;
				NodeReference reference;
				IResourceSink sink;

				if ((fontFace = item as FontFaceRule) != null)
				{
					ResourceSaver.Save(fontFace, folder);
				}
				else if ((reference = item as NodeReference) != null)
				{
					ResourceSaver.Save(reference.Children(), folder);
				}
				else if ((sink = item as IResourceSink) != null)
				{
					ResourceSaver.Save(sink, folder);
				}
				else if (!(item is CssCharsetRule) && !(item is NamespaceRule) && !(item is PageRule))
				{
					throw new InvalidOperationException(StringTable.Lookup(678596156) + item.GetType());
				}
			}

			// Each section goes into its own file in the folder, named by GetName and overwriting
			// any file already there, and is serialized with the comment style taken from the
			// options.
			using (StreamWriter writer = new StreamWriter(Path.Combine(folder, section.GetName()), false))
			{
				section.Serialize(options.GetCommentStyle(), writer);
			}
		}

		if (!EnumerableExtensions.IsEmptySequence<EncodedTextDocument>(this.attachments))
		{
			foreach (EncodedTextDocument attachment in this.attachments)
			{
				// Attachments are handled after the sections, each with a path made from the
				// folder and its own file name.
				attachment.SetPassword(Path.Combine(folder, attachment.GetFileName()));
			}
		}
	}

	/// <summary>
	/// Makes image elements with the same image share one image reference.
	/// </summary>
	/// <returns>The number of image elements whose reference was replaced.</returns>
	internal int MergeDuplicateFonts()
	{
		// Image elements without a source are dropped first, so the indexes below refer only to
		// elements that have one.
		List<ImageSourceNode> images = this.GetSource().FindByTagName(StringTable.Lookup(678596138)).ConvertAll(node => (ImageSourceNode)node);
		images.RemoveAll(image => image.Source() == null);

		// Indexes of elements already pointed at an earlier element's reference; they are skipped
		// both as originals and as candidates.
		HashSet<int> duplicates = new HashSet<int>();
		for (int i = 0; i < images.Count; i++)
		{
			if (duplicates.Contains(i))
			{
				continue;
			}

			ImageSourceNode original = images[i];
			for (int j = i + 1; j < images.Count; j++)
			{
				if (duplicates.Contains(j))
				{
					continue;
				}

				ImageSourceNode candidate = images[j];
				// Compared pairwise, for a quadratic cost. With elements A, B and C where B and C
				// match A, i = 0 marks indexes 1 and 2, both take A's reference, and the method
				// returns 2.
				if (ImageComparer.AreSame(original.Source(), candidate.Source()))
				{
					duplicates.Add(j);
					// A replaced reference is kept for Dispose, which no longer reaches it through
					// the element.
					if (!ReferenceEquals(candidate.Source(), original.Source()))
					{
						this.replacedImages.Add(candidate.Source());
					}
					// The element's source is cleared before the shared reference is assigned to
					// it.
					candidate.ClearSource();
					candidate.Source(original.Source());
				}
			}
		}

		// The count of elements that now share another element's reference.
		return duplicates.Count;
	}

	/// <summary>
	/// Implements reference based equality.
	/// </summary>
	/// <param name="other">The other <see cref="HtmlExportDocument"/> object.</param>
	/// <returns>True if this object is the <paramref name="other"/> object.</returns>
	public bool Equals(HtmlExportDocument other)
	{
		// Equality is by reference, which agrees with GetHashCode because each instance keeps a
		// single guid for its whole life.
		return (ReferenceEquals(this, other));
	}

	/// <summary>
	/// Overrides the default <see cref="Object.Equals(object)"/> method.
	/// </summary>
	/// <param name="obj">The other <see cref="object"/>.</param>
	/// <returns>True if this object is "equal" to the <paramref name="obj"/> object.</returns>
	public override bool Equals(object obj)
	{
		if (ReferenceEquals(null, obj))
		{
			return false;
		}

		if (ReferenceEquals(this, obj))
		{
			return true;
		}

		return obj is HtmlExportDocument && Equals((HtmlExportDocument)obj);
	}

	/// <summary>
	/// Implements the operator ==.
	/// </summary>
	/// <param name="x">A <see cref="HtmlExportDocument"/> object.</param>
	/// <param name="y">Another <see cref="HtmlExportDocument"/> object to compare with 
	/// <paramref name="x"/>.</param>
	/// <returns>True if <paramref name="x"/> refers to the same object as <paramref name="y"/> does.</returns>
	public static bool operator ==(HtmlExportDocument x, HtmlExportDocument y)
	{
		return ReferenceEquals(x, y);
	}

	/// <summary>
	/// Implements the operator !=.
	/// </summary>
	/// <param name="x">A <see cref="HtmlExportDocument"/> object.</param>
	/// <param name="y">Another <see cref="HtmlExportDocument"/> object to compare with 
	/// <paramref name="x"/>.</param>
	/// <returns>True if <paramref name="x"/> refers to a different object than <paramref name="y"/> does.</returns>
	public static bool operator !=(HtmlExportDocument x, HtmlExportDocument y)
	{
		return !ReferenceEquals(x, y);
	}

	/// <summary>
	/// Overrides the <see cref="Object.GetHashCode"/> method.
	/// </summary>
	/// <returns>A hash code.</returns>
	public override int GetHashCode()
	{
		return this.guid.GetHashCode();
	}

	/// <summary>
	/// Returns OptionalText2.Null when nothing differs, and otherwise a message built from
	/// string-table text that describes the first difference found.
	/// </summary>
	public static OptionalText2 Compare(HtmlExportDocument first, HtmlExportDocument second)
	{
		if (ReferenceEquals(first, second))
		{
			return OptionalText2.Null;
		}

		if (ReferenceEquals(null, first) || ReferenceEquals(null, second))
		{
			return new OptionalText2(StringTable.Lookup(678596206));
		}

		// Reading the status throws if either document has already been disposed.
		if (first.GetStatus() != second.GetStatus())
		{
			return new OptionalText2(
				String.Format(
					StringTable.Lookup(678596187),
					first.GetStatus().ToString(),
					second.GetStatus().ToString()));
		}

		// When both statuses match, the result comes from comparing the two source trees.
		return Compare((LayoutNode)first.GetSource(), (LayoutNode)second.GetSource());
	}

	/// <summary>
	/// Checks run in order: same reference, null, runtime type, then kind-specific content. An
	/// unknown Node2 subtype or a non-Node2 node throws InvalidOperationException instead of
	/// returning a message.
	/// </summary>
	private static OptionalText2 Compare(LayoutNode first, LayoutNode second)
	{
		if (ReferenceEquals(first, second))
		{
			return OptionalText2.Null;
		}

		if (first == null || second == null)
		{
			return new OptionalText2(StringTable.Lookup(678596067));
		}

		if (first.GetType() != second.GetType())
		{
			return new OptionalText2(String.Format(StringTable.Lookup(678596060), first.GetType().FullName, second.GetType().FullName));
		}

		// Value nodes rely on their own Equals and report the type and the text of both values.
		if (first is NamedValueBase)
		{
			NamedValueBase firstValue = (NamedValueBase)first;
			NamedValueBase secondValue = (NamedValueBase)second;

			if (firstValue.Equals(secondValue))
			{
				return OptionalText2.Null;
			}

			return new OptionalText2(String.Format(StringTable.Lookup(678595962), firstValue.GetType().FullName, firstValue.GetText(), secondValue.GetText()));
		}

		if (first is Node2)
		{
			Node2 firstNode = (Node2)first;
			Node2 secondNode = (Node2)second;

			// Tag names are compared ordinally, so differences in case count.
			if (!firstNode.TagName().Equals(secondNode.TagName(), StringComparison.Ordinal))
			{
				return new OptionalText2(String.Format(StringTable.Lookup(678595737), firstNode.TagName(), secondNode.TagName()));
			}

			// Nodes that implement IMatchable decide attribute equality themselves; the rest use
			// DeclarationList.AreEqual, and both paths report the attributes as CSS text.
			if (firstNode is IMatchable)
			{
				if (!((IMatchable)firstNode).Matches(secondNode))
				{
					return new OptionalText2(String.Format(StringTable.Lookup(678595804), firstNode.TagName(), firstNode.Attributes().ToCssText(new RenderSettings()), secondNode.Attributes().ToCssText(new RenderSettings())));
				}
			}
			else if (!DeclarationList.AreEqual(firstNode.Attributes(), secondNode.Attributes()))
			{
				return new OptionalText2(String.Format(StringTable.Lookup(678595677), firstNode.TagName(), firstNode.Attributes().ToCssText(new RenderSettings()), secondNode.Attributes().ToCssText(new RenderSettings())));
			}

			// For AttributedNodeBase nodes the comparison ends once the attributes match.
			if (firstNode is AttributedNodeBase)
			{
				return OptionalText2.Null;
			}

			if (firstNode is ComponentText)
			{
				ComponentText firstText = (ComponentText)firstNode;
				ComponentText secondText = (ComponentText)secondNode;

				// Text is compared ordinally.
				if (!String.Equals(firstText.GetText(), secondText.GetText(), StringComparison.Ordinal))
				{
					return new OptionalText2(String.Format(StringTable.Lookup(678593529), firstText.TagName(), firstText.GetText(), secondText.GetText()));
				}

				return OptionalText2.Null;
			}

			if (firstNode is ElementNode2)
			{
				ElementNode2 firstElement = (ElementNode2)firstNode;
				ElementNode2 secondElement = (ElementNode2)secondNode;

				// A differing child count is reported together with debug strings of both child
				// lists.
				if (firstElement.ChildCount() != secondElement.ChildCount())
				{
					return new OptionalText2(
						String.Format(
							StringTable.Lookup(678593286),
							firstNode.TagName(),
							firstElement.ChildCount(),
							secondElement.ChildCount(),
							firstElement.ChildNodes().ToDebugString(),
							secondElement.ChildNodes().ToDebugString()));
				}

				for (int i = 0; i < firstElement.ChildCount(); i++)
				{
					LayoutNode firstChild = firstElement.ChildNodes().ItemAt(i);
					LayoutNode secondChild = secondElement.ChildNodes().ItemAt(i);

					OptionalText2 compareStatus = Compare(firstChild, secondChild);
					// Children are compared pairwise in order, and the first child result whose
					// bool conversion is false is returned at once.
					if (!(bool)compareStatus)
					{
						return compareStatus;
					}
				}

				return OptionalText2.Null;
			}

			throw new InvalidOperationException(String.Format(StringTable.Lookup(678593163), first.GetType().FullName));
		}

		throw new InvalidOperationException(String.Format(StringTable.Lookup(678593234), first.GetType().FullName));
	}

	#region IDisposable Members

	/// <summary>
	/// Implements <see cref="IDisposable.Dispose"/> method.
	/// </summary>
	public void Dispose()
	{
		// A second call returns at once because isDisposed is already set.
		if (this.isDisposed)
		{
			return;
		}

		// Attachments, the resources in sections, the element image sources, the replaced images
		// and the media data are released in that order.
		if (!EnumerableExtensions.IsEmptySequence<EncodedTextDocument>(this.attachments))
		{
			foreach (EncodedTextDocument attachment in this.attachments)
			{
				attachment.Dispose();
			}
		}

		if (!EnumerableExtensions.IsEmptySequence<PropertyCollection>(this.sections))
		{
			foreach (PropertyCollection section in this.sections)
			{
				if (section == null)
				{
					continue;
				}

				foreach (INamed item in section)
				{
					FontFaceRule fontFace = item as FontFaceRule;
					if (fontFace != null)
					{
						// Font-face parameter resources are released here as well, the same ones
						// that CollectImageResources gathers.
						foreach (FontFaceRule.ParameterList.Parameter2 parameter in fontFace.Arguments().GetParameters())
						{
							if (parameter.GetResource() != null)
							{
								parameter.GetResource().Dispose();
							}
						}

						continue;
					}

					NodeReference reference = item as NodeReference;
					if (reference == null)
					{
						continue;
					}

					foreach (ITextNode value in reference.Children())
					{
						ListStyleImageValue imageValue = value as ListStyleImageValue;
						if (imageValue != null && imageValue.GetImage() != null)
						{
							imageValue.GetImage().Dispose();
							continue;
						}

						ListStyleValue listStyle = value as ListStyleValue;
						if (listStyle != null && listStyle.GetListStyleImage().GetImage() != null)
						{
							listStyle.GetListStyleImage().GetImage().Dispose();
							continue;
						}

						ResourceContainer container = value as ResourceContainer;
						if (container != null)
						{
							foreach (IPositionable entry in container.GetItems())
							{
								ImageReference entryImage = entry as ImageReference;
								if (entryImage != null)
								{
									entryImage.Dispose();
								}
							}

							continue;
						}

						BackgroundStyle background = value as BackgroundStyle;
						if (background != null)
						{
							foreach (IPositionable entry in background.Color().GetItems())
							{
								ImageReference entryImage = entry as ImageReference;
								if (entryImage != null)
								{
									entryImage.Dispose();
								}
							}
						}
					}
				}
			}
		}

		// GetSource is still allowed here because isDisposed is set only after this loop, in
		// FireDisposedEvent.
		foreach (ImageSourceNode image in this.GetSource().FindByTagName(StringTable.Lookup(678596138)).ConvertAll(node => (ImageSourceNode)node))
		{
			if (image.Source() != null)
			{
				image.Source().Dispose();
				// Each source is cleared after it is disposed, so the element no longer holds the
				// released reference.
				image.ClearSource();
			}
		}

		// These references were detached from their elements by MergeDuplicateFonts, so the
		// element loop above does not reach them.
		foreach (ImageReference image in this.replacedImages)
		{
			image.Dispose();
		}

		foreach (MediaElement media in this.GetSource().FindByTagName(StringTable.Lookup(678596128)).ConvertAll(node => (MediaElement)node))
		{
			if (media.GetSourceData() != null)
			{
				media.GetSourceData().Dispose();
			}
		}

		// Runs last, so the handlers are told only after all resources have been released.
		this.FireDisposedEvent();
	}

	private void ThrowIfDisposed()
	{
		if (this.isDisposed)
		{
			throw new ObjectDisposedException(StringTable.Lookup(678593125));
		}
	}

	void FireDisposedEvent()
	{
		// The flag is set before the handlers run, so a handler calling a guarded member gets an
		// ObjectDisposedException.
		this.isDisposed = true;

		// The field is copied to a local so that a handler removed by another thread right now
		// cannot turn the call into a null invocation.
		EventHandler handler = this.disposed;
		if (handler != null)
		{
			handler(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Returns true only once Dispose has reached FireDisposedEvent.
	/// </summary>
	public bool IsReady()
	{
		return this.isDisposed;
	}

	public void AddDisposedHandler(EventHandler handler)
	{
		EventHandler current = this.disposed;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler combined = (EventHandler)Delegate.Combine(previous, handler);
			// Lock-free update: if another thread changed the field after it was read,
			// CompareExchange returns the new value, and the loop combines again from that value.
			current = Interlocked.CompareExchange(ref this.disposed, combined, previous);
		}
		while (current != previous);
	}

	public void RemoveDisposedHandler(EventHandler handler)
	{
		EventHandler current = this.disposed;
		EventHandler previous;
		do
		{
			previous = current;
			// Removal uses the same retry loop, and removing a handler that is not present leaves
			// the delegate unchanged.
			EventHandler remaining = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref this.disposed, remaining, previous);
		}
		while (current != previous);
	}

	#endregion
	#endregion
}
