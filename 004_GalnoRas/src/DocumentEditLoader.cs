using System;
using System.IO;
using System.Collections.Generic;

using ZenbeMex;
using ZenbeMex.Pdf2Word;

using GalnoRas.Editor;
using GalnoRas.Editor.Options;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

using HtmlLoadOptions = ZenbeMex.Loading.HtmlLoadOptions;
using LoadOptions = ZenbeMex.Loading.LoadOptions;
using PdfLoadOptions = ZenbeMex.Loading.PdfLoadOptions;

/// <summary>
/// Service class for loading WordProcessing documents by using ZenbeMex.dll library.
/// </summary>
internal static partial class DocumentEditLoader
{
	/// <summary>
	/// This one shared entry is added to every style sheet in ConfigureDocumentFonts, removing
	/// underlines from all anchors.
	/// </summary>
	private static readonly StyleEntry anchorStyle = new StyleEntry(SelectorList2.FromSimpleSelector(new StringKey("a")), new CssDeclarationBlock(TextDecorationProperty.None));

	/// <summary>
	/// Loads the specified document with the use of ZenbeMex.dll.
	/// </summary>
	/// <param name="documentStream">The stream containing the document data.</param>
	/// <param name="password">The password to open this document.</param>
	/// <param name="documentInstance">The holder of the already loaded document.</param>
	/// <param name="editOptions">The options specified for editing document.</param>
	/// <returns>The HTML representation of this document.</returns>
	internal static HtmlDom2 OpenWordProcessing(Stream documentStream, string password, OfficeDocumentsContainer documentInstance, WordProcessingEditOptions editOptions)
	{
		// With no cached document, the format comes from the stream. Otherwise the cached document
		// supplies it and no detection runs.
		if (documentInstance.GetDocument() == null)
		{
			StreamUtilities.ValidateInputStream(documentStream, false);
			if (editOptions == null)
			{
				throw new ArgumentNullException(nameof(editOptions), "Internal error - Specified edit options cannot be NULL at this point");
			}
			bool documentIsEncrypted = !string.IsNullOrEmpty(password);
			// Format detection can move the stream, so the position is restored for the Document
			// constructor. This happens only when the stream can seek.
			long poos = documentStream.Position;
			var detectedFileFormat = FileFormatUtil.DetectFileFormat(documentStream);
			if (documentStream.Position != poos)
			{
				if (documentStream.CanSeek)
				{
					documentStream.Position = poos;
				}
			}

			if (detectedFileFormat.LoadFormat == LoadFormat.Unknown)
			{
				throw new InvalidFormatException("Specified document is not of WordProcessing format");
			}
			// E-books are rejected here because OpenEbook loads them with EbookEditOptions.
			if (detectedFileFormat.LoadFormat == LoadFormat.Epub ||
				detectedFileFormat.LoadFormat == LoadFormat.Mobi ||
				detectedFileFormat.LoadFormat == LoadFormat.Azw3)
			{
				throw new InvalidFormatException(string.Format("Specified document is an e-book in '{0}' format, while inappropriate WordProcessingEditOptions are specified. Use EbookEditOptions instead.", detectedFileFormat.LoadFormat));
			}
			// PDF is not accepted with WordProcessing options. OpenFixedLayout loads it with
			// PdfLoadOptions.
			if (detectedFileFormat.LoadFormat == LoadFormat.Pdf && editOptions != null)
			{
				throw new InvalidFormatException(string.Format("Trying to edit a document as {0} ({1} are specified), while it was loaded into the Editor class as a {2} document", "WordProcessing", typeof(WordProcessingEditOptions), LoadFormat.Pdf.ToString()));
			}

			// A missing password is reported before loading starts, giving
			// PasswordRequiredException rather than a load failure.
			if (detectedFileFormat.IsEncrypted && !documentIsEncrypted)
			{
				throw new PasswordRequiredException("Cannot edit input document, because it is encrypted, while password is not specified in the 'ILoadOptions'");
			}

			LoadOptions loadOptions;
			if (detectedFileFormat.LoadFormat == LoadFormat.Html || detectedFileFormat.LoadFormat == LoadFormat.Mhtml)
			{
				// HTML and MHTML can reference external resources, and each request is limited to
				// 5000 ms.
				loadOptions = new HtmlLoadOptions { WebRequestTimeout = 5000 }; // 5 sec.
			}
			else
			{
				loadOptions = new LoadOptions();
			}
			loadOptions.LoadFormat = detectedFileFormat.LoadFormat;
			// The password is passed only for formats detected as encrypted.
			if (detectedFileFormat.IsEncrypted)
			{
				loadOptions.Password = password;
			}

			// When CheckStatus is true, the full document is cached in documentInstance and
			// reused. Otherwise it is loaded cut after page two and not cached, so every call
			// reads the stream again.
			if (LicenseState3.DefaultResources.CheckStatus())
			{
				documentInstance.SetDocument(LoadDocument(documentStream, loadOptions, true));
				return OpenDocument(documentInstance.GetDocument(), editOptions);
			}
			return OpenDocument(LoadDocument(documentStream, loadOptions, false), editOptions);
		}

		// Reaching here means a document is already cached. The stream is read again only when
		// CheckStatus is false.
		if (LicenseState3.DefaultResources.CheckStatus())
		{
			return OpenDocument(documentInstance.GetDocument(), editOptions);
		}

		LoadOptions loadOptions2;
		if (documentInstance.GetDocument().OriginalLoadFormat == LoadFormat.Html || documentInstance.GetDocument().OriginalLoadFormat == LoadFormat.Mhtml)
		{
			loadOptions2 = new HtmlLoadOptions { WebRequestTimeout = 5000 }; // 5 sec.
		}
		else
		{
			loadOptions2 = new LoadOptions();
		}
		loadOptions2.LoadFormat = documentInstance.GetDocument().OriginalLoadFormat;
		// Unlike the first load, the password is set unconditionally, even when it is null or
		// empty.
		loadOptions2.Password = password;
		return OpenDocument(LoadDocument(documentStream, loadOptions2, false), editOptions);
	}

	/// <summary>
	/// Loads the specified document with the use of ZenbeMex.dll.
	/// </summary>
	/// <param name="documentStream">The stream containing the document data.</param>
	/// <param name="password">The password to open this document.</param>
	/// <param name="editOptions">The options specified for editing document.</param>
	/// <returns>
	/// The HTML representation of this document.
	/// </returns>
	internal static HtmlDom2 OpenFixedLayout(Stream documentStream, string password, FixedLayoutEditOptionsBase editOptions)
	{
		if (editOptions == null)
		{
			throw new ArgumentNullException(nameof(editOptions), "Internal error - Specified edit options cannot be NULL at this point");
		}
		PdfLoadOptions loadOptions = new PdfLoadOptions();
		if (!string.IsNullOrEmpty(password))
		{
			loadOptions.Password = password;
		}
		loadOptions.SkipPdfImages = editOptions.SkipImages;
		var pageSelect = editOptions.Pages;
		// Key is the first page index and Value is the number of pages to read.
		KeyValuePair<int, int> startAndCount = pageSelect.GetBounds();
		loadOptions.PageIndex = startAndCount.Key;
		loadOptions.PageCount = editOptions.Pages.GetBounds().Value;
		loadOptions.ConvertMetafilesToPng = true;
		Document document = LoadDocument(documentStream, loadOptions);
		// The PDF is edited as WordProcessing content, and only the pagination setting carries
		// over from the fixed-layout options.
		var wordProcessingEditOptions = new WordProcessingEditOptions(editOptions.EnablePagination);
		return OpenDocument(document, wordProcessingEditOptions);
	}

	/// <summary>
	/// Loads the e-book with ZenbeMex.dll.
	/// </summary>
	/// <param name="documentStream">The stream containing the document data.</param>
	/// <param name="editOptions">The options specified for editing document.</param>
	/// <returns>
	/// The HTML representation of this document.
	/// </returns>
	internal static HtmlDom2 OpenEbook(Stream documentStream, EbookEditOptions editOptions)
	{
		if (editOptions == null)
		{
			throw new ArgumentNullException(nameof(editOptions), "Internal error - Specified edit options cannot be NULL at this point");
		}
		long position = documentStream.Position;
		var detectedFileFormat = FileFormatUtil.DetectFileFormat(documentStream);
		if (documentStream.Position != position && documentStream.CanSeek)
		{
			documentStream.Position = position;
		}
		// Only EPUB, MOBI and AZW3 are accepted. Every other detected format throws.
		if (detectedFileFormat.LoadFormat != LoadFormat.Epub && detectedFileFormat.LoadFormat != LoadFormat.Mobi && detectedFileFormat.LoadFormat != LoadFormat.Azw3)
		{
			throw new InvalidFormatException(
				string.Format("Trying to edit document as e-Book, while its format cannot be recognized as e-Book, but it is '{0}'", detectedFileFormat.LoadFormat));
		}
		var loadOptions = new LoadOptions(detectedFileFormat.LoadFormat, null, null);
		// The CheckStatus result decides whether all pages are kept or the book is cut after page
		// two.
		var document = LoadDocument(documentStream, loadOptions, LicenseState3.DefaultResources.CheckStatus());
		return OpenDocument(document, editOptions.ToWordProcessingOptions());
	}

	/// <summary>
	/// Loads the specified document with the use of ZenbeMex.dll.
	/// </summary>
	/// <param name="documentStream">The stream containing the document data.</param>
	/// <param name="fileFormat">The load options.</param>
	/// <param name="keepAllPages">If set to <c>true</c> all pages are kept, otherwise the document is cut after the second page.</param>
	/// <returns>The loaded document object instance.</returns>
	internal static Document LoadDocument(Stream documentStream, LoadOptions fileFormat, bool keepAllPages)
	{
		Document result;
		// Options are adjusted before the constructor reads them.
		DocumentHelper.ProcessLoadOptions(fileFormat, keepAllPages);
		try
		{
			var document = new Document(documentStream, fileFormat);
			result = document;
		}
		catch (ZenbeMex.IncorrectPasswordException)
		{
			// The Aspose exception is mapped to the editor's own type so callers catch a single
			// exception type.
			throw new GalnoRas.Editor.IncorrectPasswordException("Cannot edit input document, because it is encrypted, while password is not specified in the 'ILoadOptions'");
		}
		// With keepAllPages false, a 5-page document comes back with pages 1 and 2. Documents of
		// two pages or fewer are returned as loaded.
		if (!keepAllPages)
		{
			if (result.PageCount > 2)
			{
				return PageTrimmer.RemovePagesAfter(result, 2);
			}
		}
		return result;
	}

	/// <summary>
	/// Adds the styles of the document and embeds its fonts.
	/// </summary>
	/// <param name="document">The document being edited.</param>
	/// <param name="styleSheet">The style sheet receiving the styles.</param>
	/// <param name="options">The edit options provided by user.</param>
	internal static void ConfigureDocumentFonts(Document document, StyleSheet styleSheet, WordProcessingEditOptions options)
	{
		// The anchor style is added before the document's own styles are written.
		styleSheet.Add(anchorStyle);
		StyleCssExporter.WriteAllStyles(document, styleSheet);

		// Font loading process
		if (options != null && options.FontExtraction != FontExtractionOptions.NotExtract)
		{
			// Null options or NotExtract skip embedding, leaving only styles in the sheet.
			FontEmbedder fontLoader = new FontEmbedder();
			fontLoader.EmbedFonts(document, options.FontExtraction, styleSheet, options.ExtractOnlyUsedFont);
		}
	}

	/// <summary>
	/// Prepares the HTML representation of the document for editing.
	/// </summary>
	/// <param name="document">The HTML representation of the document.</param>
	/// <param name="styleSheet">The style sheet of the document.</param>
	internal static void PrepareEditor(HtmlDom2 document, StyleSheet styleSheet)
	{
		// The per-document name generator and header/footer registry are released after
		// conversion.
		ParagraphConverter.Convert(document);
		FootnoteFormatter.Format(document, styleSheet);
		CommentHelper.ConvertComments(document, styleSheet);
		HtmlNameGenerator.Release(document);
		HeaderFooterRegistry.Release(document.GetInstanceId());
	}

	/// <summary>
	/// Same as the overload above, but without footnote and comment conversion, since there is no
	/// style sheet.
	/// </summary>
	private static void PrepareEditor(HtmlDom2 document)
	{
		ParagraphConverter.Convert(document);
		HtmlNameGenerator.Release(document);
		HeaderFooterRegistry.Release(document.GetInstanceId());
	}

	internal static void SetFormFieldValues(HtmlDom2 document, string className)
	{
		// Descendants that are not DocumentNode are skipped.
		foreach (DocumentNode2 node in document.GetBody().Descendants())
		{
			DocumentNode element = node as DocumentNode;
			if (element == null)
			{
				continue;
			}

			// Every FormAssociated bit must be set for the class to be added.
			if ((element.CreateWriter() & ContentCategories.FormAssociated) == ContentCategories.FormAssociated)
			{
				CssClassList classList = element.GetContext().GetClassList();
				classList.AddClass(className);
			}
		}
	}

	/// <summary>
	/// Creates the paper (page size) and the margin properties declarations.
	/// </summary>
	/// <param name="pageSetup">Page setup settings from which we will create page layout values.</param>
	/// <returns>Page layout declaration block.</returns>
	internal static CssDeclarationBlock BuildPageLayoutCss(PageSetup pageSetup)
	{
		CssDeclarationBlock pageLayout = new CssDeclarationBlock();
		// If all four margins compare equal, one shorthand declaration is written. For example, 72
		// pt on every side gives a single margin of 72pt; otherwise four separate declarations are
		// written.
		if (ValueHelpers.AreEqual(pageSetup.TopMargin, pageSetup.BottomMargin) &&
			ValueHelpers.AreEqual(pageSetup.TopMargin, pageSetup.LeftMargin) &&
			ValueHelpers.AreEqual(pageSetup.TopMargin, pageSetup.RightMargin))
		{
			//common declaration of margins (small variant with less CSS declarations)
			pageLayout.Add(MarginStyle.FromLength(Length.FromValueWithUnit(pageSetup.TopMargin, Length.Unit.Pt)));
		}
		else
		{
			pageLayout.Add(MarginTopProperty.FromLength(Length.FromValueWithUnit(pageSetup.TopMargin, Length.Unit.Pt)));
			pageLayout.Add(MarginRightValue2.FromLength(Length.FromValueWithUnit(pageSetup.RightMargin, Length.Unit.Pt)));
			pageLayout.Add(MarginBottom.FromLength(Length.FromValueWithUnit(pageSetup.BottomMargin, Length.Unit.Pt)));
			pageLayout.Add(LeftMargin.FromLength(Length.FromValueWithUnit(pageSetup.LeftMargin, Length.Unit.Pt)));
		}
		// Page size is always added, in points.
		pageLayout.Add(PageSelector.PageSizeValue.FromLengths(Length.FromValueWithUnit(pageSetup.PageWidth, Length.Unit.Pt), Length.FromValueWithUnit(pageSetup.PageHeight, Length.Unit.Pt)));

		return pageLayout;
	}

	/// <summary>
	/// Loads the PDF document with the use of ZenbeMex.dll.
	/// </summary>
	/// <param name="documentStream">The stream containing the document data.</param>
	/// <param name="fileFormat">The PDF load options.</param>
	/// <returns>The loaded document object instance.</returns>
	private static Document LoadDocument(Stream documentStream, PdfLoadOptions fileFormat)
	{
		var doc = new Document();
		// The empty document is prepared before the plugin fills it.
		DocumentHelper.ProcessDocument(doc, true);
		PdfDocumentReaderPlugin pluginForPdf = new PdfDocumentReaderPlugin();
		try
		{
			pluginForPdf.Read(documentStream, fileFormat, doc);
		}
		catch (ZenbeMex.Pdf2Word.Import.Decryption.PasswordProtectedFileException)
		{
			// No password gives PasswordRequiredException, while a wrong one gives
			// IncorrectPasswordException.
			if (string.IsNullOrEmpty(fileFormat.Password))
			{
				throw new PasswordRequiredException("PDF document is protected and thus requires password for opening");
			}
			else
			{
				throw new GalnoRas.Editor.IncorrectPasswordException("Invalid password is provided for the protected PDF document");
			}
		}

		if (LicenseState3.DefaultResources.CheckStatus())
		{
			if (doc.PageCount > 2)
			{
				return PageTrimmer.RemovePagesAfter(doc, 2);
			}
		}

		return doc;
	}
}
