/*
 * Supporting types for signature code, mostly independent of one another. They include small state
 * holders for save and verification steps, a file store that resolves and opens files for reading,
 * a text builder over ExportState items, an RC2 encryptor that derives its key and IV from a
 * password and salt, a PDF handler that adds text-sticker annotations, drawing conversions and a
 * verifier. The largest part, ImageFormatDetector, finds a stream's FileFormat by running a chain
 * of detectors in a fixed order. Raw header-byte signatures are checked first, then library probes
 * through Aspose.Cells, Aspose.Slides, ZenbeMex and DraneZo. Every detector that reads sets the
 * stream position to 0 first, so none depends on where an earlier one left it.
 */
using GalnoRas.Signature.Config;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Options;
using System;
using System.IO;
using System.Linq;

/// <summary>
/// Carries the signature type and save options for one save. Each value has a getter and setter
/// overload with the same name. The constructor assigns both through those setters, so the fields
/// hold exactly what was passed, null options included.
/// </summary>
internal class SignatureSaveContext : ComponentBase
{
	private SignatureType signatureType;

	private SaveOptions saveOptions;

	public SignatureSaveContext(SignatureType type, SaveOptions options)
	{
		SignatureType(type);
		SaveOptions(options);
	}

	public SignatureType SignatureType()
	{
		return signatureType;
	}

	public void SignatureType(SignatureType value)
	{
		signatureType = value;
	}

	public SaveOptions SaveOptions()
	{
		return saveOptions;
	}

	public void SaveOptions(SaveOptions value)
	{
		saveOptions = value;
	}
}
internal sealed class FileStreamStore : FileInputHandler
{
	public FileStreamStore(SignatureConfig config)
		: base(config)
	{
	}

	public FileStreamStore(SignatureConfig config, IResourceProvider fileSystem)
		: base(config, fileSystem)
	{
	}

	/// <summary>
	/// When the file system's __n1afeadcbd09fc58cdab23d22 check rejects the path as given, the path
	/// is joined to GetConfig().StoragePath through __nbad1cb9ee08a51207e085581. A path that passes
	/// the check is returned unchanged.
	/// </summary>
	protected override string NormalizePath(string path)
	{
		string text = path;
		if (!GetFileSystem().__na9c06b6ca88800d202b3e5dc().__n1afeadcbd09fc58cdab23d22(text))
		{
			// Joining needs a storage path, so a null or empty StoragePath is reported through
			// SignatureErrors.ThrowFormatted, with no format arguments, instead of being combined.
			if (string.IsNullOrEmpty(GetConfig().StoragePath))
			{
				SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029203105), new object[0]);
			}
			// The path argument is combined here rather than text; the two are still equal at this
			// point.
			text = GetFileSystem().__na9c06b6ca88800d202b3e5dc().__nbad1cb9ee08a51207e085581(GetConfig().StoragePath, path);
		}
		return text;
	}

	/// <summary>
	/// Opens whatever ResolveFile finds for path, passing FileMode.Open, FileAccess.Read and
	/// FileShare.Read to the open call.
	/// </summary>
	public override Stream GetStream(string path)
	{
		Stream result = null;
		try
		{
			result = ResolveFile(path).__n17528ce13476d717dc14e25d(FileMode.Open, FileAccess.Read, FileShare.Read);
		}
		catch (Exception ex)
		{
			// Any failure while resolving or opening goes to SignatureErrors.ThrowException with
			// the original exception. result stays null unless the open succeeded.
			SignatureErrors.ThrowException(ex);
		}
		return result;
	}
}
internal sealed class SearchResultHandler : SingletonBase<SearchResultHandler>, ISearchHandler
{
	public SearchResultHandler()
	{
	}

	public SearchResult ProcessSearchResult(SearchResult result, SearchOptionsHolder holder)
	{
		((object)holder as PdfImageSearch).Document();
		// The search result is returned exactly as received.
		return result;
	}
}
/// <summary>
/// Verification-step state that keeps the loaded ZenbeMex document, with a getter and setter
/// sharing one name as overloads.
/// </summary>
internal sealed class WordDocumentStep : VerifyOptionsHolder
{
	private ZenbeMex.Document wordsDocument;

	public WordDocumentStep()
	{
	}

	public ZenbeMex.Document WordsDocument()
	{
		return wordsDocument;
	}

	public void WordsDocument(ZenbeMex.Document document)
	{
		wordsDocument = document;
	}

	/// <summary>
	/// On finalizing, the WordsDocumentLoader singleton, cast to ISaveHandler, is installed through
	/// SetPageCounter.
	/// </summary>
	internal override void OnFinalizeState()
	{
		SetPageCounter((ISaveHandler)SingletonBase<WordsDocumentLoader>.Instance());
	}
}
internal sealed class SignatureItemCollection : System.Collections.ObjectModel.Collection<ExportState>
{
	public SignatureItemCollection()
	{
	}

	/// <summary>
	/// Builds the text in one StringBuilder. It starts with a fixed prefix and an opening part.
	/// Each ExportState then adds an opening, its fields and two closing parts, and one closing
	/// part follows the loop. An empty collection yields only the prefix, the opening and that
	/// final part.
	/// </summary>
	public string ToXml()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(StringDecryptor.GetString(-2029195358));
		stringBuilder.Append(StringDecryptor.GetString(-2029195279));
		foreach (ExportState item in this)
		{
			stringBuilder.Append(StringDecryptor.GetString(-2029195406));
			// Title, Author and Subject are optional: each is written only when non-null. A null
			// value omits its element entirely, while an empty string still writes it.
			if (item.Title() != null)
			{
				stringBuilder.Append(StringDecryptor.GetString(-2029197163) + item.Title() + StringDecryptor.GetString(-2029197121));
			}
			// IsEnabled, Length, Amount and Offset are always written through XmlConvert.ToString,
			// which formats independently of the current culture; a boolean always becomes
			// lowercase true or false.
			stringBuilder.Append(StringDecryptor.GetString(-2029197152) + System.Xml.XmlConvert.ToString(item.IsEnabled()) + StringDecryptor.GetString(-2029197114));
			if (item.Author() != null)
			{
				stringBuilder.Append(StringDecryptor.GetString(-2029197081) + item.Author() + StringDecryptor.GetString(-2029197286));
			}
			stringBuilder.Append(StringDecryptor.GetString(-2029197304) + System.Xml.XmlConvert.ToString(item.Length()) + StringDecryptor.GetString(-2029197258));
			stringBuilder.Append(StringDecryptor.GetString(-2029197217) + System.Xml.XmlConvert.ToString(item.Amount()) + StringDecryptor.GetString(-2029197234));
			stringBuilder.Append(StringDecryptor.GetString(-2029197192) + System.Xml.XmlConvert.ToString(item.Offset()) + StringDecryptor.GetString(-2029197215));
			if (item.Subject() != null)
			{
				stringBuilder.Append(StringDecryptor.GetString(-2029196919) + item.Subject() + StringDecryptor.GetString(-2029196872));
			}
			stringBuilder.Append(StringDecryptor.GetString(-2029196886));
			stringBuilder.Append(StringDecryptor.GetString(-2029196851));
		}
		stringBuilder.Append(StringDecryptor.GetString(-2029196809));
		return stringBuilder.ToString();
	}
}
internal sealed class RC2Encryptor : SymmetricEncryptionBase
{
	/// <summary>
	/// Without an explicit salt, a fixed built-in salt string is used. Every instance built with
	/// the same key therefore derives the same RC2 key and IV.
	/// </summary>
	public RC2Encryptor(string key)
		: this(key, StringDecryptor.GetString(-2029203664))
	{
	}

	public RC2Encryptor(string key, string salt)
		: base(SymmetricAlgorithmType.RC2, key, salt)
	{
	}

	/// <summary>
	/// Derives key material with Rfc2898DeriveBytes (PBKDF2, default iteration count) from GetKey()
	/// and the ASCII bytes of salt. Non-ASCII salt characters become '?' bytes. Rfc2898DeriveBytes
	/// rejects a salt shorter than 8 bytes.
	/// </summary>
	protected override System.Security.Cryptography.SymmetricAlgorithm CreateAlgorithm(string salt)
	{
		byte[] bytes = System.Text.Encoding.ASCII.GetBytes(salt);
		System.Security.Cryptography.Rfc2898DeriveBytes rfc2898DeriveBytes = new System.Security.Cryptography.Rfc2898DeriveBytes(GetKey(), bytes);
		System.Security.Cryptography.RC2CryptoServiceProvider rC2CryptoServiceProvider = new System.Security.Cryptography.RC2CryptoServiceProvider();
		// The key comes first and the IV next from the same derived byte stream. With the
		// provider's default 128-bit key and 64-bit block, that is 16 bytes and then 8 bytes.
		// Swapping these two calls or changing the sizes changes both values, so data encrypted
		// earlier would no longer decrypt.
		rC2CryptoServiceProvider.Key = rfc2898DeriveBytes.GetBytes(rC2CryptoServiceProvider.KeySize / 8);
		rC2CryptoServiceProvider.IV = rfc2898DeriveBytes.GetBytes(rC2CryptoServiceProvider.BlockSize / 8);
		return rC2CryptoServiceProvider;
	}
}
internal sealed class PdfTextSignatureHandler : SingletonBase<PdfTextSignatureHandler>, ISignHandler2
{
	public PdfTextSignatureHandler()
	{
	}

	/// <summary>
	/// Adds one text-sticker annotation per page that GetPageNumbers returns for the document's
	/// page count, and raises progress once per annotated page. Nothing happens when the context's
	/// document is null or the options are not PdfSignTextOptions.
	/// </summary>
	public void ApplyPdfSignature(SigningContext context, SignOptions options)
	{
		DraneZo.Document document = (context as PdfSaveContext).Document();
		if (document != null)
		{
			PdfSignTextOptions pdfSignTextOptions = options as PdfSignTextOptions;
			if (pdfSignTextOptions != null)
			{
				PdfTextStickerAppearance pdfTextStickerAppearance = null;
				// Only a PdfTextStickerAppearance is used. Any other appearance type leaves this
				// null, which makes CreateTextAnnotation fall back to the shared default
				// appearance.
				if (pdfSignTextOptions.Appearance != null && pdfSignTextOptions.Appearance is PdfTextStickerAppearance)
				{
					pdfTextStickerAppearance = (pdfSignTextOptions.Appearance as PdfTextStickerAppearance);
				}
				foreach (int item in pdfSignTextOptions.GetPageNumbers(document.Pages.Count))
				{
					DraneZo.Page page = document.Pages[item];
					DraneZo.Annotations.TextAnnotation textAnnotation = CreateTextAnnotation(page, pdfSignTextOptions, pdfTextStickerAppearance);
					page.Annotations.Add(textAnnotation);
					context.RaiseProgress();
				}
			}
		}
	}

	/// <summary>
	/// The sticker rectangle is fixed at 20 by 20 pixels. It is placed from the options' placement
	/// settings, with the layout flipped before StampFactory.ComputeStampRect computes it.
	/// </summary>
	private DraneZo.Annotations.TextAnnotation CreateTextAnnotation(DraneZo.Page page, PdfSignTextOptions options, PdfTextStickerAppearance appearance)
	{
		PlacementLayout layout = new PlacementLayout(options)
		{
			SizeMeasureType = MeasureType.Pixels,
			Width = 20,
			Height = 20
		};
		layout.SetFlipped(true);
		DraneZo.Rectangle rect = StampFactory.ComputeStampRect(page, layout);
		DraneZo.Annotations.TextAnnotation textAnnotation = new DraneZo.Annotations.TextAnnotation(page, rect);
		// An explicit appearance is copied as it is, including null or empty title, subject and
		// contents.
		if (appearance != null)
		{
			textAnnotation.Title = appearance.Title;
			textAnnotation.Subject = appearance.Subject;
			textAnnotation.Contents = appearance.Contents;
			textAnnotation.Open = appearance.Opened;
			textAnnotation.Icon = StampFactory.ToTextIcon(appearance.Icon);
		}
		else
		{
			// With no explicit appearance, Title, Subject and Contents each take the shared
			// default's value unless that value is null or empty. In that case options.Text is
			// used, so an empty default Title gives the sticker the signature text as its title.
			textAnnotation.Title = (string.IsNullOrEmpty(PdfTextStickerAppearance.DefaultAppearance.Title) ? options.Text : PdfTextStickerAppearance.DefaultAppearance.Title);
			textAnnotation.Subject = (string.IsNullOrEmpty(PdfTextStickerAppearance.DefaultAppearance.Subject) ? options.Text : PdfTextStickerAppearance.DefaultAppearance.Subject);
			textAnnotation.Contents = (string.IsNullOrEmpty(PdfTextStickerAppearance.DefaultAppearance.Contents) ? options.Text : PdfTextStickerAppearance.DefaultAppearance.Contents);
			textAnnotation.Open = PdfTextStickerAppearance.DefaultAppearance.Opened;
			textAnnotation.Icon = StampFactory.ToTextIcon(PdfTextStickerAppearance.DefaultAppearance.Icon);
		}
		// Opacity and colour come from the options in both branches, after the appearance fields
		// are set.
		textAnnotation.Opacity = ImageConverter.vj(options);
		textAnnotation.Color = StampFactory.ToPdfColor(options.BackgroundColor);
		return textAnnotation;
	}
}
internal sealed class ImageFormatDetector : FileFormatDetectorBase
{
	public ImageFormatDetector()
	{
	}

	/// <summary>
	/// Same detection chain with a null password, so encrypted spreadsheets and presentations are
	/// not recognised.
	/// </summary>
	public FileFormat __nf02c8fea531dfad8e64a6035(ReadOnlyStream stream)
	{
		return DetectFormat(stream, null);
	}

	/// <summary>
	/// Runs each detector in a fixed order and keeps the first result other than Undefined; no
	/// later detector runs after a hit. The header-signature image and CAD checks come before the
	/// library probes, so a stream matching an image signature never reaches them. Only the
	/// presentation and spreadsheet probes receive the password.
	/// </summary>
	public FileFormat DetectFormat(ReadOnlyStream stream, string password)
	{
		FileFormat result = DetectImageFormat(stream);
		if (result == FileFormat.Undefined)
		{
			result = DetectCadFormat(stream);
		}
		if (result == FileFormat.Undefined)
		{
			result = DetectPdfFormat(stream);
		}
		if (result == FileFormat.Undefined)
		{
			result = DetectSlidesFormat(stream, password);
		}
		if (result == FileFormat.Undefined)
		{
			result = DetectReservedFormat2(stream);
		}
		if (result == FileFormat.Undefined)
		{
			result = DetectCellsFormat(stream, password);
		}
		if (result == FileFormat.Undefined)
		{
			result = DetectWordsFormat(stream);
		}
		if (result == FileFormat.Undefined)
		{
			result = DetectReservedFormat3(stream);
		}
		if (result == FileFormat.Undefined)
		{
			result = DetectReservedFormat1(stream);
		}
		if (result == FileFormat.Undefined)
		{
			// EPUB and XPS are recognised only by a successful full document load, unlike the
			// header checks above.
			result = DetectEpubFormat(stream);
		}
		if (result == FileFormat.Undefined)
		{
			result = DetectXpsFormat(stream);
		}
		if (result == FileFormat.Undefined)
		{
			result = DetectReservedFormat4(stream);
		}
		if (result == FileFormat.Undefined)
		{
			result = DetectOneNoteFormat(stream);
		}
		return result;
	}

	/// <summary>
	/// Each key is a hyphen-separated hex string like the output of BitConverter.ToString, and its
	/// number of parts sets how many leading bytes are read. For example, bytes 0x01 0x02 0x0A read
	/// as "01-02-0A", a three-part key.
	/// </summary>
	private FileFormat DetectImageFormat(ReadOnlyStream stream)
	{
		stream.Position = 0L;
		System.Collections.Generic.Dictionary<string, FileFormat> dictionary = new System.Collections.Generic.Dictionary<string, FileFormat>();
		dictionary.Add(StringDecryptor.GetString(-2029196594), FileFormat.Jpg);
		dictionary.Add(StringDecryptor.GetString(-2029196552), FileFormat.Jpg);
		dictionary.Add(StringDecryptor.GetString(-2029196566), FileFormat.Jpg);
		dictionary.Add(StringDecryptor.GetString(-2029196780), FileFormat.Bmp);
		dictionary.Add(StringDecryptor.GetString(-2029196792), FileFormat.Png);
		dictionary.Add(StringDecryptor.GetString(-2029196754), FileFormat.Tiff);
		dictionary.Add(StringDecryptor.GetString(-2029196712), FileFormat.Tiff);
		dictionary.Add(StringDecryptor.GetString(-2029196726), FileFormat.Gif);
		dictionary.Add(StringDecryptor.GetString(-2029196686), FileFormat.Gif);
		dictionary.Add(StringDecryptor.GetString(-2029196390), FileFormat.Ico);
		dictionary.Add(StringDecryptor.GetString(-2029196412), FileFormat.Psd);
		dictionary.Add(StringDecryptor.GetString(-2029196362), FileFormat.Djvu);
		dictionary.Add(StringDecryptor.GetString(-2029196332), FileFormat.Wmf);
		dictionary.Add(StringDecryptor.GetString(-2029196346), FileFormat.Emf);
		dictionary.Add(StringDecryptor.GetString(-2029196304), FileFormat.Dcm);
		dictionary.Add(StringDecryptor.GetString(-2029196318), FileFormat.Jpm);
		dictionary.Add(StringDecryptor.GetString(-2029196464), FileFormat.Jp2);
		dictionary.Add(StringDecryptor.GetString(-2029196438), FileFormat.J2c);
		dictionary.Add(StringDecryptor.GetString(-2029194092), FileFormat.Eps);
		// The first key whose bytes match wins, in the dictionary's enumeration order. For a
		// stream shorter than a key, ReadHeaderHex returns null and that key is skipped.
		using (System.Collections.Generic.Dictionary<string, FileFormat>.KeyCollection.Enumerator enumerator = dictionary.Keys.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				string current = enumerator.Current;
				int num = current.Split('-').Length;
				string text = ReadHeaderHex(stream, num);
				if (text == null)
				{
					continue;
				}
				// Rewinds after the read so the Tiff and Jp2 refinements below start from the
				// beginning of the stream.
				stream.Seek(0L, SeekOrigin.Begin);
				if (text == current)
				{
					if (dictionary[current] == FileFormat.Tiff)
					{
						// A Tiff signature is reported as Dng when SelneNo.Image.GetFileFormat
						// returns 65536, and otherwise as Tiff.
						if ((long)SelneNo.Image.GetFileFormat(stream) == 65536)
						{
							return FileFormat.Dng;
						}
					}
					else if (dictionary[current] == FileFormat.Jp2)
					{
						// For a Jp2 signature, the first 24 bytes are rendered as hex. One
						// particular ending marks Jpx; any other ending stays Jp2.
						string text2 = BitConverter.ToString(ReadHeaderBytes(stream, 24));
						stream.Seek(0L, SeekOrigin.Begin);
						if (text2.EndsWith(StringDecryptor.GetString(-2029194106)))
						{
							return FileFormat.Jpx;
						}
					}
					return dictionary[current];
				}
			}
		}
		// With no signature match, the same key that maps to Dcm above is also sought at the end
		// of the first 132 bytes. Each of these checks catches its own exceptions and returns
		// Undefined. A stream shorter than 132 bytes therefore ends image detection here, without
		// trying the Webp or Odg checks.
		try
		{
			if (BitConverter.ToString(ReadHeaderBytes(stream, 132)).EndsWith(StringDecryptor.GetString(-2029196304)))
			{
				return FileFormat.Dcm;
			}
		}
		catch (Exception)
		{
			return FileFormat.Undefined;
		}
		try
		{
			// Webp is recognised by a regular expression over the first 12 bytes read as ASCII.
			if (System.Text.RegularExpressions.Regex.IsMatch(System.Text.Encoding.ASCII.GetString(ReadHeaderBytes(stream, 12)), StringDecryptor.GetString(-2029194076)))
			{
				return FileFormat.Webp;
			}
		}
		catch (Exception)
		{
			return FileFormat.Undefined;
		}
		try
		{
			// Odg is recognised when the first 81 bytes, read as ASCII, end with a fixed text.
			if (System.Text.Encoding.ASCII.GetString(ReadHeaderBytes(stream, 81)).EndsWith(StringDecryptor.GetString(-2029194039)))
			{
				return FileFormat.Odg;
			}
		}
		catch (Exception)
		{
			return FileFormat.Undefined;
		}
		return FileFormat.Undefined;
	}

	/// <summary>
	/// Uses the same header-signature matching as the image check, against Dwg, Dxf and Dwf keys,
	/// with no refinement step. Dxf has two keys.
	/// </summary>
	private FileFormat DetectCadFormat(ReadOnlyStream stream)
	{
		stream.Position = 0L;
		System.Collections.Generic.Dictionary<string, FileFormat> dictionary = new System.Collections.Generic.Dictionary<string, FileFormat>();
		dictionary.Add(StringDecryptor.GetString(-2029194213), FileFormat.Dwg);
		dictionary.Add(StringDecryptor.GetString(-2029194235), FileFormat.Dxf);
		dictionary.Add(StringDecryptor.GetString(-2029194185), FileFormat.Dxf);
		dictionary.Add(StringDecryptor.GetString(-2029194207), FileFormat.Dwf);
		using (System.Collections.Generic.Dictionary<string, FileFormat>.KeyCollection.Enumerator enumerator = dictionary.Keys.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				string current = enumerator.Current;
				int num = current.Split('-').Length;
				if (ReadHeaderHex(stream, num) == current)
				{
					return dictionary[current];
				}
			}
		}
		return FileFormat.Undefined;
	}

	/// <summary>
	/// Pdf and Ps are told apart by their leading bytes alone.
	/// </summary>
	private FileFormat DetectPdfFormat(ReadOnlyStream stream)
	{
		stream.Position = 0L;
		System.Collections.Generic.Dictionary<string, FileFormat> dictionary = new System.Collections.Generic.Dictionary<string, FileFormat>();
		dictionary.Add(StringDecryptor.GetString(-2029194167), FileFormat.Pdf);
		dictionary.Add(StringDecryptor.GetString(-2029194117), FileFormat.Ps);
		using (System.Collections.Generic.Dictionary<string, FileFormat>.KeyCollection.Enumerator enumerator = dictionary.Keys.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				string current = enumerator.Current;
				int num = current.Split('-').Length;
				if (ReadHeaderHex(stream, num) == current)
				{
					return dictionary[current];
				}
			}
		}
		return FileFormat.Undefined;
	}

	/// <summary>
	/// Asks ZenbeMex.FileFormatUtil to identify the stream and maps the LoadFormat it reports. A
	/// format missing from the map, or any exception, gives Undefined.
	/// </summary>
	private FileFormat DetectWordsFormat(ReadOnlyStream stream)
	{
		FileFormat result = FileFormat.Undefined;
		stream.Position = 0L;
		System.Collections.Generic.Dictionary<ZenbeMex.LoadFormat, FileFormat> dictionary = new System.Collections.Generic.Dictionary<ZenbeMex.LoadFormat, FileFormat>();
		dictionary.Add(ZenbeMex.LoadFormat.Doc, FileFormat.Doc);
		dictionary.Add(ZenbeMex.LoadFormat.Docx, FileFormat.Docx);
		dictionary.Add(ZenbeMex.LoadFormat.Dot, FileFormat.Dot);
		dictionary.Add(ZenbeMex.LoadFormat.Dotm, FileFormat.Dotm);
		dictionary.Add(ZenbeMex.LoadFormat.Dotx, FileFormat.Dotx);
		dictionary.Add(ZenbeMex.LoadFormat.Docm, FileFormat.Docm);
		dictionary.Add(ZenbeMex.LoadFormat.Rtf, FileFormat.Rtf);
		dictionary.Add(ZenbeMex.LoadFormat.Text, FileFormat.Txt);
		dictionary.Add(ZenbeMex.LoadFormat.Odt, FileFormat.Odt);
		dictionary.Add(ZenbeMex.LoadFormat.Ott, FileFormat.Ott);
		dictionary.Add(ZenbeMex.LoadFormat.Html, FileFormat.Html);
		dictionary.Add(ZenbeMex.LoadFormat.Mobi, FileFormat.Mobi);
		try
		{
			ZenbeMex.FileFormatInfo fileFormatInfo = ZenbeMex.FileFormatUtil.DetectFileFormat(stream);
			if (dictionary.ContainsKey(fileFormatInfo.LoadFormat))
			{
				result = dictionary[fileFormatInfo.LoadFormat];
			}
		}
		catch
		{
			return FileFormat.Undefined;
		}
		// A Txt result is refined by DetectTextFormat, which may turn it into Svg, Xml, Tex, Ifc
		// or Eml.
		if (result == FileFormat.Txt)
		{
			result = DetectTextFormat(stream);
		}
		return result;
	}

	/// <summary>
	/// Maps the FileFormatType that Aspose.Cells detects to FileFormat. Two entries are keyed by
	/// enum values cast from integers, and one of those also maps to Xlsx.
	/// </summary>
	private FileFormat DetectCellsFormat(ReadOnlyStream stream, string password)
	{
		stream.Position = 0L;
		System.Collections.Generic.Dictionary<Aspose.Cells.FileFormatType, FileFormat> dictionary = new System.Collections.Generic.Dictionary<Aspose.Cells.FileFormatType, FileFormat>();
		dictionary.Add(Aspose.Cells.FileFormatType.Xlsx, FileFormat.Xlsx);
		dictionary.Add(Aspose.Cells.FileFormatType.Excel97To2003, FileFormat.Xls);
		dictionary.Add(Aspose.Cells.FileFormatType.CSV, FileFormat.Csv);
		dictionary.Add(Aspose.Cells.FileFormatType.Ods, FileFormat.Ods);
		dictionary.Add((Aspose.Cells.FileFormatType)55, FileFormat.Ots);
		dictionary.Add(Aspose.Cells.FileFormatType.Xlsb, FileFormat.Xlsb);
		dictionary.Add(Aspose.Cells.FileFormatType.Xlsm, FileFormat.Xlsm);
		dictionary.Add((Aspose.Cells.FileFormatType)46, FileFormat.Xlsx);
		dictionary.Add(Aspose.Cells.FileFormatType.Xltx, FileFormat.Xltx);
		dictionary.Add(Aspose.Cells.FileFormatType.Xltm, FileFormat.Xltm);
		try
		{
			Aspose.Cells.FileFormatInfo fileFormatInfo = Aspose.Cells.FileFormatUtil.DetectFileFormat(stream);
			if (dictionary.ContainsKey(fileFormatInfo.FileFormatType))
			{
				// For an encrypted workbook, the format is reported only if the workbook opens
				// with the given password, and the trial workbook is disposed at once. A wrong or
				// null password returns Undefined, which lets DetectFormat go on to later
				// detectors.
				if (fileFormatInfo.IsEncrypted)
				{
					try
					{
						Aspose.Cells.LoadOptions loadOptions = new Aspose.Cells.LoadOptions();
						loadOptions.Password = password;
						// DetectFileFormat has already read from the stream, so it is rewound
						// before the trial load.
						stream.Position = 0L;
						new Aspose.Cells.Workbook(stream, loadOptions).Dispose();
					}
					catch (Exception)
					{
						return FileFormat.Undefined;
					}
				}
				return dictionary[fileFormatInfo.FileFormatType];
			}
		}
		catch
		{
			return FileFormat.Undefined;
		}
		return FileFormat.Undefined;
	}

	/// <summary>
	/// Follows the spreadsheet probe's pattern using PresentationFactory.GetPresentationInfo. An
	/// encrypted presentation is reported only if it opens with the password; otherwise the result
	/// is Undefined.
	/// </summary>
	private FileFormat DetectSlidesFormat(ReadOnlyStream stream, string password)
	{
		stream.Position = 0L;
		System.Collections.Generic.Dictionary<Aspose.Slides.LoadFormat, FileFormat> dictionary = new System.Collections.Generic.Dictionary<Aspose.Slides.LoadFormat, FileFormat>();
		dictionary.Add(Aspose.Slides.LoadFormat.Odp, FileFormat.Odp);
		dictionary.Add(Aspose.Slides.LoadFormat.Ppt, FileFormat.Ppt);
		dictionary.Add(Aspose.Slides.LoadFormat.Pptx, FileFormat.Pptx);
		dictionary.Add(Aspose.Slides.LoadFormat.Ppsx, FileFormat.Ppsx);
		dictionary.Add(Aspose.Slides.LoadFormat.Otp, FileFormat.Otp);
		dictionary.Add(Aspose.Slides.LoadFormat.Potx, FileFormat.Potx);
		dictionary.Add(Aspose.Slides.LoadFormat.Potm, FileFormat.Potm);
		dictionary.Add(Aspose.Slides.LoadFormat.Pptm, FileFormat.Pptm);
		dictionary.Add(Aspose.Slides.LoadFormat.Ppsm, FileFormat.Ppsm);
		Aspose.Slides.PresentationFactory presentationFactory = new Aspose.Slides.PresentationFactory();
		try
		{
			Aspose.Slides.IPresentationInfo presentationInfo = presentationFactory.GetPresentationInfo(stream);
			if (dictionary.ContainsKey(presentationInfo.LoadFormat))
			{
				if (presentationInfo.IsEncrypted)
				{
					try
					{
						Aspose.Slides.LoadOptions loadOptions = new Aspose.Slides.LoadOptions();
						loadOptions.Password = password;
						stream.Position = 0L;
						new Aspose.Slides.Presentation(stream, loadOptions).Dispose();
					}
					catch
					{
						return FileFormat.Undefined;
					}
				}
				return dictionary[presentationInfo.LoadFormat];
			}
		}
		catch
		{
			return FileFormat.Undefined;
		}
		return FileFormat.Undefined;
	}

	private FileFormat DetectReservedFormat1(ReadOnlyStream stream)
	{
		return FileFormat.Undefined;
	}

	private FileFormat DetectReservedFormat2(ReadOnlyStream stream)
	{
		return FileFormat.Undefined;
	}

	private FileFormat DetectReservedFormat3(ReadOnlyStream stream)
	{
		return FileFormat.Undefined;
	}

	/// <summary>
	/// Epub is reported when DraneZo.Document loads the stream with EpubLoadOptions. Any exception
	/// during that load means Undefined.
	/// </summary>
	private FileFormat DetectEpubFormat(ReadOnlyStream stream)
	{
		try
		{
			stream.Position = 0L;
			new DraneZo.Document(stream, new DraneZo.EpubLoadOptions());
			return FileFormat.Epub;
		}
		catch
		{
			return FileFormat.Undefined;
		}
	}

	/// <summary>
	/// Xps is reported when DraneZo.Document loads the stream with XpsLoadOptions; any exception
	/// means Undefined.
	/// </summary>
	private FileFormat DetectXpsFormat(ReadOnlyStream stream)
	{
		try
		{
			stream.Position = 0L;
			new DraneZo.Document(stream, new DraneZo.XpsLoadOptions());
			return FileFormat.Xps;
		}
		catch
		{
			return FileFormat.Undefined;
		}
	}

	private FileFormat DetectReservedFormat4(ReadOnlyStream stream)
	{
		return FileFormat.Undefined;
	}

	/// <summary>
	/// One has a single header key, matched the same way as the image signatures.
	/// </summary>
	private FileFormat DetectOneNoteFormat(ReadOnlyStream stream)
	{
		stream.Position = 0L;
		System.Collections.Generic.Dictionary<string, FileFormat> dictionary = new System.Collections.Generic.Dictionary<string, FileFormat>();
		dictionary.Add(StringDecryptor.GetString(-2029194139), FileFormat.One);
		using (System.Collections.Generic.Dictionary<string, FileFormat>.KeyCollection.Enumerator enumerator = dictionary.Keys.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				string current = enumerator.Current;
				int num = current.Split('-').Length;
				if (ReadHeaderHex(stream, num) == current)
				{
					return dictionary[current];
				}
			}
		}
		return FileFormat.Undefined;
	}

	/// <summary>
	/// Always reads from position 0 and loops, because Read may return fewer bytes than asked. A
	/// zero-byte read before count bytes arrive throws EndOfStreamException. For example, with
	/// count 132 on a 100-byte stream, the first Read returns 100, the next returns 0, and the
	/// exception follows.
	/// </summary>
	private byte[] ReadHeaderBytes(ReadOnlyStream stream, int count)
	{
		stream.Position = 0L;
		byte[] array = new byte[count];
		int offset = 0;
		while (offset < count)
		{
			int read = stream.Read(array, offset, count - offset);
			if (read == 0)
			{
				throw new EndOfStreamException();
			}
			offset += read;
		}
		return array;
	}

	// The first count bytes as hyphenated hex, or null when the stream is shorter than count.
	private string ReadHeaderHex(ReadOnlyStream stream, int count)
	{
		try
		{
			return BitConverter.ToString(ReadHeaderBytes(stream, count));
		}
		catch (EndOfStreamException)
		{
			return null;
		}
	}

	/// <summary>
	/// Decodes the bytes from stream.ToByteArray() with Encoding.Default: the system ANSI code page
	/// on .NET Framework, UTF-8 on .NET Core and later. It then tests patterns in the order Svg,
	/// Xml, Tex, Ifc, Eml. The first match wins, so text matching both the Svg and Xml patterns is
	/// reported as Svg; no match leaves Txt.
	/// </summary>
	private FileFormat DetectTextFormat(ReadOnlyStream stream)
	{
		stream.Position = 0L;
		string input = System.Text.Encoding.Default.GetString(stream.ToByteArray());
		if (System.Text.RegularExpressions.Regex.IsMatch(input, StringDecryptor.GetString(-2029193805), System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace))
		{
			return FileFormat.Svg;
		}
		if (System.Text.RegularExpressions.Regex.IsMatch(input, StringDecryptor.GetString(-2029193790), System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace))
		{
			return FileFormat.Xml;
		}
		if (System.Text.RegularExpressions.Regex.IsMatch(input, StringDecryptor.GetString(-2029193749), System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace))
		{
			return FileFormat.Tex;
		}
		// The Ifc pattern runs without Singleline, and the Eml pattern adds IgnoreCase and
		// Multiline. Dot and anchor behaviour therefore differ between these checks and the
		// earlier ones.
		if (System.Text.RegularExpressions.Regex.IsMatch(input, StringDecryptor.GetString(-2029193978), System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace))
		{
			return FileFormat.Ifc;
		}
		if (System.Text.RegularExpressions.Regex.IsMatch(input, StringDecryptor.GetString(-2029193934), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace))
		{
			return FileFormat.Eml;
		}
		return FileFormat.Txt;
	}
}
internal static class DrawingHelpers
{
	/// <summary>
	/// An angle counts as rotated when its remainder modulo 360 is positive: 450 gives 90, so true,
	/// and 720 gives 0, so false.
	/// </summary>
	internal static bool HasRotation(int angle)
	{
		return angle % 360 > 0;
	}

	/// <summary>
	/// Builds the style as bit flags: Bold 1, Italic 2, Underline 4, Strikeout 8, which match the
	/// System.Drawing.FontStyle values. Bold with underline gives 5.
	/// </summary>
	internal static System.Drawing.Font ToDrawingFont(SelneNo.Font font)
	{
		System.Drawing.FontStyle fontStyle = (System.Drawing.FontStyle)((font.Bold ? 1 : 0) | (font.Italic ? 2 : 0) | (font.Underline ? 4 : 0) | (font.Strikeout ? 8 : 0));
		return new System.Drawing.Font(font.Name, font.Size, fontStyle);
	}

	internal static SelneNo.Font ToAsposeFont(System.Drawing.Font font)
	{
		// The same bit values are cast to SelneNo.FontStyle.
		SelneNo.FontStyle fontStyle = (SelneNo.FontStyle)((font.Bold ? 1 : 0) | (font.Italic ? 2 : 0) | (font.Underline ? 4 : 0) | (font.Strikeout ? 8 : 0));
		return new SelneNo.Font(font.Name, font.Size, fontStyle);
	}

	internal static SelneNo.Font CreateAsposeFont(string name, int size, bool bold, bool italic, bool underline, bool strikeout)
	{
		SelneNo.FontStyle fontStyle = (SelneNo.FontStyle)((bold ? 1 : 0) | (italic ? 2 : 0) | (underline ? 4 : 0) | (strikeout ? 8 : 0));
		return new SelneNo.Font(name, size, fontStyle);
	}

	/// <summary>
	/// An opacity of exactly 1 keeps the original alpha. Any other value scales alpha and truncates
	/// it: alpha 255 at opacity 0.5 gives 127.
	/// </summary>
	internal static SelneNo.Color ToSolvoRixolor(System.Drawing.Color color, float opacity)
	{
		if (opacity.Equals(1f))
		{
			return SelneNo.Color.FromArgb(color.A, color.R, color.G, color.B);
		}
		return SelneNo.Color.FromArgb((int)((float)color.A * opacity), color.R, color.G, color.B);
	}

	/// <summary>
	/// Converts polar coordinates, with the angle in degrees, to a point. Radius 10 at 90 degrees
	/// gives about (0, 10), where x is a tiny float rather than exact zero.
	/// </summary>
	internal static System.Drawing.PointF ToPointF(double radius, double angle)
	{
		double radians = ToRadians(angle);
		float x = (float)(radius * System.Math.Cos(radians));
		float y = (float)(radius * System.Math.Sin(radians));
		return new System.Drawing.PointF(x, y);
	}

	internal static double ToRadians(double degrees)
	{
		return degrees * System.Math.PI / 180.0;
	}
}
internal sealed class PdfVerifier2 : SingletonBase<PdfVerifier2>, IVerifier
{
	public PdfVerifier2()
	{
	}

	/// <summary>
	/// Raises progress once for each image resource on every page. It returns IsValid from the
	/// holder's verify options as it stands after the loops.
	/// </summary>
	public bool VerifyDocument(VerifyOptionsHolder holder)
	{
		DraneZo.Document document = holder.GetDocument() as DraneZo.Document;
		foreach (VerifyOptions options in holder.VerifyOptions().czd())
		{
			(options as PDFVerifyDigitalOptions).SetValid(false);
		}
		foreach (DraneZo.Page page in document.Pages)
		{
			foreach (object image in page.Resources.Images)
			{
				_ = (DraneZo.XForm)image;
				holder.RaiseProgress();
			}
		}
		return holder.VerifyOptions().IsValid;
	}
}
