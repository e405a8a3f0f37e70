/*
 * Drives signing, verification and search of one loaded document by dispatching each kind of
 * option to a handler registered per type. Sign, Verify and Search share one shape. Each runs
 * preparation tasks, opens a per-operation holder from a Create*Document method and forwards that
 * holder's start, progress and complete events through this object. It then picks handlers by
 * walking the enum values, runs them, raises completion and detaches the forwarders. The
 * constructor sets the file format, document, output context and options; the validator and the
 * three handler dictionaries must be supplied through the protected setters before the matching
 * operation runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Handler;
using GalnoRas.Signature.Options;

internal abstract partial class SignatureHandlerBase<T> where T : class
{
	/// <summary>
	/// The document being processed. Its FilePath is passed to StartProcess by each operation.
	/// </summary>
	private SignatureDocument reporter;

	/// <summary>
	/// Source of the signed result. Sign reads it only after CloseSession has finished the signing
	/// context.
	/// </summary>
	private OutputStreamContext resultFactory;

	/// <summary>
	/// Not set by the constructor. CanSign and CanSignAll need SetValidator to have been called
	/// first.
	/// </summary>
	private SignatureFilter validator;

	private FileFormat context;
	
	/// <summary>
	/// Represent load options.
	/// </summary>
	private LoadOptions loadOptions;
	
	/// <summary>
	/// Represent save options.
	/// </summary>
	private SaveOptions saveOptions;
	
	/// <summary>
	/// Represent singature handlers.
	/// </summary>
	private Dictionary<SignatureType, ISignHandler> signatureHandlers;
	
	/// <summary>
	/// Represent verification handlers.
	/// </summary>
	private Dictionary<VerificationType, IVerifier> verificationHandlers;
	
	/// <summary>
	/// Represent search handlers.
	/// </summary>
	private Dictionary<SearchType, ISearchHandler> searchHandlers;

	/// <summary>
	/// Subscribers to this handler's own events. The Raise methods forward holder events to them.
	/// </summary>
	private ProcessStartEventHandler processStart;

	private ProcessProgressEventHandler processProgress;

	private ProcessCompleteEventHandler processComplete;

	static SignatureHandlerBase()
	{
	}

	/// <summary>
	/// Initializes a new instance of the SignatureHandlerBase class.
	/// </summary>
	/// <param name="context">The file format.</param>
	/// <param name="reporter">The document.</param>
	/// <param name="resultFactory">The output context.</param>
	/// <param name="loadOptions">The load options.</param>
	/// <param name="saveOptions">The save options.</param>
	public SignatureHandlerBase(FileFormat context, SignatureDocument reporter, OutputStreamContext resultFactory, LoadOptions loadOptions, SaveOptions saveOptions)
	{
		this.SetContext(context);
		this.SetReporter(reporter);
		this.SetResultFactory(resultFactory);
		this.SetLoadOptions(loadOptions);
		this.SetSaveOptions(saveOptions);
	}

	public SignatureDocument GetReporter()
	{
		return this.reporter;
	}

	protected void SetReporter(SignatureDocument value)
	{
		this.reporter = value;
	}

	public OutputStreamContext GetResultFactory()
	{
		return this.resultFactory;
	}

	protected void SetResultFactory(OutputStreamContext value)
	{
		this.resultFactory = value;
	}

	public SignatureFilter GetValidator()
	{
		return this.validator;
	}

	protected void SetValidator(SignatureFilter value)
	{
		this.validator = value;
	}

	public FileFormat GetContext()
	{
		return this.context;
	}

	protected void SetContext(FileFormat value)
	{
		this.context = value;
	}

	public LoadOptions GetLoadOptions()
	{
		return this.loadOptions;
	}

	protected void SetLoadOptions(LoadOptions value)
	{
		this.loadOptions = value;
	}

	public SaveOptions GetSaveOptions()
	{
		return this.saveOptions;
	}

	protected void SetSaveOptions(SaveOptions value)
	{
		this.saveOptions = value;
	}

	public Dictionary<SignatureType, ISignHandler> GetSigners()
	{
		return this.signatureHandlers;
	}

	protected void SetSigners(Dictionary<SignatureType, ISignHandler> value)
	{
		this.signatureHandlers = value;
	}

	public Dictionary<VerificationType, IVerifier> GetVerifiers()
	{
		return this.verificationHandlers;
	}

	protected void SetVerifiers(Dictionary<VerificationType, IVerifier> value)
	{
		this.verificationHandlers = value;
	}

	public Dictionary<SearchType, ISearchHandler> GetSearchers()
	{
		return this.searchHandlers;
	}

	protected void SetSearchers(Dictionary<SearchType, ISearchHandler> value)
	{
		this.searchHandlers = value;
	}

	/// <summary>
	/// The base returns null, which ChangeSignatureIndexes treats as no tasks. Derived classes
	/// return components for TaskRunner.
	/// </summary>
	public virtual List<ComponentBase> GetSignTasks(SignatureOptionsCollection signOptions)
	{
		return null;
	}

	public virtual void ChangeSignatureIndexes(SignatureOptionsCollection signOptions)
	{
		// Validation runs before any task and before the signing context is created.
		if (signOptions != null)
		{
			signOptions.ValidateAll();
		}

		List<ComponentBase> indexes = this.GetSignTasks(signOptions);
		if (indexes != null)
		{
			foreach (ComponentBase index in indexes)
			{
				TaskRunner.Run(index);
			}
		}
	}

	public virtual ISignHandler GetSigner(SignatureType signatureType)
	{
		ISignHandler handler = null;
		// A missing key and a key mapped to null both count as no handler. ContainsKey is called
		// directly on GetSigners, so SetSigners must have supplied a dictionary.
		if (this.GetSigners().ContainsKey(signatureType))
		{
			handler = this.GetSigners()[signatureType];
		}		
		
		if (handler == null)
		{
			this.ReportError("There is no handler for signature of type {0}!!! You are trying to use invalid configuration!!!", new object[] { signatureType, });
		}

		return handler;
	}

	protected virtual void CloseSession(SigningContext signInfo)
	{
		// Sign calls this before it reads the output from the result factory.
		signInfo.Finish();
	}

	public virtual T Sign(SignatureOptionsCollection signOptions)
	{
		// Preparation tasks run first, outside the using block, before the signing context exists.
		this.ChangeSignatureIndexes(signOptions);
		T fileResult = default(T);
		using (SigningContext signInfo = this.CreateSignDocument(signOptions))
		{
			// These forwarders re-raise the context's events on this object, so subscribers of
			// this handler see start, progress and completion.
			signInfo.AddProcessStartHandler(new ProcessStartEventHandler(this.RaiseProcessStart));
			signInfo.AddProcessProgressHandler(new ProcessProgressEventHandler(this.RaiseProcessProgress));
			signInfo.AddProcessCompleteHandler(new ProcessCompleteEventHandler(this.RaiseProcessComplete));

			int totalProperties = signInfo.GetPageCount();
			// The total given to StartProcess is the page count narrowed by the options.
			// SlidesTextSigner, for example, raises one progress step per signed page.
			int length = signOptions.CountPages(totalProperties);
			signInfo.StartProcess(this.GetReporter().FilePath(), length);

			// Types are visited in enum value order, each at most once. Only types with options in
			// the context are signed, and a type with options but no handler is passed to
			// ReportError.
			foreach (SignatureType extendedSignType in Enum.GetValues(typeof(SignatureType)))
			{
				if (extendedSignType != SignatureType.Digital)
				{
					if (signInfo.GetSignatureOptions().HasOptionsOfType(extendedSignType))
					{
						this.GetSigner(extendedSignType).Sign(signInfo);
					}
				}
			}

			// Sign with Digital at last, because digital signature is based on other signatures
			if (signInfo.GetSignatureOptions().HasOptionsOfType(SignatureType.Digital))
			{
				this.GetSigner(SignatureType.Digital).Sign(signInfo);
			}

			this.CloseSession(signInfo);
			// The output is taken only after CloseSession, and completion is raised after that.
			fileResult = this.GetResultFactory().GetOutput<T>();

			signInfo.RaiseComplete();

			#region Detach events handler

			// Removing with new delegate instances works because delegates compare equal when
			// their target and method match.
			signInfo.RemoveProcessStartHandler(new ProcessStartEventHandler(this.RaiseProcessStart));
			signInfo.RemoveProcessProgressHandler(new ProcessProgressEventHandler(this.RaiseProcessProgress));
			signInfo.RemoveProcessCompleteHandler(new ProcessCompleteEventHandler(this.RaiseProcessComplete));
			#endregion
		}

		return fileResult;
	}

	public static SignatureType GetSignatureType(SignOptions options)
	{
		return SignatureOptionsCollection.GetSignatureType(options);
	}

	public virtual List<ComponentBase> GenerateVerificationIndexes(VerifyOptionsCollection verifyOptions)
	{
		// The base supplies no tasks. ChangeVerificationIndexes iterates the list without a null
		// check, so an override must return a list rather than null.
		return new List<ComponentBase>();
	}

	public virtual void ChangeVerificationIndexes(VerifyOptionsCollection verifyOptions)
	{
		foreach (var index in this.GenerateVerificationIndexes(verifyOptions))
		{
			TaskRunner.Run(index);
		}
	}
	
	public virtual IVerifier GetVerifier(VerificationType type)
	{
		IVerifier handler = null;
		if (this.GetVerifiers().ContainsKey(type))
		{
			handler = this.GetVerifiers()[type];
		}
		
		if (handler == null)
		{
			this.ReportError("There is no handler for verification of type {0}!!! You are trying to use invalid configuration!!!", new object[] { type, });
		}

		return handler;
	}

	public virtual VerificationResult Verify(VerifyOptionsCollection verifyOptions)
	{
		this.ChangeVerificationIndexes(verifyOptions);
		VerificationResult result = new VerificationResult();
		using (VerifyOptionsHolder verificationHandlingInfo = this.CreateVerifyDocument(verifyOptions))
		{
			verificationHandlingInfo.AddProcessStartHandler(new ProcessStartEventHandler(this.RaiseProcessStart));
			verificationHandlingInfo.AddProcessProgressHandler(new ProcessProgressEventHandler(this.RaiseProcessProgress));
			verificationHandlingInfo.AddProcessCompleteHandler(new ProcessCompleteEventHandler(this.RaiseProcessComplete));

			int totalProperties = verificationHandlingInfo.GetPageCount();
			int length = verifyOptions.CountOptionsOnPage(totalProperties);
			verificationHandlingInfo.StartProcess(this.GetReporter().FilePath(), length);

			IVerifier handler = null;
			// All verifiers are looked up before any of them runs, so a missing handler is
			// reported before verification starts.
			List<IVerifier> handlers = new List<IVerifier>();
			foreach (VerificationType type in Enum.GetValues(typeof(VerificationType)))
			{
				if (verifyOptions.HasOptionsOfType(type))
				{
					handler = this.GetVerifier(type);
					if (handler != null)
					{
						handlers.Add(handler);
					}
				}
			}

			foreach (IVerifier item in handlers)
			{
				item.Verify(verificationHandlingInfo);
			}

			// Validity is read from the holder after every verifier has run.
			result.SetIsValid(verificationHandlingInfo.IsValid());
			verificationHandlingInfo.RaiseComplete();

			#region Detach events handler

			verificationHandlingInfo.RemoveProcessStartHandler(new ProcessStartEventHandler(this.RaiseProcessStart));
			verificationHandlingInfo.RemoveProcessProgressHandler(new ProcessProgressEventHandler(this.RaiseProcessProgress));
			verificationHandlingInfo.RemoveProcessCompleteHandler(new ProcessCompleteEventHandler(this.RaiseProcessComplete));
			#endregion
		}

		return result;
	}

	public virtual List<ComponentBase> GenerateSearchIndexes(SearchOptionsCollection searchOptions)
	{
		// Like GenerateVerificationIndexes, this must return a list, because ChangeSearchIndexes
		// iterates it without a null check.
		return new List<ComponentBase>();
	}

	public virtual void ChangeSearchIndexes(SearchOptionsCollection searchOptions)
	{
		foreach (var index in this.GenerateSearchIndexes(searchOptions))
		{
			TaskRunner.Run(index);
		}
	}

	public virtual ISearchHandler GetSearcher(SearchType type)
	{
		ISearchHandler handler = null;
		if (this.GetSearchers().ContainsKey(type))
		{
			handler = this.GetSearchers()[type];
		}

		if (handler == null)
		{
			this.ReportError("There is no handler for search of type {0}!!! You are trying to use invalid configuration!!!", new object[] { type, });
		}

		return handler;
	}

    public virtual SearchResult Search(SearchOptionsCollection searchOptions)
    {
		this.ChangeSearchIndexes(searchOptions);
		SearchResult result = new SearchResult();
		using (SearchOptionsHolder searchHandlingInfo = this.CreateSearchDocument(searchOptions))
		{
			searchHandlingInfo.AddProcessStartHandler(new ProcessStartEventHandler(this.RaiseProcessStart));
			searchHandlingInfo.AddProcessProgressHandler(new ProcessProgressEventHandler(this.RaiseProcessProgress));
			searchHandlingInfo.AddProcessCompleteHandler(new ProcessCompleteEventHandler(this.RaiseProcessComplete));

			int totalProperties = searchHandlingInfo.GetPageCount();
			int length = searchOptions.CountMatchingPages(totalProperties);
			searchHandlingInfo.StartProcess(this.GetReporter().FilePath(), length);

			List<ISearchHandler> handlers = new List<ISearchHandler>();
			ISearchHandler handler = null;
			foreach (SearchType searchType in Enum.GetValues(typeof(SearchType)))
			{
				if (searchOptions.HasOptionsOfType(searchType))
				{
					handler = this.GetSearcher(searchType);
					if (handler != null)
					{
						handlers.Add(handler);
					}
				}
			}
			
			foreach (ISearchHandler item in handlers)
			{
				// Each searcher receives the result built so far and returns the one passed to the
				// next, starting from an empty SearchResult. The last value is what Search
				// returns.
				result = item.Search(result, searchHandlingInfo);
			}

			searchHandlingInfo.RaiseComplete();

			#region Detach events handler

			searchHandlingInfo.RemoveProcessStartHandler(new ProcessStartEventHandler(this.RaiseProcessStart));
			searchHandlingInfo.RemoveProcessProgressHandler(new ProcessProgressEventHandler(this.RaiseProcessProgress));
			searchHandlingInfo.RemoveProcessCompleteHandler(new ProcessCompleteEventHandler(this.RaiseProcessComplete));
			#endregion
		}

        return result;
    }

	/// <summary>
	/// Callers pass a format string with {0}-style placeholders and the values that fill them.
	/// </summary>
	internal void ReportError(string message, params object[] args)
	{
		SignatureErrors.ThrowFormatted(message, args);
	}

	internal bool CanSign(SignatureType signatureType)
	{
		return this.GetValidator().IsAllowed(signatureType, this.GetContext());
	}

	internal bool CanSignAll(SignatureOptionsCollection signOptions)
	{
		// Stops at the first option whose type the validator rejects for this file format. An
		// empty collection yields true.
		bool result = true;
		foreach (SignOptions options in signOptions)
		{
			SignatureType signatureType = SignatureHandlerBase<T>.GetSignatureType(options);
			if (!this.GetValidator().IsAllowed(signatureType, this.GetContext()))
			{
				result = false;
				break;
			}
		}

		return result;
	}

	internal virtual Rectangle GetSignArea(SignOptions options)
	{
		// The default area is a 1 by 1 rectangle at the origin; derived handlers override it.
		return new Rectangle(0, 0, 1, 1);
	}

	internal void AddProcessStartHandler(ProcessStartEventHandler handler)
	{
		this.processStart += handler;
	}

	internal void RemoveProcessStartHandler(ProcessStartEventHandler handler)
	{
		this.processStart -= handler;
	}
	
	internal void AddProcessProgressHandler(ProcessProgressEventHandler handler)
	{
		this.processProgress += handler;
	}
	
	internal void RemoveProcessProgressHandler(ProcessProgressEventHandler handler)
	{
		this.processProgress -= handler;
	}

	internal void AddProcessCompleteHandler(ProcessCompleteEventHandler handler)
	{
		this.processComplete += handler;
	}

	internal void RemoveProcessCompleteHandler(ProcessCompleteEventHandler handler)
	{
		this.processComplete -= handler;
	}

	/// <summary>
	/// Re-raises with this handler as sender, dropping the holder passed in. The null check skips
	/// raising when nobody has subscribed.
	/// </summary>
	internal void RaiseProcessStart(object sender, ProcessStartEventArgs e)
	{
		if (this.processStart != null)
		{
			this.processStart(this, e);
		}
	}

	internal void RaiseProcessProgress(object sender, ProcessProgressEventArgs e)
	{
		if (this.processProgress != null)
		{
			this.processProgress(this, e);
		}
	}

	internal void RaiseProcessComplete(object sender, ProcessCompleteEventArgs e)
	{
		if (this.processComplete != null)
		{
			this.processComplete(this, e);
		}
	}
}
