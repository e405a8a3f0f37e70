/*
 * Loads a word-processing document from the stream container, applies the caller's load options to
 * it, and exposes its embedded OLE objects as named streams. ConvertCore first rejects an
 * encrypted file that has no password, then builds library load options and loads the document. It
 * then unlinks some fields, runs the optional layout, field and font steps, and finally
 * regenerates barcode fields. Encryption is detected once and cached for IsEnabled and
 * GetDocumentInfo.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Fonts;
using ZenbeMex.Loading;
using ZenbeMex.Shaping.HarfBuzz;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Exceptions;
using GalnoRas.Conversion.Options.Load;

internal sealed partial class ConvertingDocument : WordDocumentProcessor, IEnabledState, IStreamSet
{
	/// <summary>
	/// Cached encryption flag; null until the first IsEnabled call reads the stream.
	/// </summary>
	private bool? isEncrypted;

	public override void ConvertCore()
	{
		WordProcessingLoadOptions wordProcessingLoadOptions = GetLoadOptions(GetOptions());
		// The password check runs before any load, so an encrypted file without a password fails
		// fast with the file type instead of inside the loader.
		if (IsEnabled() && string.IsNullOrEmpty(wordProcessingLoadOptions.Password))
		{
			throw new PasswordRequiredException(GetFileType());
		}
		ZenbeMex.Loading.LoadOptions asposeLoadOptions = ConvertLoadOptions(wordProcessingLoadOptions);
		document = LoaderFactory2.LoadCadWithOptions((Stream)GetStreamContainer(), asposeLoadOptions);
		// The overload taking the loaded document unlinks fields; the overload taking the options
		// then works on GetContent(). Hyphenation and barcode handling run only after both.
		FixLayout(document);
		FixLayout(wordProcessingLoadOptions);
		if (wordProcessingLoadOptions.UseTextShaper)
		{
			GetContent().LayoutOptions.TextShaperFactory = HarfBuzzTextShaperFactory.Instance;
		}
		document.HyphenationOptions.AutoHyphenation = wordProcessingLoadOptions.HyphenationOptions.AutoHyphenation;
		document.HyphenationOptions.HyphenateCaps = wordProcessingLoadOptions.HyphenationOptions.HyphenateCaps;
		FixBarcodeFields(document);
	}

	public bool IsEnabled()
	{
		// Later calls return the cached result without detecting the stream format again.
		if (isEncrypted.HasValue)
		{
			return isEncrypted.GetValueOrDefault();
		}
		FileFormatInfo fileFormatInfo = FileFormatUtil.DetectFileFormat((Stream)GetStreamContainer());
		isEncrypted = fileFormatInfo.IsEncrypted;
		return isEncrypted.GetValueOrDefault();
	}

	public override IDocumentInfo GetDocumentInfo()
	{
		return new WordProcessingDocumentInfo(GetContent(), IsEnabled(), GetFileType(), GetDocumentLoadOptions());
	}

	private static WordProcessingLoadOptions GetLoadOptions(GalnoRas.Conversion.Options.Load.LoadOptions loadOptions)
	{
		// Options of any other type, or null, fall back to a default WordProcessingLoadOptions, so
		// callers never get null.
		WordProcessingLoadOptions wordProcessingLoadOptions = loadOptions as WordProcessingLoadOptions;
		if (wordProcessingLoadOptions == null)
		{
			wordProcessingLoadOptions = new WordProcessingLoadOptions();
		}
		return wordProcessingLoadOptions;
	}

	private static ZenbeMex.Loading.LoadOptions ConvertLoadOptions(WordProcessingLoadOptions loadOptions)
	{
		ZenbeMex.Loading.LoadOptions loadOptions2 = new ZenbeMex.Loading.LoadOptions();
		// A new FontSettings seeded with the default font sources keeps the substitution changes
		// below off the shared FontSettings.DefaultInstance.
		loadOptions2.FontSettings = new FontSettings();
		loadOptions2.FontSettings.SetFontsSources(FontSettings.DefaultInstance.GetFontsSources());
		loadOptions2.FontSettings.SubstitutionSettings.FontInfoSubstitution.Enabled = loadOptions.AutoFontSubstitution;
		if (loadOptions.SkipExternalResources)
		{
			loadOptions2.ResourceLoadingCallback = new WhitelistResourceCallback(loadOptions);
		}
		if (!string.IsNullOrEmpty(loadOptions.DefaultFont))
		{
			loadOptions2.FontSettings.SubstitutionSettings.DefaultFontSubstitution.DefaultFontName = loadOptions.DefaultFont;
		}
		// A null list gives null, which is not > 0, so both null and empty lists are skipped. Each
		// entry maps one original font to exactly one substitute.
		if (loadOptions.FontSubstitutes?.Count > 0)
		{
			foreach (FontSubstitute fontSubstitute in loadOptions.FontSubstitutes)
			{
				loadOptions2.FontSettings.SubstitutionSettings.TableSubstitution.AddSubstitutes(fontSubstitute.OriginalFontName, new string[1] { fontSubstitute.SubstituteFontName });
			}
		}
		if (!string.IsNullOrEmpty(loadOptions.Password))
		{
			loadOptions2.Password = loadOptions.Password;
		}
		return loadOptions2;
	}

	private void FixLayout(WordProcessingLoadOptions loadOptions)
	{
		try
		{
			// Locking date fields comes before UpdateFields so that update leaves them at their
			// loaded values.
			if (loadOptions.KeepDateFieldOriginalValue)
			{
				FreezeDateFieldValue();
			}
			if (loadOptions.UpdatePageLayout)
			{
				GetContent().UpdatePageLayout();
			}
			if (loadOptions.UpdateFields)
			{
				GetContent().UpdateFields();
				ClearTableOfContentIfNoRecords();
			}
		}
		catch
		{
		}
		// Any exception above is swallowed and skips the remaining steps in the try block, but
		// font embedding still runs.
		EmbedFonts(loadOptions.EmbedTrueTypeFonts);
	}

	private void ClearTableOfContentIfNoRecords()
	{
		Field[] array = GetContent().Range.Fields.ToArray();
		foreach (Field field in array)
		{
			if (!(field is FieldToc fieldToc))
			{
				continue;
			}
			// Only the first TOC field is examined, because of the break below. If it shows that
			// message, its custom styles are cleared and all fields are updated again.
			if (fieldToc.DisplayResult == "No table of contents entries found.")
			{
				fieldToc.CustomStyles = null;
				GetContent().UpdateFields();
			}
			break;
		}
	}

	private void FreezeDateFieldValue()
	{
		Field[] array = GetContent().Range.Fields.ToArray();
		foreach (Field field in array)
		{
			if (!(field is FieldDate fieldDate))
			{
				continue;
			}
			fieldDate.IsLocked = true;
		}
	}

	private static void FixBarcodeFields(ZenbeMex.Document document)
	{
		// The barcode generator is set, and fields are updated a second time, only when at least
		// one display-barcode field exists.
		bool flag = false;
		foreach (Field item in document.Range.Fields)
		{
			if (item is FieldDisplayBarcode)
			{
				flag = true;
				break;
			}
		}
		if (flag)
		{
			document.FieldOptions.BarcodeGenerator = new BarcodeGenerator2();
			document.UpdateFields();
		}
	}

	/// <summary>
	/// One flag sets system-font embedding, TrueType embedding and font subsetting all together.
	/// </summary>
	private void EmbedFonts(bool settings)
	{
		GetContent().FontInfos.EmbedSystemFonts = settings;
		GetContent().FontInfos.EmbedTrueTypeFonts = settings;
		GetContent().FontInfos.SaveSubsetFonts = settings;
	}

	private void FixLayout(ZenbeMex.Document document)
	{
		IEnumerable<Field> fields = document.Range.Fields;
		// Unlinks each field whose start node's parent has no previous sibling, that is, a field
		// starting in the first child of its container.
		using (IEnumerator<Field> enumerator = fields.Where((Field _) => _.Start.Parent.PreviousSibling == null).GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				enumerator.Current.Unlink();
			}
		}
	}

	public IEnumerable<INamedStream> GetStreams()
	{
		// Lazy iterator: each OLE shape is saved into a new MemoryStream only when enumerated, and
		// the caller receives that stream.
		foreach (Shape item in from n in document.GetChildNodes(NodeType.Shape, isDeep: true).Cast<Shape>()
			where n.IsOleObject
			select n)
		{
			MemoryStream memoryStream = new MemoryStream();
			item.OleFormat.Save(memoryStream);
			string text = item.OleFormat.SuggestedFileName + item.OleFormat.SuggestedExtension;
			string extension = Path.GetExtension(item.OleFormat.IconCaption);
			// Path.GetExtension keeps the dot, so the comparison is with the dotted extension. For
			// example, caption "Budget.xlsx" with suggested ".xlsx" gives "Budget.xlsx" instead of
			// SuggestedFileName plus ".xlsx".
			if (extension == item.OleFormat.SuggestedExtension)
			{
				text = item.OleFormat.IconCaption;
			}
			yield return new NamedStreamEntry(text, memoryStream);
		}
	}

	private sealed partial class WhitelistResourceCallback : IResourceLoadingCallback
	{
		/// <summary>
		/// A null whitelist becomes an empty list, so every resource is then skipped.
		/// </summary>
		private readonly IList<string> whitelistedResources;

		public WhitelistResourceCallback(IResourceLoadingOptions loadOptions)
		{
			whitelistedResources = loadOptions.WhitelistedResources ?? new List<string>();
		}

		public ResourceLoadingAction ResourceLoading(ResourceLoadingArgs args)
		{
			ResourceLoadingClosure closure = new ResourceLoadingClosure();
			closure.Args = args;
			// A resource keeps the default action only when some whitelist entry satisfies
			// closure.IsWhitelisted for these args; an empty list gives Skip.
			if (!whitelistedResources.Any(closure.IsWhitelisted))
			{
				return ResourceLoadingAction.Skip;
			}
			return ResourceLoadingAction.Default;
		}

		internal sealed partial class ResourceLoadingClosure
		{
			public ResourceLoadingArgs Args;
		}
	}
}
