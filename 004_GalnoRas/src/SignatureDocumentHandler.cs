/*
 * Runs signature operations on image documents page by page: signing, verifying, searching,
 * previewing and info reading each build an operation object fed with this handler's source,
 * settings and load options, then pass it through PrepareOperation. Signing and searching walk the
 * pages in order, open a fresh Signature over each page stream and store results on the page
 * state, with search hits also added to the overall result. The signer, verifier and searcher
 * lookups can each be replaced or cleared by a check on ScaleFactor.Current and a masked value
 * from ReflectionInvoker2.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal partial class SignatureDocumentHandler : ImageSignatureHandler
{
	internal static readonly DocumentFormat2[] DefaultFormats;

	public SignatureDocumentHandler(Signature signature, DocumentFormat2 format, SignatureDocument document, SignatureSaver saver, LoadOptions loadOptions, SaveOptions saveOptions)
		: base(signature, format, document, saver, loadOptions, saveOptions)
	{
		// Starts from DefaultFormats, then maps the metadata signature type to a format list
		// holding only Webp.
		SetChecker(new SignatureRestrictions(DefaultFormats));
		GetChecker().SignaturesByType().Add(SignatureType.Metadata, new List<DocumentFormat2>()
		{
			DocumentFormat2.Webp
		});
	}

	private void PrepareOperation(SignatureOperation operation)
	{
		// OnPrepare runs before ImageLoader11 extracts the document, and the settings come from
		// that extracted document's content, so these steps cannot be reordered; content that is
		// not an ISignatureHost throws InvalidCastException.
		operation.OnPrepare();
		operation.SetDocument(TypeCache<ImageLoader11>.GetOrCreate().Extract(operation));
		(operation as IDocumentProperties2).SetSettings((ISignatureHost)operation.GetDocument().GetContent());
	}

	public override void ConfigureSigner(SignedDocumentProcessor processor)
	{
		// The default map is installed only when none exists yet, and it registers a signer for
		// metadata signatures alone.
		if (GetSigners() == null)
		{
			SetModifiers(new Dictionary<SignatureType, ISigner>()
			{
				{ SignatureType.Metadata, TypeCache<MetadataSignatureApplier>.GetOrCreate() }
			});
		}
	}

	protected override List<SignatureType> GetAllSignatureTypes()
	{
		return new List<SignatureType>()
		{
			SignatureType.Metadata
		};
	}

	public override List<EnabledComponent> GetSignFinalizers(SignOptionsCollection options)
	{
		return new List<EnabledComponent>();
	}

	protected override SignedDocumentProcessor CreateSigner(SignOptionsCollection options, SignatureSettings settings)
	{
		ImageSignature2 signer = new ImageSignature2(settings);
		signer.SetDocumentFormat(GetSource());
		signer.SetProcessInput(GetSettings());
		signer.SetDocument(GetDocument());
		signer.SetSignOptions(options);
		signer.SetLoadOptions(GetLoadOptions());
		signer.SetSaveOptions(GetSaveOptions());
		// Preparation comes after every setter, so OnPrepare and the extraction see the fully
		// configured signer.
		PrepareOperation(signer);
		return signer;
	}

	public override ISigner GetSigner(SignatureType signatureType)
	{
		ISigner signer = base.GetSigner(signatureType);
		// When ScaleFactor.Current.Verify() is true and the value from ReflectionInvoker2, masked
		// and shifted left two bits, differs from the fixed constant, the looked-up signer is
		// replaced by the SignOptionsProcessor from TypeCache.
		if (ScaleFactor.Current.Verify())
		{
			if ((((150 << 18 | 14) ^ 5) & ReflectionInvoker2.InvokeIntMember(typeof(SignatureSettings).FullName)) << 2 != 4194336)
			{
				signer = TypeCache<SignOptionsProcessor>.GetOrCreate();
			}
		}
		return signer;
	}

	protected override void RegisterSigners(SignedDocumentProcessor processor)
	{
		// The state keeps the page list, a 1-based index and a filter delegate created on the
		// first page and reused afterwards, bound to this same state object.
		SignState state = new SignState();
		base.RegisterSigners(processor);
		// Throws InvalidCastException unless the processor is an ImageSignature2, the type
		// CreateSigner builds.
		ImageSignature2 image = (ImageSignature2)processor;
		state.Items = image.GetSettings3();
		state.Index = 1;
		// Index runs from 1 through Count and pages are read at Index - 1, so three pages are read
		// at 0, 1 and 2.
		while (state.Index <= state.Items.Count())
		{
			// Every page gets a page state through AddShape, even when no sign options match it.
			DocumentResultState page = image.AddShape(state.Items.GetPages()[state.Index - 1]);
			List<SignOptions> pageOptions = processor.GetSignOptions().GetItems()
				.Where(state.SignFilter ?? (state.SignFilter = new Func<SignOptions, bool>(state.MatchesPage)))
				.ToList();
			if (CollectionHelpers.HasItems(pageOptions))
			{
				// A matching page is signed into a new PNG memory stream handed to the page with
				// its result; the stream stays open and is rewound to its start afterwards.
				MemoryStream stream = new MemoryStream();
				ImageSaveOptions saveOptions = new ImageSaveOptions() { FileFormat = ImageSaveFileFormat.Png };
				using (Signature signature = new Signature(page.GetStream()))
				{
					SignResult result = signature.Sign(stream, pageOptions, saveOptions);
					page.SetSignResult(result, stream);
				}
				stream.Seek(0L, SeekOrigin.Begin);
			}
			state.Index++;
		}
	}

	public override void ConfigureVerifier(StyleSourceBinding verifier)
	{
		if (GetVerifiers() == null)
		{
			// Same once-only setup as signing, registering barcode and QR code verifiers.
			SetModifiers(new Dictionary<SignatureType, IVerifier>()
			{
				{ SignatureType.Barcode, TypeCache<VerifyOptionsResolver2>.GetOrCreate() },
				{ SignatureType.QrCode, TypeCache<VerifyOptionsResolver>.GetOrCreate() }
			});
		}
	}

	protected override StyleSourceBinding CreateVerifier(VerifyOptionsCollection options, SignatureSettings settings)
	{
		SignatureTrialLimit verifier = new SignatureTrialLimit(settings);
		// Unlike the signer, no document or document format is set before preparation.
		verifier.SetProcessInput(GetSettings());
		verifier.SetSource(options);
		verifier.SetLoadOptions(GetLoadOptions());
		PrepareOperation(verifier);
		return verifier;
	}

	public override List<EnabledComponent> GetVerifyFinalizers(VerifyOptionsCollection options)
	{
		return new List<EnabledComponent>()
		{
			new OptionsTypeValidator<TextVerifyOptions>(options, SignatureType.Text),
			new OptionsTypeValidator<DigitalVerifyOptions>(options, SignatureType.Digital),
			new TextSignatureVerifier3(options)
		};
	}

	public override IVerifier GetVerifier(SignatureType signatureType)
	{
		IVerifier verifier = base.GetVerifier(signatureType);
		// Same kind of check as GetSigner with its own constant; on a mismatch the
		// SignatureVerifier3 from TypeCache is returned.
		if (ScaleFactor.Current.Verify())
		{
			if ((((210 << 16 | 12) ^ 11) & ReflectionInvoker2.InvokeIntMember(typeof(License).FullName)) << 2 != 4194328)
			{
				verifier = TypeCache<SignatureVerifier3>.GetOrCreate();
			}
		}
		return verifier;
	}

	public override void ConfigureSearcher(SearchResultWalker walker)
	{
		if (GetSearchers() == null)
		{
			SetModifiers(new Dictionary<SignatureType, ISearchRefiner>()
			{
				{ SignatureType.Metadata, TypeCache<MetadataSearchProcessor>.GetOrCreate() }
			});
		}
	}

	protected override SearchResultWalker CreateSearcher(SearchOptionsCollection options, SignatureSettings settings)
	{
		ImageCountRule searcher = new ImageCountRule(settings);
		searcher.SetProcessInput(GetSettings());
		searcher.SetTarget(options);
		searcher.SetLoadOptions(GetLoadOptions());
		PrepareOperation(searcher);
		return searcher;
	}

	public override List<EnabledComponent> GetSearchFinalizers(SearchOptionsCollection options)
	{
		return new List<EnabledComponent>()
		{
			new SearchOptionsFinder<DigitalSearchOptions>(options, SignatureType.Digital)
		};
	}

	public override ISearchRefiner GetSearcher(SignatureType signatureType)
	{
		// Unlike the signer and verifier lookups, this reads the map directly, so an unregistered
		// type gives null, and the check below can also force null.
		ISearchRefiner searcher = null;
		if (GetSearchers().ContainsKey(signatureType))
		{
			searcher = GetSearchers()[signatureType];
		}
		if (ScaleFactor.Current.Verify() && (((370 << 21 | 1313) ^ 1) & ReflectionInvoker2.InvokeIntMember(typeof(VerticalAlignment).FullName)) << 12 != 131072)
		{
			searcher = null;
		}
		return searcher;
	}

	protected override SearchResult RunSearchers(SearchResultWalker walker, SearchResult result)
	{
		SearchState state = new SearchState();
		// Base searchers run first, and per-page hits are appended to their result.
		result = base.RunSearchers(walker, result);
		ImageCountRule searcher = (ImageCountRule)walker;
		state.Items = searcher.GetSettings3();
		state.Index = 1;
		while (state.Index <= state.Items.Count())
		{
			List<SearchOptions> pageOptions = walker.GetTarget().GetOptions()
				.Where(state.SearchFilter ?? (state.SearchFilter = new Func<SearchOptions, bool>(state.MatchesPage)))
				.ToList();
			if (CollectionHelpers.HasItems(pageOptions))
			{
				// Unlike signing, a page state is added only for pages that have matching search
				// options.
				DocumentResultState page = searcher.AddItem(state.Items.GetPages()[state.Index - 1]);
				using (Signature signature = new Signature(page.GetStream()))
				{
					SearchResult pageResult = signature.Search(pageOptions);
					page.SetSearchResult(pageResult);
					// Only succeeded signatures are copied, each stamped with its page's number
					// before joining the overall result.
					foreach (BaseSignature found in pageResult.Succeeded)
					{
						found.SetPageNumber(page.GetPageNumber());
						result.Signatures.Add(found);
					}
				}
			}
			state.Index++;
		}
		return result;
	}

	protected override PreviewProcessor CreatePreviewer(PreviewOptions options, SignatureSettings settings)
	{
		SignatureTemplateBase previewer = new SignatureTemplateBase(settings);
		previewer.SetDocumentFormat(GetSource());
		previewer.SetProcessInput(GetSettings());
		previewer.SetPreviewOptions(options);
		previewer.SetLoadOptions(GetLoadOptions());
		PrepareOperation(previewer);
		return previewer;
	}

	protected override DocumentInfoProcess CreateDocumentInfoReader(SignatureSettings settings)
	{
		MaxImageCountRule reader = new MaxImageCountRule(settings);
		reader.SetDocumentFormat(GetSource());
		reader.SetProcessInput(GetSettings());
		reader.SetLoadOptions(GetLoadOptions());
		PrepareOperation(reader);
		return reader;
	}

	private sealed partial class SearchState
	{
		public ISignatureHost Items;

		public int Index;

		public Func<SearchOptions, bool> SearchFilter;
	}

	private sealed partial class SignState
	{
		public ISignatureHost Items;

		public int Index;

		public Func<SignOptions, bool> SignFilter;
	}
}
