using System;
using System.Collections.Generic;

/// <summary>
/// Base handler that signs, verifies, searches, modifies and previews a document of one type.
/// </summary>
internal abstract partial class SignatureHandlerBase2
{
	/// <summary>
	/// Initializes a new instance of the <see cref="SignatureHandlerBase2"/> class.
	/// </summary>
	/// <param name="owner">The owner.</param>
	/// <param name="documentLoader">The document format.</param>
	/// <param name="documentType">The document type.</param>
	/// <param name="settings">The settings.</param>
	/// <param name="resources">The document saver.</param>
	/// <param name="loadOptions">The load options.</param>
	/// <param name="saveOptions">The save options.</param>
	protected SignatureHandlerBase2(GalnoRas.Signature.Signature owner, DocumentFormat2 documentLoader, GalnoRas.Signature.Domain.DocumentType documentType, SignatureDocument settings, SignatureSaver resources, GalnoRas.Signature.Options.LoadOptions loadOptions, GalnoRas.Signature.Options.SaveOptions saveOptions)
	{
		// The restrictions checker and the signer, verifier, searcher and modifier maps are not
		// set here. A subclass must set them before any Get* lookup or support check runs, since
		// those call ContainsKey or IsSignatureAllowed on the stored value.
		SetSignature(owner);
		SetSource(documentLoader);
		SetDocumentType(documentType);
		SetSettings(settings);
		SetDocument(resources);
		SetLoadOptions(loadOptions);
		SetSaveOptions(saveOptions);
	}

	/// <summary>
	/// Gets the owning signature instance.
	/// </summary>
	/// <value>
	/// The owning signature instance.
	/// </value>
	public GalnoRas.Signature.Signature GetSignature() { return this.signature; }
	private void SetSignature(GalnoRas.Signature.Signature value) { signature = value; }
	private GalnoRas.Signature.Signature signature;

	/// <summary>
	/// Gets access to settings.
	/// </summary>
	/// <value>
	/// The settings.
	/// </value>
	public SignatureDocument GetSettings() { return this.settings; }
	protected void SetSettings(SignatureDocument value) { settings = value; }
	private SignatureDocument settings;

	/// <summary>
	/// Gets the document saver.
	/// </summary>
	/// <value>
	/// The document saver.
	/// </value>
	public SignatureSaver GetDocument() { return this.document; }
	protected void SetDocument(SignatureSaver value) { document = value; }
	private SignatureSaver document;

	/// <summary>
	/// Gets the signature restrictions.
	/// </summary>
	/// <value>
	/// The signature restrictions.
	/// </value>
	public SignatureRestrictions GetChecker() { return this.checker; }
	protected void SetChecker(SignatureRestrictions value) { checker = value; }
	private SignatureRestrictions checker;

	/// <summary>
	/// Gets the document format.
	/// </summary>
	/// <value>
	/// The document format.
	/// </value>
	public DocumentFormat2 GetSource() { return this.source; }
	protected void SetSource(DocumentFormat2 value) { source = value; }
	private DocumentFormat2 source;

	/// <summary>
	/// Gets type of document to sign.
	/// </summary>
	/// <value>
	/// Type of document to sign.
	/// </value>
	public GalnoRas.Signature.Domain.DocumentType GetDocumentType() { return this.documentType; }
	private void SetDocumentType(GalnoRas.Signature.Domain.DocumentType value) { documentType = value; }
	private GalnoRas.Signature.Domain.DocumentType documentType;

	/// <summary>
	/// Gets load options.
	/// </summary>
	/// <value>
	/// The load options.
	/// </value>
	public GalnoRas.Signature.Options.LoadOptions GetLoadOptions() { return this.loadOptions; }
	protected void SetLoadOptions(GalnoRas.Signature.Options.LoadOptions value) { loadOptions = value; }
	private GalnoRas.Signature.Options.LoadOptions loadOptions;

	/// <summary>
	/// Gets save options.
	/// </summary>
	/// <value>
	/// The save options.
	/// </value>
	public GalnoRas.Signature.Options.SaveOptions GetSaveOptions() { return this.saveOptions; }
	protected void SetSaveOptions(GalnoRas.Signature.Options.SaveOptions value) { saveOptions = value; }
	private GalnoRas.Signature.Options.SaveOptions saveOptions;

	/// <summary>
	/// Gets signers.
	/// </summary>
	/// <value>
	/// The signers.
	/// </value>
	public Dictionary<GalnoRas.Signature.Domain.SignatureType, ISigner> GetSigners() { return this.signerMap; }
	/// <summary>
	/// The four SetModifiers overloads differ only by the dictionary's value type. The argument's
	/// type alone decides which map is set, so passing a dictionary of the wrong value type sets a
	/// different map.
	/// </summary>
	protected void SetModifiers(Dictionary<GalnoRas.Signature.Domain.SignatureType, ISigner> value) { signerMap = value; }
	private Dictionary<GalnoRas.Signature.Domain.SignatureType, ISigner> signerMap;

	/// <summary>
	/// Gets verifiers.
	/// </summary>
	/// <value>
	/// The verifiers.
	/// </value>
	public Dictionary<GalnoRas.Signature.Domain.SignatureType, IVerifier> GetVerifiers() { return this.verifierMap; }
	protected void SetModifiers(Dictionary<GalnoRas.Signature.Domain.SignatureType, IVerifier> value) { verifierMap = value; }
	private Dictionary<GalnoRas.Signature.Domain.SignatureType, IVerifier> verifierMap;

	/// <summary>
	/// Gets searchers.
	/// </summary>
	/// <value>
	/// The searchers.
	/// </value>
	public Dictionary<GalnoRas.Signature.Domain.SignatureType, ISearchRefiner> GetSearchers() { return this.searcherMap; }
	protected void SetModifiers(Dictionary<GalnoRas.Signature.Domain.SignatureType, ISearchRefiner> value) { searcherMap = value; }
	private Dictionary<GalnoRas.Signature.Domain.SignatureType, ISearchRefiner> searcherMap;

	/// <summary>
	/// Gets modifiers.
	/// </summary>
	/// <value>
	/// The modifiers.
	/// </value>
	public Dictionary<GalnoRas.Signature.Domain.SignatureType, ISizeResolver> GetModifiers() { return this.modifierMap; }
	protected void SetModifiers(Dictionary<GalnoRas.Signature.Domain.SignatureType, ISizeResolver> value) { modifierMap = value; }
	private Dictionary<GalnoRas.Signature.Domain.SignatureType, ISizeResolver> modifierMap;

	/// <summary>
	/// Signers used in the current signing pass.
	/// </summary>
	private List<ISigner> signerList = new List<ISigner>();

	/// <summary>
	/// Additional operations before sign.
	/// </summary>
	/// <param name="options">The options.</param>
	/// <returns></returns>
	public virtual List<EnabledComponent> GetSignFinalizers(SignOptionsCollection options) { return null; }

	/// <summary>
	/// Fires options before processing.
	/// </summary>
	/// <param name="options">The options.</param>
	public virtual void PrepareSign(SignOptionsCollection options)
	{
		if (options != null)
		{
			options.SetDocumentType(GetDocumentType());
			// Enabled flags are set on every item before RefreshItemStates runs, so the refresh
			// sees the values decided by document type.
			ApplyPdfOptions(options);
			options.RefreshItemStates();
			foreach (GalnoRas.Signature.Options.SignOptions sign in options.GetItems())
			{
				sign.DocumentType = GetDocumentType();
				sign.ApplySettings(GetSettings().GetSettings());
			}
			// Metadata signatures get the document type before OnReset, so the reset already runs
			// with the current type.
			foreach (GalnoRas.Signature.Options.SignOptions item in options.GetMetadataSignatures())
			{
				item.DocumentType = GetDocumentType();
				item.OnReset();
			}
		}
		// The base GetSignFinalizers returns null, so a null list is allowed here and means no
		// finalizers. Finalizers still run when options is null.
		var l = GetSignFinalizers(options);
		if (l != null)
		{
			foreach (var f in l)
			{
				ScopeHolder.Execute(f);
			}
		}
	}

	/// <summary>
	/// Gets a signer for the signature type.
	/// </summary>
	/// <param name="type">The type.</param>
	public virtual ISigner GetSigner(GalnoRas.Signature.Domain.SignatureType type)
	{
		// Both a missing key and a key mapped to null reach ReportError with the requested type.
		// Null is returned only if ReportError returns normally.
		ISigner compositor = null;
		if (GetSigners().ContainsKey(type))
		{
			compositor = GetSigners()[type];
		}

		if (compositor == null)
		{
			ReportError("GALNORAS.SIGNATURE.PROVIDER.WRONGCOMPOSITOR", new object[] { type });
		}

		return compositor;
	}

	/// <summary>
	/// Gets the signatures types.
	/// </summary>
	protected virtual List<GalnoRas.Signature.Domain.SignatureType> GetAllSignatureTypes()
	{
		var result = new List<GalnoRas.Signature.Domain.SignatureType>();
		// The enum's value order fixes the order in which signers run and are listed.
		foreach (GalnoRas.Signature.Domain.SignatureType type in System.Enum.GetValues(typeof(GalnoRas.Signature.Domain.SignatureType)))
		{
			result.Add(type);
		}

		return result;
	}

	/// <summary>
	/// Gets signers used in the current signing pass.
	/// </summary>
	/// <value>
	/// Signers used in the current signing pass.
	/// </value>
	internal List<ISigner> GetSignerList() { return this.signerList; }
	internal void SetSignerList(List<ISigner> value) { signerList = value; }

	/// <summary>
	/// Fills signers for specific document.
	/// </summary>
	/// <param name="pages">The document pages.</param>
	protected virtual void RegisterSigners(SignedDocumentProcessor pages)
	{
		// The signer list is replaced on every pass, so it never carries signers over from an
		// earlier Sign call.
		SetSignerList(new List<ISigner>());
		foreach (GalnoRas.Signature.Domain.SignatureType type in GetAllSignatureTypes())
		{
			// Digital is excluded here even when requested. Sign applies it separately after
			// ApplyMetadata, so it always runs after every other signature kind and after the
			// metadata step.
			if (type != GalnoRas.Signature.Domain.SignatureType.Digital && pages.GetSignOptions().HasSignatureType(type))
			{
				var comp = GetSigner(type);
				GetSignerList().Add(comp);
				comp.Sign(pages);
			}

			// Cancellation is checked after every enum value, requested or not. Once canceled, no
			// further signer runs, and the signer list holds only the signers that already signed.
			if (pages.GetIsCanceled())
			{
				break;
			}
		}
	}

	/// <summary>
	/// Signing method for several signature options.
	/// </summary>
	/// <param name="signOptions">The sign options.</param>
	public GalnoRas.Signature.Domain.SignResult Sign(SignOptionsCollection signOptions)
	{
		GalnoRas.Signature.Domain.SignResult result = null;
		PrepareSign(signOptions);

		// init document pages instance
		using (var pages = CreateSigner(signOptions, GetSettings().GetSettings()))
		{
			// attach to document events
			pages.SetSignature(this.GetSignature());
			pages.AddProcessStartHandler(new GalnoRas.Signature.ProcessStartEventHandler(this.OnProcessStart));
			pages.AddProcessProgressHandler(new GalnoRas.Signature.ProcessProgressEventHandler(this.OnProcessProgress));
			pages.AddProcessCompleteHandler(new GalnoRas.Signature.ProcessCompleteEventHandler(this.OnProcessComplete));

			int pageCount = pages.GetPageCount();
			// The count derived from the options and the page count sizes the progress reporting
			// for this pass.
			int count = signOptions.CountItemsOnPage(pageCount);

			// specific actions for loaded document
			ConfigureSigner(pages);
			pages.__n026eefe141257e486d1dc549(GetSettings(), count);
			pages.CreateSignatureCollection(false);

			// fill signers
			RegisterSigners(pages);

			// fill page
			pages.ApplyMetadata();

			// process digital signature in addition of other signatures
			if (!pages.GetIsCanceled() && pages.GetSignOptions().HasSignatureType(GalnoRas.Signature.Domain.SignatureType.Digital))
			{
				var compilator = GetSigner(GalnoRas.Signature.Domain.SignatureType.Digital);
				// Unlike the main signer loop, a missing digital signer is skipped here when
				// ReportError returns.
				if (compilator != null)
				{
					compilator.Sign(pages);
				}
			}

			// complete
			pages.NotifyObserver();

			// init result
			result = new GalnoRas.Signature.Domain.SignResult(pages, GetDocumentType());

			pages.ApplyContentHandler();
			pages.RaiseProcessComplete();
			result.SetProcessingTime(pages.GetProgressTracker().adku());

			// detach from document events
			pages.ClearSignatures();
			// Detaching works with fresh delegate instances because Delegate.Remove matches on
			// target and method, not on the instance. Removing a handler that is not in the list
			// leaves the list unchanged.
			pages.RemoveProcessStartHandler(new GalnoRas.Signature.ProcessStartEventHandler(this.OnProcessStart));
			pages.RemoveProcessProgressHandler(new GalnoRas.Signature.ProcessProgressEventHandler(this.OnProcessProgress));
			pages.RemoveProcessCompleteHandler(new GalnoRas.Signature.ProcessCompleteEventHandler(this.OnProcessComplete));
		}

		return result;
	}

	/// <summary>
	/// Gets signature type.
	/// </summary>
	/// <param name="signOptions">The signature options.</param>
	/// <returns>Type of signature</returns>
	public static GalnoRas.Signature.Domain.SignatureType GetSignatureType(GalnoRas.Signature.Options.SignOptions signOptions) { return SignOptionsCollection.GetSignatureType(signOptions); }


	/// <summary>
	/// Additional operations before verify.
	/// </summary>
	/// <param name="options">The options.</param>
	/// <returns></returns>
	public virtual List<EnabledComponent> GetVerifyFinalizers(VerifyOptionsCollection options) { return new List<EnabledComponent>(); }

	/// <summary>
	/// Fires options before verification.
	/// </summary>
	/// <param name="options">The options.</param>
	public virtual void FinalizeVerification(VerifyOptionsCollection options)
	{
		// No null check is made here, unlike PrepareSign. Overrides of GetVerifyFinalizers must
		// return a list, even an empty one.
		foreach (var f in GetVerifyFinalizers(options))
		{
			ScopeHolder.Execute(f);
		}
	}

	/// <summary>
	/// Gets a verification module instance.
	/// </summary>
	/// <param name="type">The type.</param>
	public virtual IVerifier GetVerifier(GalnoRas.Signature.Domain.SignatureType type)
	{
		IVerifier verification = null;
		if (GetVerifiers().ContainsKey(type))
		{
			verification = GetVerifiers()[type];
		}

		if (verification == null)
		{
			ReportError("GALNORAS.SIGNATURE.PROVIDER.WRONGVERIFICATION", new object[] { type });
		}

		return verification;
	}

	/// <summary>
	/// Verification method for several verification options.
	/// </summary>
	/// <param name="options">The options.</param>
	public virtual GalnoRas.Signature.Domain.VerificationResult Verify(VerifyOptionsCollection options)
	{
		FinalizeVerification(options);

		GalnoRas.Signature.Domain.VerificationResult result = null;
		// init document verificator instance
		using (var verificator = CreateVerifier(options, GetSettings().GetSettings()))
		{
			// attach to document events
			verificator.SetSignature(this.GetSignature());
			verificator.AddProcessStartHandler(new GalnoRas.Signature.ProcessStartEventHandler(this.OnProcessStart));
			verificator.AddProcessProgressHandler(new GalnoRas.Signature.ProcessProgressEventHandler(this.OnProcessProgress));
			verificator.AddProcessCompleteHandler(new GalnoRas.Signature.ProcessCompleteEventHandler(this.OnProcessComplete));

			int pageCount = verificator.GetPageCount();
			// The verification count is derived from the options against the page count, as in
			// signing.
			int count = options.CountOptions(pageCount);

			ConfigureVerifier(verificator);
			verificator.__n026eefe141257e486d1dc549(GetSettings(), count);
			verificator.CreateSignatureCollection(false);

			// run verifiers
			RunVerifiers(verificator);

			// init result
			result = new GalnoRas.Signature.Domain.VerificationResult(verificator, GetDocumentType());

			verificator.ApplyContentHandler();
			verificator.RaiseProcessComplete();
			result.SetProcessingTime(verificator.GetProgressTracker().adku());

			// detach from document events
			verificator.RemoveProcessStartHandler(new GalnoRas.Signature.ProcessStartEventHandler(this.OnProcessStart));
			verificator.RemoveProcessProgressHandler(new GalnoRas.Signature.ProcessProgressEventHandler(this.OnProcessProgress));
			verificator.RemoveProcessCompleteHandler(new GalnoRas.Signature.ProcessCompleteEventHandler(this.OnProcessComplete));
		}

		return result;
	}

	/// <summary>
	/// Runs verification modules.
	/// </summary>
	/// <param name="verificator">The verificator.</param>
	protected virtual void RunVerifiers(StyleSourceBinding verificator)
	{
		IVerifier verification = null;
		List<IVerifier> verifications = new List<IVerifier>();
		// Verifiers for all requested types are collected first and run afterwards in enum order.
		// Types with no registered verifier are skipped once ReportError returns.
		foreach (GalnoRas.Signature.Domain.SignatureType type in System.Enum.GetValues(typeof(GalnoRas.Signature.Domain.SignatureType)))
		{
			if (verificator.GetSource().HasOptions(type))
			{
				verification = GetVerifier(type);
				if (verification != null)
				{
					verifications.Add(verification);
				}
			}
		}

		foreach (IVerifier item in verifications)
		{
			item.Verify2(verificator);
			// Cancellation is checked only after a verifier has run. The first collected verifier
			// therefore always runs, even if the process was canceled earlier.
			if (verificator.GetIsCanceled())
			{
				break;
			}
		}
	}


	/// <summary>
	/// Additional operations before search.
	/// </summary>
	/// <param name="options">The options.</param>
	/// <returns></returns>
	public virtual List<EnabledComponent> GetSearchFinalizers(SearchOptionsCollection options) { return new List<EnabledComponent>(); }

	/// <summary>
	/// Fires options before searching.
	/// </summary>
	/// <param name="options">The options.</param>
	public virtual void FinalizeSearch(SearchOptionsCollection options)
	{
		// Overrides of GetSearchFinalizers must return a list, never null. Metadata search options
		// are initialized only after all finalizers have executed.
		foreach (var f in GetSearchFinalizers(options))
		{
			ScopeHolder.Execute(f);
		}

		foreach (GalnoRas.Signature.Options.SearchOptions searchOption in options.GetMetadataOptions())
		{
			searchOption.Initialize();
		}
	}

	/// <summary>
	/// Gets a searcher instance for specific signature type.
	/// </summary>
	/// <param name="type">The signature type.</param>
	/// <returns>Searcher instance for specific signature type</returns>
	public virtual ISearchRefiner GetSearcher(GalnoRas.Signature.Domain.SignatureType type)
	{
		ISearchRefiner searcher = null;
		if (GetSearchers().ContainsKey(type))
		{
			searcher = GetSearchers()[type];
		}

		if (searcher == null)
		{
			ReportError("GALNORAS.SIGNATURE.PROVIDER.WRONGSEARCHER", new object[] { type });
		}

		return searcher;
	}

	/// <summary>
	/// Searcher method.
	/// </summary>
	/// <param name="options">The options with parsing data.</param>
	/// <returns>Search Result</returns>
	public virtual GalnoRas.Signature.Domain.SearchResult Search(SearchOptionsCollection options)
	{
		FinalizeSearch(options);
		var result = new GalnoRas.Signature.Domain.SearchResult();
		// init searcher instance
		using (var searcher = CreateSearcher(options, GetSettings().GetSettings()))
		{
			// attach to document events
			searcher.SetSignature(this.GetSignature());
			searcher.AddProcessStartHandler(new GalnoRas.Signature.ProcessStartEventHandler(this.OnProcessStart));
			searcher.AddProcessProgressHandler(new GalnoRas.Signature.ProcessProgressEventHandler(this.OnProcessProgress));
			searcher.AddProcessCompleteHandler(new GalnoRas.Signature.ProcessCompleteEventHandler(this.OnProcessComplete));

			int pageCount = searcher.GetPageCount();
			int count = options.CountOnPage(pageCount);

			ConfigureSearcher(searcher);

			// find all possible signatures
			searcher.__n026eefe141257e486d1dc549(GetSettings(), count);
			// The summarizer is attached to the initial result. Refiners receive that result and
			// may return a different instance, and every later step uses whatever instance the
			// last refiner returned.
			result.SetSummarizer(searcher.CreateSignatureCollection(false));

			// run all searchers
			result = RunSearchers(searcher, result);

			// RunSearchers may return null. In that case the per-signature setup, totals,
			// filtering and processing time are skipped, handlers are still detached, and Search
			// returns null.
			if (result != null)
			{
				foreach (GalnoRas.Signature.Domain.BaseSignature sig in result.Signatures)
				{
					// init document type
					sig.SetDocumentType(GetDocumentType());
					// Every found signature is marked with this handler's document type and
					// flagged as having its original bounds.
					sig.SetHasOriginalBounds(true);
				}

				result.ApplySettings(GetSettings().GetSettings());
				// Totals are calculated before FilterSignatures runs, so they are computed on the
				// unfiltered list.
				result.CalculateTotal();

				// External signatures are filtered out only when the options request it.
				// Initialize then runs on the filtered result.
				if (options.GetSkipExternal())
				{
					result.FilterSignatures();
				}
				result.Initialize(searcher, GetDocumentType());
			}

			searcher.ApplyContentHandler();
			searcher.RaiseProcessComplete();

			if (result != null)
			{
				result.SetProcessingTime(searcher.GetProgressTracker().adku());
			}

			// detach from document events
			searcher.RemoveProcessStartHandler(new GalnoRas.Signature.ProcessStartEventHandler(this.OnProcessStart));
			searcher.RemoveProcessProgressHandler(new GalnoRas.Signature.ProcessProgressEventHandler(this.OnProcessProgress));
			searcher.RemoveProcessCompleteHandler(new GalnoRas.Signature.ProcessCompleteEventHandler(this.OnProcessComplete));
		}

		// return result
		return result;
	}

	/// <summary>
	/// Runs the searchers of all requested signature types.
	/// </summary>
	/// <param name="searcher">The searcher.</param>
	/// <param name="result">The result.</param>
	protected virtual GalnoRas.Signature.Domain.SearchResult RunSearchers(SearchResultWalker searcher, GalnoRas.Signature.Domain.SearchResult result)
	{
		List<ISearchRefiner> searchers = new List<ISearchRefiner>();
		foreach (GalnoRas.Signature.Domain.SignatureType type in System.Enum.GetValues(typeof(GalnoRas.Signature.Domain.SignatureType)))
		{
			if (!searcher.GetTarget().HasOptions(type))
			{
				continue;
			}
			ISearchRefiner s = GetSearcher(type);
			if (s != null)
			{
				searchers.Add(s);
			}
		}

		foreach (ISearchRefiner item in searchers)
		{
			// Each refiner gets the result returned by the previous one. The chain stops after the
			// refiner during which cancellation was seen.
			result = item.Refine(result, searcher);
			if (searcher.GetIsCanceled())
			{
				break;
			}
		}
		return result;
	}


	/// <summary>
	/// Additional operations before modify.
	/// </summary>
	/// <param name="options">The options.</param>
	/// <returns></returns>
	public virtual List<EnabledComponent> GetModifyFinalizers(SignatureCollection options) { return null; }

	/// <summary>
	/// Fires options before modification.
	/// </summary>
	/// <param name="options">The options.</param>
	public virtual void FinalizeModify(SignatureCollection options)
	{
		if (options != null)
		{
			options.Refresh();
			foreach (GalnoRas.Signature.Domain.BaseSignature sig in options.GetSignatures())
			{
				sig.SetDocumentType(GetDocumentType());
				sig.SetSettings(GetSettings().GetSettings());
			}
		}

		var l = GetModifyFinalizers(options);
		if (l != null)
		{
			foreach (var f in l)
			{
				ScopeHolder.Execute(f);
			}
		}
	}

	/// <summary>
	/// Gets a modifying modules order.
	/// </summary>
	protected virtual List<GalnoRas.Signature.Domain.SignatureType> GetModifiableTypes()
	{
		return new List<GalnoRas.Signature.Domain.SignatureType>();
	}

	/// <summary>
	/// Gets a modifier instance.
	/// </summary>
	/// <param name="type">The type.</param>
	public virtual ISizeResolver GetModifier(GalnoRas.Signature.Domain.SignatureType type)
	{
		ISizeResolver modifier = null;
		if (GetModifiers().ContainsKey(type))
		{
			modifier = GetModifiers()[type];
		}

		if (modifier == null)
		{
			ReportError("GALNORAS.SIGNATURE.PROVIDER.WRONGMODIFIER", new object[] { type });
		}

		return modifier;
	}

	/// <summary>
	/// Update or delete method for several signatures.
	/// </summary>
	/// <param name="options">The options.</param>
	/// <param name="action">The action.</param>
	public virtual GalnoRas.Signature.Domain.IResult Modify(SignatureCollection options, ChangeKind action)
	{
		FinalizeModify(options);

		GalnoRas.Signature.Domain.IResult result = null;
		// init document moderator instance
		GalnoRas.Signature.Domain.ProcessType processType = GalnoRas.Signature.Domain.ProcessType.Update;
		// Every action other than Update is processed as Delete.
		if (action != ChangeKind.Update)
		{
			processType = GalnoRas.Signature.Domain.ProcessType.Delete;
		}
		using (var moderator = CreateModifyProcess(processType, action, options, GetSettings().GetSettings()))
		{
			moderator.SetSignature(this.GetSignature());
			moderator.AddProcessStartHandler(new GalnoRas.Signature.ProcessStartEventHandler(this.OnProcessStart));
			moderator.AddProcessProgressHandler(new GalnoRas.Signature.ProcessProgressEventHandler(this.OnProcessProgress));
			moderator.AddProcessCompleteHandler(new GalnoRas.Signature.ProcessCompleteEventHandler(this.OnProcessComplete));

			// Progress is sized by the number of signatures to change, not by pages as in the
			// other operations.
			int count = options.GetSignatures().Count;

			moderator.__n026eefe141257e486d1dc549(GetSettings(), count);
			moderator.ApplySignatureData(options);
			List<ISizeResolver> modifiers = new List<ISizeResolver>();
			ISizeResolver mod = null;

			// The base GetModifiableTypes returns an empty list, so the base class runs no
			// modifier. Subclasses decide both the set of types and their order.
			foreach (GalnoRas.Signature.Domain.SignatureType type in GetModifiableTypes())
			{
				mod = GetModifier(type);
				if (mod != null)
				{
					modifiers.Add(mod);
					mod.__n1197d45d79facdf7a334b44a(moderator);
				}

				// Cancellation stops further modifiers, but the steps after the loop still run on
				// the partly modified document.
				if (moderator.GetIsCanceled())
				{
					break;
				}
			}
			moderator.__ncd9a8d2690edc1eaff42ab9c();
			moderator.ApplyMetadata();
			moderator.NotifyCompleted();

			moderator.ApplyContentHandler();
			moderator.RaiseProcessComplete();

			moderator.RemoveProcessStartHandler(new GalnoRas.Signature.ProcessStartEventHandler(this.OnProcessStart));
			moderator.RemoveProcessProgressHandler(new GalnoRas.Signature.ProcessProgressEventHandler(this.OnProcessProgress));
			moderator.RemoveProcessCompleteHandler(new GalnoRas.Signature.ProcessCompleteEventHandler(this.OnProcessComplete));

			// The result is created after handlers are detached, so nothing raised while creating
			// it reaches subscribers.
			result = moderator.CreateResult();
		}

		return result;
	}

	/// <summary>
	/// Additional loading options.
	/// </summary>
	protected virtual void Initialize()
	{
	}

	/// <summary>
	/// Load document preview data.
	/// </summary>
	/// <param name="options">The options.</param>
	internal virtual void GeneratePreview(GalnoRas.Signature.Options.PreviewOptions options)
	{
		using (var loader = CreatePreviewer(options, GetSettings().GetSettings()))
		{
			// attach to document events
			loader.SetSignature(this.GetSignature());
			// Signatures are hidden only for non-image documents, and only when the loaded
			// document reports metadata. With an empty metadata list, no modifier touches the
			// preview.
			if (options.HideSignatures && GetDocumentType() != GalnoRas.Signature.Domain.DocumentType.Image)
			{
				// try receive document meta information
				loader.CreateSignatureCollection(false);
				// Only the metadata found in the loaded document is handed to the loader before
				// modifiers run.
				var metaInfo = loader.GetSignatureCollection().wwr();
				if (metaInfo.Count > 0)
				{
					loader.SetMetaInfos(metaInfo);
					// Modifiers run over the preview loader in the same order as in Modify, but
					// without cancellation checks.
					foreach (GalnoRas.Signature.Domain.SignatureType type in GetModifiableTypes())
					{
						ISizeResolver mod = GetModifier(type);
						if (mod != null)
						{
							mod.__n1197d45d79facdf7a334b44a(loader);
						}
					}
				}
			}

			loader.Apply();

			loader.ApplyContentHandler();
		}
	}

	/// <summary>
	/// Calculate document information.
	/// </summary>
	internal virtual GalnoRas.Signature.Domain.IDocumentInfo GetDocumentInfo()
	{
		GalnoRas.Signature.Domain.IDocumentInfo result = null;
		// init document information reader
		using (var previewer = CreateDocumentInfoReader(GetSettings().GetSettings()))
		{
			// attach to document events
			previewer.SetSignature(this.GetSignature());

			// initialize proper loader
			previewer.CreateSignatureCollection(true);

			// calculate document information
			var preview = previewer.bsoj();
			previewer.ApplyContentHandler();
			result = preview;
		}

		return result;
	}

	/// <summary>
	/// Throws a custom exception.
	/// </summary>
	/// <param name="id">The exception identifier.</param>
	/// <param name="args">The arguments.</param>
	internal void ReportError(string id, object[] args) { ErrorReporter2.agdo(id, args); }

	/// <summary>
	/// Checks is signature type supported by Signature settings
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	internal bool IsSignatureTypeSupported(GalnoRas.Signature.Domain.SignatureType type) { return GetChecker().IsSignatureAllowed(type, GetSource()); }

	/// <summary>
	/// Checks is sign options properties supported by Signature settings
	/// </summary>
	/// <param name="options"></param>
	/// <returns></returns>
	internal bool AreSignTypesSupported(SignOptionsCollection options)
	{
		bool result = true;
		GalnoRas.Signature.Domain.SignatureType type = GalnoRas.Signature.Domain.SignatureType.Unknown;
		// The check stops at the first unsupported type and returns false. An empty collection
		// yields true.
		foreach (GalnoRas.Signature.Options.SignOptions o in options)
		{
			type = SignatureHandlerBase2.GetSignatureType(o);
			if (!IsSignatureTypeSupported(type))
			{
				result = false;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Checks is search options properties supported by Signature settings
	/// </summary>
	/// <param name="options"></param>
	/// <returns></returns>
	internal virtual bool AreSearchTypesSupported(SearchOptionsCollection options)
	{
		bool result = true;
		GalnoRas.Signature.Domain.SignatureType type = GalnoRas.Signature.Domain.SignatureType.Unknown;
		foreach (GalnoRas.Signature.Options.SearchOptions o in options)
		{
			type = GetSignatureType(o);
			if (!IsSignatureTypeSupported(type))
			{
				result = false;
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// Checks is verify options properties supported by Signature settings
	/// </summary>
	/// <param name="options"></param>
	/// <returns></returns>
	internal virtual bool AreVerifyTypesSupported(VerifyOptionsCollection options)
	{
		bool result = true;
		GalnoRas.Signature.Domain.SignatureType type = GalnoRas.Signature.Domain.SignatureType.Unknown;
		foreach (GalnoRas.Signature.Options.VerifyOptions o in options)
		{
			type = GetSignatureType(o);
			if (!IsSignatureTypeSupported(type))
			{
				result = false;
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// Checks is modify options properties supported by Signature settings
	/// </summary>
	/// <param name="options"></param>
	/// <returns></returns>
	internal virtual bool AreModifyTypesSupported(SignatureCollection options)
	{
		bool result = true;
		GalnoRas.Signature.Domain.SignatureType type = GalnoRas.Signature.Domain.SignatureType.Unknown;
		foreach (var o in options.GetSignaturesByType())
		{
			// Signature types with no signatures in the collection are not checked, so they cannot
			// make the result false.
			if (o.Value.Count > 0)
			{
				type = o.Key;
				if (!IsSignatureTypeSupported(type))
				{
					result = false;
					break;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Checks is unknown signature type supported by Signature settings
	/// </summary>
	/// <returns></returns>
	internal virtual bool IsUnknownTypeSupported()
	{
		// Unknown is checked like any other type through the same restrictions and document
		// format.
		return IsSignatureTypeSupported(GalnoRas.Signature.Domain.SignatureType.Unknown);
	}


	/// <summary>
	/// Each add and remove is lock-free. It reads the current delegate list, builds a new combined
	/// list and publishes it with CompareExchange only if the field still holds what was read. If
	/// another thread changed the field in between, the loop retries with the newer value, so
	/// concurrent subscriptions are not lost. The exit test compares references, not delegate
	/// equality.
	/// </summary>
	internal void AddProcessStartHandler(GalnoRas.Signature.ProcessStartEventHandler value) { GalnoRas.Signature.ProcessStartEventHandler oldValue, newValue = processStart; do { oldValue = newValue; GalnoRas.Signature.ProcessStartEventHandler d = (GalnoRas.Signature.ProcessStartEventHandler)System.Delegate.Combine((System.Delegate)oldValue, (System.Delegate)value); newValue = System.Threading.Interlocked.CompareExchange<GalnoRas.Signature.ProcessStartEventHandler>(ref processStart, d, oldValue); } while ((object)newValue != (object)oldValue); }
	internal void RemoveProcessStartHandler(GalnoRas.Signature.ProcessStartEventHandler value) { GalnoRas.Signature.ProcessStartEventHandler oldValue, newValue = processStart; do { oldValue = newValue; GalnoRas.Signature.ProcessStartEventHandler d = (GalnoRas.Signature.ProcessStartEventHandler)System.Delegate.Remove((System.Delegate)oldValue, (System.Delegate)value); newValue = System.Threading.Interlocked.CompareExchange<GalnoRas.Signature.ProcessStartEventHandler>(ref processStart, d, oldValue); } while ((object)newValue != (object)oldValue); }
	internal void AddProcessProgressHandler(GalnoRas.Signature.ProcessProgressEventHandler value) { GalnoRas.Signature.ProcessProgressEventHandler oldValue, newValue = processProgress; do { oldValue = newValue; GalnoRas.Signature.ProcessProgressEventHandler d = (GalnoRas.Signature.ProcessProgressEventHandler)System.Delegate.Combine((System.Delegate)oldValue, (System.Delegate)value); newValue = System.Threading.Interlocked.CompareExchange<GalnoRas.Signature.ProcessProgressEventHandler>(ref processProgress, d, oldValue); } while ((object)newValue != (object)oldValue); }
	internal void RemoveProcessProgressHandler(GalnoRas.Signature.ProcessProgressEventHandler value) { GalnoRas.Signature.ProcessProgressEventHandler oldValue, newValue = processProgress; do { oldValue = newValue; GalnoRas.Signature.ProcessProgressEventHandler d = (GalnoRas.Signature.ProcessProgressEventHandler)System.Delegate.Remove((System.Delegate)oldValue, (System.Delegate)value); newValue = System.Threading.Interlocked.CompareExchange<GalnoRas.Signature.ProcessProgressEventHandler>(ref processProgress, d, oldValue); } while ((object)newValue != (object)oldValue); }
	internal void AddProcessCompleteHandler(GalnoRas.Signature.ProcessCompleteEventHandler value) { GalnoRas.Signature.ProcessCompleteEventHandler oldValue, newValue = processComplete; do { oldValue = newValue; GalnoRas.Signature.ProcessCompleteEventHandler d = (GalnoRas.Signature.ProcessCompleteEventHandler)System.Delegate.Combine((System.Delegate)oldValue, (System.Delegate)value); newValue = System.Threading.Interlocked.CompareExchange<GalnoRas.Signature.ProcessCompleteEventHandler>(ref processComplete, d, oldValue); } while ((object)newValue != (object)oldValue); }
	internal void RemoveProcessCompleteHandler(GalnoRas.Signature.ProcessCompleteEventHandler value) { GalnoRas.Signature.ProcessCompleteEventHandler oldValue, newValue = processComplete; do { oldValue = newValue; GalnoRas.Signature.ProcessCompleteEventHandler d = (GalnoRas.Signature.ProcessCompleteEventHandler)System.Delegate.Remove((System.Delegate)oldValue, (System.Delegate)value); newValue = System.Threading.Interlocked.CompareExchange<GalnoRas.Signature.ProcessCompleteEventHandler>(ref processComplete, d, oldValue); } while ((object)newValue != (object)oldValue); }

	/// <summary>
	/// The caller's source argument is dropped. Subscribers always receive the owning Signature
	/// from GetSignature() as sender, whichever processor raised the event.
	/// </summary>
	internal void OnProcessStart(GalnoRas.Signature.Signature source, GalnoRas.Signature.ProcessStartEventArgs e) { if (this.processStart != null) { this.processStart(this.GetSignature(), e); } }
	internal void OnProcessProgress(GalnoRas.Signature.Signature source, GalnoRas.Signature.ProcessProgressEventArgs e) { if (this.processProgress != null) { this.processProgress(this.GetSignature(), e); } }
	internal void OnProcessComplete(GalnoRas.Signature.Signature source, GalnoRas.Signature.ProcessCompleteEventArgs e) { if (this.processComplete != null) { this.processComplete(this.GetSignature(), e); } }
	private GalnoRas.Signature.ProcessStartEventHandler processStart;
	private GalnoRas.Signature.ProcessProgressEventHandler processProgress;
	private GalnoRas.Signature.ProcessCompleteEventHandler processComplete;

	/// <summary>
	/// The value goes through BytesToMegabytes, then CeilingBlocks, and only that result is
	/// recorded as metered usage.
	/// </summary>
	internal void ReportUsage(long overallSeconds) { GalnoRas.Signature.Metered.cpso(BlockCounter.CeilingBlocks(FileHelper3.BytesToMegabytes(overallSeconds))); }

	/// <summary>
	/// Create signing process.
	/// </summary>
	/// <param name="options">The options.</param>
	/// <param name="settings">The settings.</param>
	protected abstract SignedDocumentProcessor CreateSigner(SignOptionsCollection options, GalnoRas.Signature.SignatureSettings settings);

	/// <summary>
	/// Additional operations for the signing process.
	/// </summary>
	/// <param name="pages">The document pages.</param>
	public abstract void ConfigureSigner(SignedDocumentProcessor pages);

	/// <summary>
	/// Additional operations for the verification process.
	/// </summary>
	/// <param name="verificator">The verificator.</param>
	public abstract void ConfigureVerifier(StyleSourceBinding verificator);

	/// <summary>
	/// Create verification process.
	/// </summary>
	/// <param name="options">The options.</param>
	/// <param name="settings">The settings.</param>
	protected abstract StyleSourceBinding CreateVerifier(VerifyOptionsCollection options, GalnoRas.Signature.SignatureSettings settings);

	/// <summary>
	/// Additional operations for the search process.
	/// </summary>
	/// <param name="searcher">The searcher.</param>
	public abstract void ConfigureSearcher(SearchResultWalker searcher);

	/// <summary>
	/// Create search process.
	/// </summary>
	/// <param name="options">The options.</param>
	/// <param name="settings">The settings.</param>
	protected abstract SearchResultWalker CreateSearcher(SearchOptionsCollection options, GalnoRas.Signature.SignatureSettings settings);

	/// <summary>
	/// Create modify process.
	/// </summary>
	/// <param name="type">The type.</param>
	/// <param name="action">The action.</param>
	/// <param name="options">The options.</param>
	/// <param name="settings">The settings.</param>
	protected abstract SignatureOperation2 CreateModifyProcess(GalnoRas.Signature.Domain.ProcessType type, ChangeKind action, SignatureCollection options, GalnoRas.Signature.SignatureSettings settings);

	/// <summary>
	/// Create preview process.
	/// </summary>
	/// <param name="options">The options.</param>
	/// <param name="settings">The settings.</param>
	protected abstract PreviewProcessor CreatePreviewer(GalnoRas.Signature.Options.PreviewOptions options, GalnoRas.Signature.SignatureSettings settings);

	/// <summary>
	/// Create document information process.
	/// </summary>
	/// <param name="settings">The settings.</param>
	protected abstract DocumentInfoProcess CreateDocumentInfoReader(GalnoRas.Signature.SignatureSettings settings);

	/// <summary>
	/// Additional processing options.
	/// </summary>
	/// <param name="options"></param>
	internal void ApplyPdfOptions(SignOptionsCollection options)
	{
		// Items are enabled only for Pdf documents. For every other type all items are disabled,
		// overwriting whatever was set before.
		bool removable = GetDocumentType() == GalnoRas.Signature.Domain.DocumentType.Pdf;
		foreach (GalnoRas.Signature.Options.SignOptions sign in options.GetItems())
		{
			sign.SetEnabled(removable);
		}
	}
}
