/*
 * Holds several pieces of the signing pipeline: small value holders, barcode text rules, and an
 * error helper that turns message keys into exceptions. The PDF handler registry links sign,
 * verify and search handlers to their types and lists the checks run for each operation. It also
 * builds the context for each operation by setting options, finalising state and loading the
 * document, in that order. PdfSaver writes such a context back out, applying or removing
 * encryption first. Words-specific classes replace the content of form text fields and verify text
 * signatures through a second verifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
/// <summary>
/// Each overloaded name is a getter and setter pair over one SignatureAppearance2, and the names
/// differ from the properties they reach: Settings uses Placement, Name uses Text, and Description
/// uses FontName.
/// </summary>
class SettingsHolder
{
	private SignatureAppearance2 data;

	public SettingsHolder()
	{
		SetData(new SignatureAppearance2());
	}

	public SettingsHolder(ValidationMode mode, string name, string description)
	{
		SetData(new SignatureAppearance2(mode, name, description));
	}

	public ValidationMode Settings()
	{
		return GetData().Placement;
	}

	public void Settings(ValidationMode mode)
	{
		GetData().Placement = mode;
	}

	public string Name()
	{
		return GetData().Text;
	}

	public void Name(string name)
	{
		GetData().Text = name;
	}

	public string Description()
	{
		return GetData().FontName;
	}

	public void Description(string description)
	{
		GetData().FontName = description;
	}

	public SignatureAppearance2 GetData()
	{
		return data;
	}

	public void SetData(SignatureAppearance2 value)
	{
		data = value;
	}

	/// <summary>
	/// Each call builds a new client around whatever object GetData returns at that moment.
	/// </summary>
	public RecordQueries CreateSearchOptions()
	{
		return new RecordQueries(new HttpApiClient(GetData()));
	}

}
/// <summary>
/// A length limit of zero or less means no limit. Exact length is decided once in the constructor
/// from minLength == maxLength, and after that only the minimum is compared.
/// </summary>
class BarcodeTextRules
{
	private int minLength;
	private int maxLength;
	private bool exactLength;
	private bool numeric;

	public BarcodeTextRules(int minLength, int maxLength, bool numeric)
	{
		MinLength(minLength);
		MaxLength(maxLength);
		SetExactLength(minLength == maxLength);
		SetNumeric(numeric);
	}

	public BarcodeTextRules(int length, bool numeric)
	: this(length, length, numeric)
	{
	}

	/// <summary>
	/// A minimum of 1 and a maximum of 0 give a non-exact rule with no upper bound. Validate
	/// rejects empty text before the length checks, so any non-empty text passes them.
	/// </summary>
	public BarcodeTextRules(bool numeric)
	: this(1, 0, numeric)
	{
	}

	public BarcodeTextRules()
	: this(false)
	{
	}

	public int MinLength()
	{
		return minLength;
	}

	private void MinLength(int value)
	{
		minLength = value;
	}

	public int MaxLength()
	{
		return maxLength;
	}

	private void MaxLength(int value)
	{
		maxLength = value;
	}

	public bool IsExactLength()
	{
		return exactLength;
	}

	private void SetExactLength(bool value)
	{
		exactLength = value;
	}

	public bool IsNumeric()
	{
		return numeric;
	}

	private void SetNumeric(bool value)
	{
		numeric = value;
	}

	/// <summary>
	/// Returns true for an empty string. char.IsDigit also accepts decimal digits of other scripts,
	/// such as Arabic-Indic digits, not only 0 to 9.
	/// </summary>
	private bool IsDigitsOnly(string text)
	{
		bool result = true;
		for (int i = 0; i < text.Length; i++)
		{
			if (!char.IsDigit(text[i]))
			{
				result = false;
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// Checks run in a fixed order: encode type, empty text, length, then digits. The first failure
	/// throws, so later checks never see that input. Example: rules built with (12, true) and a
	/// 5-character text fail the exact-length check, with typeName and 12 as format arguments.
	/// </summary>
	public void Validate(GalnoRas.Signature.Options.BarcodeSignOptions options)
	{
		if (options.EncodeType == null)
		{
			SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029204262), new object[0]);
		}

		// This dereference cannot meet a null EncodeType only because ThrowFormatted above always
		// throws.
		string typeName = options.EncodeType.TypeName;
		if (string.IsNullOrEmpty(options.Text))
		{
			SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029204452), new object[] { typeName });
		}

		if (IsExactLength())
		{
			if (MinLength() > 0 && options.Text.Length != MinLength())
			{
				SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029204442), new object[] { typeName, MinLength() });
			}
		}
		else
		{
			if (MinLength() > 0 && options.Text.Length < MinLength())
			{
				SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029204379), new object[] { typeName, MinLength() });
			}

			if (MaxLength() > 0 && options.Text.Length > MaxLength())
			{
				SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029204055), new object[] { typeName, MaxLength() });
			}
		}

		if (IsNumeric() && !IsDigitsOnly(options.Text))
		{
			SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029203987), new object[] { typeName });
		}
	}
}
/// <summary>
/// Every method here ends in an exception; none returns normally.
/// </summary>
static class SignatureErrors
{
	internal static void ThrowFormatted(string key, object[] args)
	{
		// The key is looked up through TextTranslator. A null or empty translation falls back to
		// one fixed message from StringDecryptor.
		string message = TextTranslator.Translate(key);
		if (string.IsNullOrEmpty(message))
		{
			message = StringDecryptor.GetString(-2029203446);
		}

		// If the message has a placeholder beyond the number of args given, string.Format throws
		// FormatException instead.
		message = string.Format(message, args);
		Throw(message);
	}

	internal static void Throw(string message)
	{
		throw new GalnoRas.Signature.Exception.GalnoRasSignatureException(message);
	}

	/// <summary>
	/// Only the message is carried over; the original exception's type, stack trace and inner
	/// exception are not kept.
	/// </summary>
	internal static void ThrowException(System.Exception exception)
	{
		Throw(exception.Message);
	}

	/// <summary>
	/// Uses the same message lookup as ThrowFormatted, but throws NotImplementedException instead
	/// of GalnoRasSignatureException.
	/// </summary>
	internal static void ThrowNotImplemented(string key, object[] args)
	{
		string message = TextTranslator.Translate(key);
		if (string.IsNullOrEmpty(message))
		{
			message = StringDecryptor.GetString(-2029203446);
		}

		message = string.Format(message, args);
		throw new NotImplementedException(message);
	}
}
/// <summary>
/// handlerTypes is static per closed generic type, so each T gets its own map, filled once by the
/// static constructor.
/// </summary>
class SignatureHandlerRegistry<T> : SignatureHandlerBase<T> where T : class
{
	static Dictionary<Type, Type[]> handlerTypes;
	/// <summary>
	/// Only PDF passes the SignatureFilter. The maps link each SignatureType, VerificationType and
	/// SearchType to one handler instance: six for signing, six for verification and three for
	/// search. Dictionary.Add throws ArgumentException if a key is added twice.
	/// </summary>
	public SignatureHandlerRegistry(FileFormat format, SignatureDocument document, OutputStreamContext output, GalnoRas.Signature.Options.LoadOptions loadOptions, GalnoRas.Signature.Options.SaveOptions saveOptions)
	: base(format, document, output, loadOptions, saveOptions)
	{
		SetValidator(new SignatureFilter(new FileFormat[] { FileFormat.Pdf }));
		SetSigners(new Dictionary<GalnoRas.Signature.Domain.SignatureType, ISignHandler>());
		GetSigners().Add(GalnoRas.Signature.Domain.SignatureType.Text, SingletonBase<SignatureDispatcher>.Instance());
		GetSigners().Add(GalnoRas.Signature.Domain.SignatureType.Image, SingletonBase<PdfImageSigner>.Instance());
		GetSigners().Add(GalnoRas.Signature.Domain.SignatureType.Barcode, SingletonBase<PdfBarcodeSigner>.Instance());
		GetSigners().Add(GalnoRas.Signature.Domain.SignatureType.QRCode, SingletonBase<PdfQRCodeStamper>.Instance());
		GetSigners().Add(GalnoRas.Signature.Domain.SignatureType.Stamp, SingletonBase<PdfStampApplier>.Instance());
		GetSigners().Add(GalnoRas.Signature.Domain.SignatureType.Digital, SingletonBase<PdfDigitalSigner>.Instance());
		SetVerifiers(new Dictionary<GalnoRas.Signature.Domain.VerificationType, IVerifier>());
		GetVerifiers().Add(GalnoRas.Signature.Domain.VerificationType.Text, SingletonBase<PdfTextVerifier>.Instance());
		GetVerifiers().Add(GalnoRas.Signature.Domain.VerificationType.Image, SingletonBase<PdfVerifier2>.Instance());
		GetVerifiers().Add(GalnoRas.Signature.Domain.VerificationType.Barcode, SingletonBase<PdfBarcodeVerifier>.Instance());
		GetVerifiers().Add(GalnoRas.Signature.Domain.VerificationType.QRCode, SingletonBase<PdfQrCodeVerifier>.Instance());
		GetVerifiers().Add(GalnoRas.Signature.Domain.VerificationType.Stamp, SingletonBase<PdfVerifier>.Instance());
		GetVerifiers().Add(GalnoRas.Signature.Domain.VerificationType.Digital, SingletonBase<SignatureVerifier>.Instance());
		SetSearchers(new Dictionary<GalnoRas.Signature.Domain.SearchType, ISearchHandler>());
		GetSearchers().Add(GalnoRas.Signature.Domain.SearchType.Digital, SingletonBase<PdfSignatureFieldSearcher>.Instance());
		GetSearchers().Add(GalnoRas.Signature.Domain.SearchType.Barcode, SingletonBase<PdfBarcodeSearcher>.Instance());
		GetSearchers().Add(GalnoRas.Signature.Domain.SearchType.QRCode, SingletonBase<PdfQRCodeSearcher>.Instance());
	}
	static SignatureHandlerRegistry()
	{
		if (handlerTypes == null)
		{
			handlerTypes = new Dictionary<Type, Type[]>();
			Type[] types = new Type[] { typeof(GalnoRas.Signature.Options.PdfSignTextOptions), typeof(GalnoRas.Signature.Options.PdfSignImageOptions), typeof(GalnoRas.Signature.Options.PdfSignDigitalOptions), typeof(GalnoRas.Signature.Options.PdfBarcodeSignOptions), typeof(GalnoRas.Signature.Options.PdfQRCodeSignOptions), typeof(GalnoRas.Signature.Options.PdfStampSignOptions) };
			// Maps each base options type to the PDF option types accepted for it: six sign types,
			// four verify types with no image or stamp entry, and three search types.
			handlerTypes.Add(typeof(GalnoRas.Signature.Options.SignOptions), types);
			types = new Type[] { typeof(GalnoRas.Signature.Options.PDFVerifyTextOptions), typeof(GalnoRas.Signature.Options.PDFVerifyDigitalOptions), typeof(GalnoRas.Signature.Options.PDFVerifyBarcodeOptions), typeof(GalnoRas.Signature.Options.PDFVerifyQRCodeOptions) };
			handlerTypes.Add(typeof(GalnoRas.Signature.Options.VerifyOptions), types);
			types = new Type[] { typeof(GalnoRas.Signature.Options.PdfSearchDigitalOptions), typeof(GalnoRas.Signature.Options.PdfSearchBarcodeOptions), typeof(GalnoRas.Signature.Options.PdfSearchQRCodeOptions) };
			handlerTypes.Add(typeof(GalnoRas.Signature.Options.SearchOptions), types);
		}
	}
	/// <summary>
	/// The six per-type sign operations come first. They are followed by one PdfFormatValidator for
	/// each signature type present in the options, in the order Enum.GetValues returns, which is
	/// ascending by underlying value.
	/// </summary>
	public override List<ComponentBase> GetSignTasks(GalnoRas.Signature.Options.SignatureOptionsCollection options)
	{
		List<ComponentBase> tasks = new List<ComponentBase>();
		tasks.Add(new SignatureTypeOperation2<GalnoRas.Signature.Options.PdfSignTextOptions>(options, GalnoRas.Signature.Domain.SignatureType.Text));
		tasks.Add(new SignatureTypeOperation2<GalnoRas.Signature.Options.PdfSignImageOptions>(options, GalnoRas.Signature.Domain.SignatureType.Image));
		tasks.Add(new SignatureTypeOperation2<GalnoRas.Signature.Options.PdfBarcodeSignOptions>(options, GalnoRas.Signature.Domain.SignatureType.Barcode));
		tasks.Add(new SignatureTypeOperation2<GalnoRas.Signature.Options.PdfQRCodeSignOptions>(options, GalnoRas.Signature.Domain.SignatureType.QRCode));
		tasks.Add(new SignatureTypeOperation2<GalnoRas.Signature.Options.PdfStampSignOptions>(options, GalnoRas.Signature.Domain.SignatureType.Stamp));
		tasks.Add(new SignatureTypeOperation2<GalnoRas.Signature.Options.PdfSignDigitalOptions>(options, GalnoRas.Signature.Domain.SignatureType.Digital));
		foreach (GalnoRas.Signature.Domain.SignatureType type in Enum.GetValues(typeof(GalnoRas.Signature.Domain.SignatureType)))
		{
			if (options.HasOptionsOfType(type))
			{
				tasks.Add(new PdfFormatValidator(type, GetSaveOptions()));
			}
		}

		return tasks;
	}
	/// <summary>
	/// Every setting is placed on the context, and OnFinalizeState is called, before
	/// LoadFromContext receives it. The loaded document is then stored again as an
	/// DraneZo.Document.
	/// </summary>
	protected override SigningContext CreateSignDocument(GalnoRas.Signature.Options.SignatureOptionsCollection options)
	{
		PdfSaveContext context = new PdfSaveContext();
		context.SetSource(GetContext());
		context.SetHandler(GetReporter());
		context.SetOutputContext(GetResultFactory());
		context.SetSignatureOptions(options);
		context.SetLoadOptions(GetLoadOptions());
		context.SetSaveOptions(GetSaveOptions());
		context.OnFinalizeState();
		context.SetDocument(SingletonBase<PdfDocumentLoader>.Instance().LoadFromContext(context));
		context.Document((DraneZo.Document)context.GetDocument());
		return context;
	}
	/// <summary>
	/// Unlike CreateSignDocument, no source, output factory or save options are placed on the
	/// holder. Only the reporter, the verify options and the load options are set before
	/// OnFinalizeState.
	/// </summary>
	protected override VerifyOptionsHolder CreateVerifyDocument(GalnoRas.Signature.Options.VerifyOptionsCollection options)
	{
		PdfDocumentHolder holder = new PdfDocumentHolder();
		holder.SetHandler(GetReporter());
		holder.VerifyOptions(options);
		holder.SetLoadOptions(GetLoadOptions());
		holder.OnFinalizeState();
		holder.SetDocument(SingletonBase<PdfDocumentLoader>.Instance().LoadFromContext(holder));
		// The cast throws InvalidCastException if the loader returns a non-null object that is not
		// a DraneZo.Document.
		holder.SetDocument((DraneZo.Document)holder.GetDocument());
		return holder;
	}
	public override List<ComponentBase> GetVerifyTasks(GalnoRas.Signature.Options.VerifyOptionsCollection options)
	{
		// Type checks run only for text and digital verify options, followed by one
		// VerifyOptionsChecker over the whole collection.
		List<ComponentBase> tasks = new List<ComponentBase>() { new VerifyOptionsTypeValidator<GalnoRas.Signature.Options.PDFVerifyTextOptions>(options, GalnoRas.Signature.Domain.SignatureType.Text), new VerifyOptionsTypeValidator<GalnoRas.Signature.Options.PDFVerifyDigitalOptions>(options, GalnoRas.Signature.Domain.SignatureType.Digital), new VerifyOptionsChecker(options) };
		return tasks;
	}
	protected override SearchOptionsHolder CreateSearchDocument(GalnoRas.Signature.Options.SearchOptionsCollection options)
	{
		PdfImageSearch search = new PdfImageSearch();
		search.SetHandler(GetReporter());
		search.SearchOptions(options);
		search.SetLoadOptions(GetLoadOptions());
		search.OnFinalizeState();
		search.SetDocument(SingletonBase<PdfDocumentLoader>.Instance().LoadFromContext(search));
		search.Document((DraneZo.Document)search.GetDocument());
		return search;
	}
	public override List<ComponentBase> GetSearchTasks(GalnoRas.Signature.Options.SearchOptionsCollection options)
	{
		// Only digital search options get a type check.
		List<ComponentBase> tasks = new List<ComponentBase>() { new SearchTypeValidator<GalnoRas.Signature.Options.PdfSearchDigitalOptions>(options, GalnoRas.Signature.Domain.SignatureType.Digital) };
		return tasks;
	}
	internal static Dictionary<Type, Type[]> Handlers()
	{
		return handlerTypes;
	}
	internal static void Handlers(Dictionary<Type, Type[]> value)
	{
		handlerTypes = value;
	}
}

class WordsFormTextReplacer : SingletonBase<WordsFormTextReplacer>, ISignHandler2
{
	public void ApplyTextSignature(SigningContext context, GalnoRas.Signature.Options.SignOptions options)
	{
		GalnoRas.Signature.Options.WordsSignTextOptions textOptions = options as GalnoRas.Signature.Options.WordsSignTextOptions;
		ZenbeMex.Document document = context.GetDocument() as ZenbeMex.Document;
		if (!(document == null) && textOptions != null)
		{
			// Progress is raised for every content control before any filtering, so it counts all
			// tags, not only the replaced ones. A tag is replaced when the title option is empty
			// or equal to the tag's title, and the tag is a plain-text or rich-text control
			// allowed by FormTextFieldType.
			foreach (ZenbeMex.Markup.StructuredDocumentTag tag in document.GetChildNodes(ZenbeMex.NodeType.StructuredDocumentTag, true))
			{
				context.RaiseProgress();
				if (string.IsNullOrEmpty(textOptions.FormTextFieldTitle) || !(tag.Title != textOptions.FormTextFieldTitle))
				{
					if ((tag.SdtType == ZenbeMex.Markup.SdtType.PlainText) || (tag.SdtType == ZenbeMex.Markup.SdtType.RichText))
					{
						// All, or any value other than PlainText and RichText, lets both kinds
						// through. PlainText keeps only plain-text tags, and RichText keeps only
						// rich-text tags.
						if ((textOptions.FormTextFieldType == GalnoRas.Signature.Domain.WordsFormTextFieldType.All) || (textOptions.FormTextFieldType != GalnoRas.Signature.Domain.WordsFormTextFieldType.PlainText || tag.SdtType == ZenbeMex.Markup.SdtType.PlainText) && (textOptions.FormTextFieldType != GalnoRas.Signature.Domain.WordsFormTextFieldType.RichText || tag.SdtType == ZenbeMex.Markup.SdtType.RichText))
						{
							ZenbeMex.Markup.SdtType sdtType = tag.SdtType;
							switch (sdtType)
							{
								case ZenbeMex.Markup.SdtType.PlainText:
									// The existing content and its formatting are removed. A
									// plain-text tag then gets one new paragraph holding a single
									// new run with the signature text.
									tag.RemoveAllChildren();
									ZenbeMex.Paragraph paragraph = tag.AppendChild(new ZenbeMex.Paragraph(document)) as ZenbeMex.Paragraph;
									ZenbeMex.Run paragraphRun = new ZenbeMex.Run(document, textOptions.Text);
									paragraph.AppendChild(paragraphRun);
									break;
								case ZenbeMex.Markup.SdtType.RichText:
									// A rich-text tag gets the run directly as its child, with no
									// paragraph around it.
									tag.RemoveAllChildren();
									ZenbeMex.Run run = new ZenbeMex.Run(document, textOptions.Text);
									tag.AppendChild(run);
									break;
							}
						}
					}
				}
			}
		}
	}
}
static class LicenseChecker
{
	public static void ValidateCredentials(string publicKey, string privateKey)
	{
		// An empty string is also reported with ArgumentNullException. When both keys are missing,
		// only the public key is reported, since it is checked first.
		if (publicKey == null || privateKey == null || publicKey.Length == 0 || privateKey.Length == 0)
		{
			if (publicKey == null || publicKey.Length == 0)
			{
				throw new ArgumentNullException(StringDecryptor.GetString(-2029195375));
			}
			else
			{
				if (privateKey == null || privateKey.Length == 0)
				{
					throw new ArgumentNullException(StringDecryptor.GetString(-2029195382));
				}
			}
		}

		LicenseManager manager = new LicenseManager();
		// Even when both keys are non-empty, InvalidOperationException is thrown if TryActivate
		// returns false.
		if (!manager.TryActivate(publicKey, privateKey))
		{
			throw new InvalidOperationException(StringDecryptor.GetString(-2029195329));
		}
	}

	public static decimal GetRemainingCredit()
	{
		return LicenseManager.GetInstance().GetCreditBalance();
	}

}
class PageMargins
{
	private int left;
	private int top;
	private int right;
	private int bottom;
	public PageMargins()
	{
	}

	public int Left()
	{
		return left;
	}

	public void Left(int value)
	{
		left = value;
	}

	public int Top()
	{
		return top;
	}

	public void Top(int value)
	{
		top = value;
	}

	public int Right()
	{
		return right;
	}

	public void Right(int value)
	{
		right = value;
	}

	public int Bottom()
	{
		return bottom;
	}

	public void Bottom(int value)
	{
		bottom = value;
	}
}
class ConfiguredSignatureHandler : FileInputHandler2
{
	public ConfiguredSignatureHandler(GalnoRas.Signature.Config.SignatureConfig config)
	: base(config)
	{
	}
	/// <summary>
	/// The default input handler is an ImagePathResolver built on Config.
	/// </summary>
	protected override GalnoRas.Signature.Handler.Input.IInputDataHandler CreateDefaultHandler()
	{
		return new ImagePathResolver(Config);
	}
}

class PdfSaver : SingletonBase<PdfSaver>, ISaveHandler
{
	int saveMode;
	public int SaveMode()
	{
		return saveMode;
	}

	public void SaveMode(int value)
	{
		saveMode = value;
	}

	public object Save(Stream output, SignatureOperation operation)
	{
		return Save(output, operation, false);
	}

	/// <summary>
	/// Only a PdfSaveContext is saved; for any other operation nothing is written and null is
	/// returned. The output stream is opened with the file extension of the configured save format,
	/// and then the final, non-intermediate save runs.
	/// </summary>
	public object Save(SignatureOperation operation)
	{
		object result = null;
		if (operation is PdfSaveContext)
		{
			PdfSaveContext saveContext = operation as PdfSaveContext;
			string extension = GalnoRas.Signature.Options.PdfSaveOptions.GetFileExtension(PdfSaveContext.GetSaveFormat(saveContext.GetSaveOptions()));
			Stream output = saveContext.GetOutputContext().OpenStream(extension);
			result = Save(output, operation);
		}

		return result;
	}

	/// <summary>
	/// An option of true marks an intermediate save: no password, plain Pdf format and no WriteTo
	/// call. Any non-bool option, including null, counts as false.
	/// </summary>
	public object Save(Stream output, SignatureOperation operation, object option)
	{
		PdfSaveContext context = operation as PdfSaveContext;
		DraneZo.Document document = context.Document();
		bool intermediate = option is bool ? (bool)option : false;
		string password = intermediate ? string.Empty : SignOptionsMapper.ResolvePassword(context);
		DraneZo.SaveFormat format = intermediate ? DraneZo.SaveFormat.Pdf : PdfSaveContext.GetSaveFormat(context.GetSaveOptions());
		// With a password, the document is encrypted unless it is already encrypted with the same
		// password it was loaded with. User and owner password both get that value, with
		// AssembleDocument permission and CryptoAlgorithm.AESx256. Without a password, an
		// encrypted document is decrypted, so the output carries no protection.
		if (!string.IsNullOrEmpty(password))
		{
			if (!document.IsEncrypted || (document.IsEncrypted && password != context.GetLoadOptions().Password))
			{
				document.Encrypt(password, password, DraneZo.Permissions.AssembleDocument, DraneZo.CryptoAlgorithm.AESx256);
			}
		}
		else
		{
			if (document.IsEncrypted)
			{
				document.Decrypt();
			}
		}

		document.Save(output, format);
		if (!intermediate)
		{
			context.WriteTo(output);
		}

		// The document is disposed after every save, intermediate or final, while the returned
		// context still refers to it.
		document.Dispose();
		return context;
	}
}

class WordsTextVerifier : SingletonBase<WordsTextVerifier>, IVerifier
{
	/// <summary>
	/// Each Words text option is first marked invalid and then handed to WordsTextVerifier2
	/// together with the same holder; text options of other types are left untouched. The result is
	/// the collection's IsValid, not anything computed in this loop.
	/// </summary>
	public bool Verify(VerifyOptionsHolder holder)
	{
		foreach (GalnoRas.Signature.Options.VerifyOptions verifyOptions in holder.VerifyOptions().GetTextOptions())
		{
			GalnoRas.Signature.Options.WordsVerifyTextOptions textOptions = verifyOptions as GalnoRas.Signature.Options.WordsVerifyTextOptions;
			if (textOptions != null)
			{
				textOptions.SetValid(false);
				SingletonBase<WordsTextVerifier2>.Instance().Verify(holder, textOptions);
			}
		}

		return holder.VerifyOptions().IsValid;
	}
}

class SignatureBuffer
{
	DocumentState[] states;
	byte flags;
	int position;
	int count;
	string name;
	PageCounter[] counters;
	public SignatureBuffer()
	{
	}
}
