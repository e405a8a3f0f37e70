/*
 * Saves a document as a package of HTML parts. SaveHtml renders the document into memory with
 * adjusted HTML options, gathers the rendered parts, images and an optional thumbnail cover page,
 * and adds them to one package. It then adds a container entry, a package document and a table of
 * contents, and saves the package to the output stream. PrepareContent must run before the three
 * writers because it fills the content parts, resource map, thumbnail flag and navigation entries
 * they read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using ZenbeMex.Saving;
internal sealed class HtmlDocumentSaver : ISaveOptionsResolver
{
	private SaveContext saveContext;

	private HtmlSaveOptions options;

	private Package package;

	private string title;

	private bool hasThumbnail;

	private IList<SettingsRecord> navigationEntries;

	private string identifier;

	/// <summary>
	/// Every resource that goes into the package, in the order it was added; AddResourcesToPackage
	/// walks this list.
	/// </summary>
	private readonly List<BinaryResourceBase> resources = new List<BinaryResourceBase>();

	/// <summary>
	/// Parts passed to the package document writer as content, in this order: the cover page when a
	/// thumbnail exists, then rendered content items, then the main stream.
	/// </summary>
	private readonly List<BinaryResourceBase> contentParts = new List<BinaryResourceBase>();

	/// <summary>
	/// Non-content resources keyed by name; the values are passed to the package document writer.
	/// </summary>
	private readonly ItemMap<BinaryResourceBase> resourceMap = new ItemMap<BinaryResourceBase>();

	/// <summary>
	/// Shared by the package document writer, the table of contents writer and
	/// AddResourcesToPackage, so each resource maps to the same file name in all three.
	/// </summary>
	private readonly FileNameMapper fileNameMapper = new FileNameMapper(StringTable2.Lookup(-2076438309));

	private static readonly Regex invalidTitleChars = new Regex(StringTable2.Lookup(-2076438316), RegexOptions.Singleline);

	public HtmlDocumentSaver()
	{
	}

	SaveOutputParameters ISaveOptionsResolver.SaveHtml(SaveContext context)
	{
		saveContext = context;
		saveContext.AssignZOrderWithOffsets();
		package = new Package();
		// A new GUID for each save, with a fixed prefix, goes to both the package document writer
		// and the table of contents writer.
		identifier = StringTable2.Lookup(-2076438275) + GuidFactory.NewGuid().ToString();
		title = GetTitle();
		// This must run first, because it sets hasThumbnail, contentParts, resourceMap and
		// navigationEntries, which the three writers below read.
		PrepareContent();
		WriteContainer();
		WritePackageDocument();
		WriteTableOfContents();
		package.eqce(saveContext.outputStream, StringTable2.Lookup(-2076875153));
		return new SaveOutputParameters(StringTable2.Lookup(-2076875153));
	}

	private string GetTitle()
	{
		// The title is trimmed and every match of invalidTitleChars is removed. If
		// StringHelper.IsValid rejects the result, the file name without its extension is used,
		// and failing that a fixed default.
		string cleaned = invalidTitleChars.Replace(saveContext.SourceDocument.BuiltInDocumentProperties.Title.Trim(), string.Empty);
		if (StringHelper.IsValid(cleaned))
		{
			return cleaned;
		}
		if (StringHelper.IsValid(saveContext.GetFileName()))
		{
			return Path.GetFileNameWithoutExtension(saveContext.GetFileName());
		}
		return StringTable2.Lookup(-2076404908);
	}

	private void WriteContainer()
	{
		ryf writer = new ryf(title, saveContext);
		writer.dviw();
		package.eqce().dekc(writer.awwq());
	}

	private void WritePackageDocument()
	{
		iuh writer = new iuh(title, saveContext, contentParts, resourceMap.Values, fileNameMapper, hasThumbnail, identifier);
		writer.cclh();
		package.eqce().dekc(writer.awwq());
	}

	private void WriteTableOfContents()
	{
		pzq writer = new pzq(title, saveContext, navigationEntries, identifier, fileNameMapper);
		writer.dnbq();
		package.eqce().dekc(writer.awwq());
	}

	private void PrepareContent()
	{
		// Several export settings are forced on the options object returned by fhuu(), whatever
		// the caller chose.
		options = ((HtmlSaveOptions)saveContext.saveOptions).fhuu();
		options.ExportXhtmlTransitional = true;
		options.ExportTextInputFormFieldAsText = true;
		options.fhus(StringTable2.Lookup(-2076434519));
		options.fhuw(true);
		options.fhus(true);
		options.ExportFontsAsBase64 = false;
		int codePage = options.Encoding.CodePage;
		// Any encoding other than UTF-8 or either UTF-16 byte order is replaced with UTF-8 without
		// a byte order mark. For example, code page 1252 becomes UTF-8, while 1200 is kept.
		if (codePage != System.Text.Encoding.UTF8.CodePage && codePage != System.Text.Encoding.Unicode.CodePage && codePage != System.Text.Encoding.BigEndianUnicode.CodePage)
		{
			options.Encoding = new UTF8Encoding(false);
		}
		// The main memory stream exists only when the document is not split. With splitting on it
		// stays null, and AddMainContent then adds nothing.
		MemoryStream mainStream = options.DocumentSplitCriteria == DocumentSplitCriteria.None ? new MemoryStream() : null;
		wpk navigation = new wpk(options.NavigationMapLevel);
		ItemStore2 store = new ItemStore2();
		jeg writer = new jeg(saveContext.SourceDocument, mainStream, null, options, saveContext, store, navigation);
		// The navigation builder is linked to the writer before cfdo runs, and its entries are
		// read back afterwards into navigationEntries.
		navigation.evgk(writer);
		writer.cfdo();
		AddThumbnail();
		AddResources(store.GetItems());
		AddMainContent(mainStream);
		navigationEntries = navigation.evgk();
		// Puts every collected resource, including the thumbnail and cover page, into the package
		// before the container, package document and table of contents entries are added.
		AddResourcesToPackage();
	}

	private void AddThumbnail()
	{
		byte[] thumbnail = saveContext.SourceDocument.BuiltInDocumentProperties.Thumbnail;
		// hasThumbnail also tells the package document writer whether a thumbnail entry exists.
		hasThumbnail = ArrayUtil2.ctks(thumbnail);
		if (hasThumbnail)
		{
			ImageFormat3 format = ImageCodecHelper.DetectFormat(thumbnail);
			// An unknown or unsupported format throws before anything is added, which aborts the
			// whole save.
			CheckThumbnailFormat(format);
			string extension = ControlKindTable.GetAlternateName(format);
			string fileName = StringTable2.Lookup(-2076438291) + extension;
			AddThumbnailResource(fileName, extension, thumbnail);
			AddCoverPage(fileName);
		}
	}

	private void AddResources(IList<BinaryResourceBase> items)
	{
		foreach (BinaryResourceBase item in items)
		{
			resources.Add(item);
			// Items whose bzrz() equals the same lookup value passed to options.fhus in
			// PrepareContent count as content parts. Every other item is stored in the map by its
			// bzsa() name.
			if (item.bzrz() == StringTable2.Lookup(-2076434519))
			{
				contentParts.Add(item);
			}
			else
			{
				resourceMap.Add(item.bzsa(), item);
			}
		}
	}

	private void AddMainContent(MemoryStream stream)
	{
		if (stream != null)
		{
			BinaryResourceBase part = new EmbeddedSegment(options.Encoding, options.fhvb(), dsy.awwp(title, true), stream);
			resources.Add(part);
			contentParts.Add(part);
		}
	}

	private void AddResourcesToPackage()
	{
		foreach (BinaryResourceBase resource in resources)
		{
			// Each package entry name is a fixed prefix plus the mapped file name of the
			// resource's bzsa() value.
			DocumentSource source = new DocumentSource(StringTable2.Lookup(-2076438481) + fileNameMapper.Map(resource.bzsa()), resource.CreateStream());
			package.eqce().dekc(source);
		}
	}

	private void AddThumbnailResource(string fileName, string extension, byte[] data)
	{
		string path = StringTable2.Lookup(-2076437742) + fileName;
		BinaryResourceBase resource = new EmbeddedSegment(StringTable2.Lookup(-2076437747) + extension, path, data);
		resources.Add(resource);
		// Registering the thumbnail in resourceMap under its prefixed path also lists it among the
		// package document's resources.
		resourceMap.Add(path, resource);
	}

	private void AddCoverPage(string imageName)
	{
		// Builds a minimal page in memory whose body holds one image element pointing at
		// imageName. The page is added as a content part ahead of the rendered document.
		MemoryStream stream = new MemoryStream();
		try
		{
			HtmlStreamWriter writer = new HtmlStreamWriter(stream, options);
			writer.BeginDocument(StringTable2.Lookup(-2076875024));
			writer.StartElement(StringTable2.Lookup(-2076910653));
			writer.WriteElement(StringTable2.Lookup(-2076873805), StringTable2.Lookup(-2076437704));
			writer.StartElement(StringTable2.Lookup(-2076937115));
			writer.WriteAttribute(StringTable2.Lookup(-2076907344), StringTable2.Lookup(-2076937071));
			writer.WriteText(StringTable2.Lookup(-2076437708));
			writer.CloseNamedElement(StringTable2.Lookup(-2076937115));
			writer.CloseNamedElement(StringTable2.Lookup(-2076910653));
			writer.StartElement(StringTable2.Lookup(-2076873809));
			writer.OpenElement(StringTable2.Lookup(-2076940194), NodeKind2.Block);
			writer.WriteAttribute(StringTable2.Lookup(-2076939928), imageName);
			writer.WriteAttribute(StringTable2.Lookup(-2076939426), StringTable2.Lookup(-2076437641));
			writer.WriteAttribute(StringTable2.Lookup(-2076937115), StringTable2.Lookup(-2076437659));
			writer.CloseNamedElement(StringTable2.Lookup(-2076940194));
			writer.CloseNamedElement(StringTable2.Lookup(-2076873809));
			writer.EndDocument();
			BinaryResourceBase page = new EmbeddedSegment(options.Encoding, options.fhvb(), StringTable2.Lookup(-2076437622), stream);
			resources.Add(page);
			contentParts.Add(page);
		}
		finally
		{
			stream.Dispose();
		}
	}

	private static void CheckThumbnailFormat(ImageFormat3 format)
	{
		// Only JPEG, PNG and GIF thumbnails are accepted. Unknown raises
		// InvalidOperationException, and any other detected format raises NotSupportedException.
		switch (format)
		{
		case ImageFormat3.Unknown:
			throw new System.InvalidOperationException(StringTable2.Lookup(-2076437578));
		case ImageFormat3.Jpeg:
		case ImageFormat3.Png:
		case ImageFormat3.Gif:
			return;
		default:
			throw new System.NotSupportedException(StringTable2.Lookup(-2076437565));
		}
	}
}
