/*
 * Holds the shared state and lifecycle of one signature operation, which subclasses drive: the
 * document being processed, its format, load options, settings, an optional factory, logger and
 * content handler, and three progress events. Type, settings, factory and IValueSetter are fixed
 * by the constructor, because their setters are private; everything else is set by callers while
 * the operation runs. A run calls RaiseProcessStart first, which creates a fresh ProcessTracker
 * and clears the cancel flag; then RaiseProcessProgress for each step, which returns false once a
 * handler cancels; then RaiseProcessComplete, which reports whether the run was cancelled.
 * ValidatePageCount checks the requested page count against limits from ProbeConfig, and Dispose
 * clears the signature and resets the load options ratio.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using GalnoRas.Signature.Options;
using Newtonsoft.Json;

internal abstract class SignatureOperation : IDisposable
{
    
    /// <summary>
    /// Starts at 1; ValidatePageCount copies it into the load options and compares it with the
    /// document's own page count.
    /// </summary>
    private int pageCount = 1;
    
    private Signature signature;
    
    private string documentPath;
    
    private LoadResult document;
    
    private DocumentFormat2 documentFormat;
    
    private SignatureSettings settings;
    
    private SignatureDocument processInput;
    
    private LoadOptions loadOptions;
    
    private ProcessTracker progressTracker;
    
    private IDocumentLoader2 contentHandler;       
    
    private IValueSetter valueSetter;
    
    /// <summary>
    /// Document format and process type pairs that IsUnlicensedSearch matches against; by default
    /// the list holds the single pair (Dcm, Search).
    /// </summary>
    private List<(DocumentFormat2 DocumentType, ProcessType ProcessType)> processSteps = new List<(DocumentFormat2 DocumentType, ProcessType ProcessType)>
    {
        (DocumentFormat2.Dcm, ProcessType.Search)
    };
    
    /// <summary>
    /// Set when a progress handler cancels and cleared at each RaiseProcessStart, so it describes
    /// only the current run.
    /// </summary>
    private bool isCanceled;
    
    /// <summary>
    /// The three delegate fields below are changed only through the Add and Remove methods, which
    /// update them without locks.
    /// </summary>
    private ProcessStartEventHandler processStart;
    
    private ProcessProgressEventHandler processProgress;
    
    private ProcessCompleteEventHandler processComplete;
    
    private ProcessType processType;
    
    private SignatureInfo signatureCollection;
   
    private ISignatureFactory signatureFactory;
    
    /// <summary>
    /// Cached editor; GetOrCreateContentEditor reads it but does not fill it.
    /// </summary>
    private DraneZo.Facades.PdfContentEditor contentEditor;

    /// <summary>
    /// The four arguments are stored through private setters, so they cannot be replaced after
    /// construction.
    /// </summary>
    internal SignatureOperation(ProcessType type, IValueSetter setter, ISignatureFactory factory, SignatureSettings signatureSettings)
    {
        this.SetProcessType(type);
        this.SetValueSetter(setter);
        this.SetSignatureFactory(factory);
        this.SetSettings(signatureSettings);
    }

    internal Signature GetSignature()
    {
        return this.signature;
    }

    internal void SetSignature(Signature value)
    {
        this.signature = value;
    }

    internal string GetDocumentPath()
    {
        return this.documentPath;
    }

    internal void SetDocumentPath(string value)
    {
        this.documentPath = value;
    }

    internal LoadResult GetDocument()
    {
        return this.document;
    }

    internal void SetDocument(LoadResult value)
    {
        this.document = value;
    }

    internal DocumentFormat2 GetDocumentFormat()
    {
        return this.documentFormat;
    }

    internal void SetDocumentFormat(DocumentFormat2 value)
    {
        this.documentFormat = value;
    }

    internal SignatureSettings GetSettings()
    {
        return this.settings;
    }

    private void SetSettings(SignatureSettings value)
    {
        this.settings = value;
    }

    internal SignatureDocument GetProcessInput()
    {
        return this.processInput;
    }

    internal void SetProcessInput(SignatureDocument value)
    {
        this.processInput = value;
    }

    internal LoadOptions GetLoadOptions()
    {
        return this.loadOptions;
    }

    internal void SetLoadOptions(LoadOptions value)
    {
        this.loadOptions = value;
    }

    internal ProcessTracker GetProgressTracker()
    {
        return this.progressTracker;
    }

    internal void SetProgressTracker(ProcessTracker value)
    {
        this.progressTracker = value;
    }

    internal int GetPageCount()
    {
        return this.pageCount;
    }

    internal void SetPageCount(int value)
    {
        this.pageCount = value;
    }

    internal IDocumentLoader2 GetContentHandler()
    {
        return this.contentHandler;
    }

    internal void SetContentHandler(IDocumentLoader2 value)
    {
        this.contentHandler = value;
    }

    internal IValueSetter GetLogger()
    {
        return this.valueSetter;
    }

    private void SetValueSetter(IValueSetter value)
    {
        this.valueSetter = value;
    }               

    internal int GetDocumentPageCount()
    {
        return this.GetPageCountCore();
    }

    /// <summary>
    /// The setter is private, so callers can change the list's contents but cannot replace the
    /// list.
    /// </summary>
    public List<(DocumentFormat2 DocumentType, ProcessType ProcessType)> ProcessSteps
    {
        get => processSteps;
        private set => processSteps = value;
    }

    /// <summary>
    /// Subclasses override this to report the document's real page count; the base returns 0, which
    /// keeps the page count checks in ValidatePageCount from firing for any page count of zero or
    /// more.
    /// </summary>
    internal virtual int GetPageCountCore()
    {
        return 0;
    }

    /// <summary>
    /// The limit and its message key are virtual so that subclasses can supply their own pair;
    /// ValidatePageCount reports the key with the limit as its argument.
    /// </summary>
    internal virtual int GetTrialPageLimit()
    {
        return ProbeConfig.acym.ceas();
    }

    internal virtual string GetTrialPageLimitKey()
    {
        return "GALNORAS.SIGNATURE.TRIALRULE.MAXPAGESCOUNT";
    }

    internal virtual void OnPrepare()
    {
    }

    /// <summary>
    /// Dereferences the load options, so they must be set before Dispose is called, or a
    /// NullReferenceException follows.
    /// </summary>
    internal virtual void ResetState()
    {
        this.SetSignature((Signature)null);
        this.GetLoadOptions().SetRatio(0.0);
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Finalizer-driven calls (disposing false) do nothing, because the state reached here belongs
    /// to other managed objects.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposing)
        {
            return;
        }
        this.ResetState();
    }

    /// <summary>
    /// The requested page count is compared three ways: against GetTrialPageLimit and against
    /// ProbeConfig.acyl.ceas(), both only when the probe is enabled, and against the document's own
    /// page count in every case. For example, a requested count of 5 for a three-page document
    /// passes the last check and reports the PAGENUMBERMORETHANPAGES key.
    /// </summary>
    internal virtual void ValidatePageCount(System.IO.Stream stream)
    {
        int num = this.GetPageCount();
        // The requested page count is stored in the load options before any check, so it is
        // recorded even when a check reports.
        this.GetLoadOptions().SetRetryCount(num);
        if (ProbeConfig.IsProbeEnabled)
        {
            int num2 = this.GetTrialPageLimit();
            if (num > num2)
            {
                ErrorReporter2.agdo(this.GetTrialPageLimitKey(), new object[]
                {
                    num2
                });
            }
            // This compares the document's own page count, not the requested one, with a separate
            // limit.
            if (this.GetDocumentPageCount() > ProbeConfig.acyl.ceas())
            {
                ErrorReporter2.agdo("GALNORAS.SIGNATURE.TRIALRULE.MAXPAGENUMBER", new object[0]);
            }
        }
        if (num < this.GetDocumentPageCount())
        {
            this.ReportTrialMessage("GALNORAS.SIGNATURE.OPTIONS.PAGENUMBERMORETHANPAGES", new string[0]);
        }
    }

    /// <summary>
    /// Hands this operation to the content handler's ReleaseArchive if a handler is set; with no
    /// handler nothing happens.
    /// </summary>
    internal virtual void ApplyContentHandler()
    {
        if (this.GetContentHandler() != null)
        {
            this.GetContentHandler().ReleaseArchive(this);
        }
    }

    /// <summary>
    /// The IValueSetter receives the result together with the IsUnlicensedSearch flag; with no
    /// setter the result is dropped.
    /// </summary>
    internal void LogResult(object result)
    {
        if (this.GetLogger() != null)
        {
            bool a2 = this.IsUnlicensedSearch();
            this.GetLogger().SetValue(result, a2);
        }
    }

    /// <summary>
    /// True when the probe is disabled; otherwise true only if some entry in ProcessSteps matches
    /// both the load options' resource context and this operation's process type. With the default
    /// list, that means a Dcm context and a Search operation.
    /// </summary>
    internal bool IsUnlicensedSearch()
    {
        bool flag = !ProbeConfig.IsProbeEnabled;
        if (!flag)
        {
            flag = ProcessSteps.Any(IsMatchingStep);
        }
        return flag;
    }

    internal void ReportTrialMessage(string key, string[] args)
    {
        ErrorReporter2.agdo(key, args);
    }        

    public bool GetIsCanceled()
    {
        return this.isCanceled;
    }

    public void SetIsCanceled(bool value)
    {
        this.isCanceled = value;
    }

    /// <summary>
    /// Lock-free add: it reads the current delegate, builds the combined one and publishes it only
    /// if the field still holds what was read; if another thread changed it in between,
    /// CompareExchange returns the new value and the loop retries with it. The Remove methods and
    /// the progress and complete versions follow the same pattern.
    /// </summary>
    public void AddProcessStartHandler(ProcessStartEventHandler handler)
    {
        ProcessStartEventHandler processStartEventHandler = this.processStart;
        ProcessStartEventHandler processStartEventHandler2;
        do
        {
            processStartEventHandler2 = processStartEventHandler;
           processStartEventHandler = System.Threading.Interlocked.CompareExchange(ref this.processStart, (ProcessStartEventHandler)Delegate.Combine(processStartEventHandler2, handler), processStartEventHandler2);
        }
        while (processStartEventHandler != processStartEventHandler2);
    }

    /// <summary>
    /// Delegate.Remove takes out the last matching registration; removing a handler that was never
    /// added leaves the field unchanged.
    /// </summary>
    public void RemoveProcessStartHandler(ProcessStartEventHandler handler)
    {
        ProcessStartEventHandler processStartEventHandler = this.processStart;
        ProcessStartEventHandler processStartEventHandler2;
        do
        {
            processStartEventHandler2 = processStartEventHandler;
           processStartEventHandler = System.Threading.Interlocked.CompareExchange(ref this.processStart, (ProcessStartEventHandler)Delegate.Remove(processStartEventHandler2, handler), processStartEventHandler2);
        }
        while (processStartEventHandler != processStartEventHandler2);
    }

    public void AddProcessProgressHandler(ProcessProgressEventHandler handler)
    {
        ProcessProgressEventHandler processProgressEventHandler = this.processProgress;
        ProcessProgressEventHandler processProgressEventHandler2;
        do
        {
            processProgressEventHandler2 = processProgressEventHandler;
           processProgressEventHandler = System.Threading.Interlocked.CompareExchange(ref this.processProgress, (ProcessProgressEventHandler)Delegate.Combine(processProgressEventHandler2, handler), processProgressEventHandler2);
        }
        while (processProgressEventHandler != processProgressEventHandler2);
    }

    public void RemoveProcessProgressHandler(ProcessProgressEventHandler handler)
    {
        ProcessProgressEventHandler processProgressEventHandler = this.processProgress;
        ProcessProgressEventHandler processProgressEventHandler2;
        do
        {
            processProgressEventHandler2 = processProgressEventHandler;
           processProgressEventHandler = System.Threading.Interlocked.CompareExchange(ref this.processProgress, (ProcessProgressEventHandler)Delegate.Remove(processProgressEventHandler2, handler), processProgressEventHandler2);
        }
        while (processProgressEventHandler != processProgressEventHandler2);
    }

    public void AddProcessCompleteHandler(ProcessCompleteEventHandler handler)
    {
        ProcessCompleteEventHandler processCompleteEventHandler = this.processComplete;
        ProcessCompleteEventHandler processCompleteEventHandler2;
        do
        {
            processCompleteEventHandler2 = processCompleteEventHandler;
           processCompleteEventHandler = System.Threading.Interlocked.CompareExchange(ref this.processComplete, (ProcessCompleteEventHandler)Delegate.Combine(processCompleteEventHandler2, handler), processCompleteEventHandler2);
        }
        while (processCompleteEventHandler != processCompleteEventHandler2);
    }

    public void RemoveProcessCompleteHandler(ProcessCompleteEventHandler handler)
    {
        ProcessCompleteEventHandler processCompleteEventHandler = this.processComplete;
        ProcessCompleteEventHandler processCompleteEventHandler2;
        do
        {
            processCompleteEventHandler2 = processCompleteEventHandler;
           processCompleteEventHandler = System.Threading.Interlocked.CompareExchange(ref this.processComplete, (ProcessCompleteEventHandler)Delegate.Remove(processCompleteEventHandler2, handler), processCompleteEventHandler2);
        }
        while (processCompleteEventHandler != processCompleteEventHandler2);
    }        

    public ProcessType GetProcessType()
    {
        return this.processType;
    }

    private void SetProcessType(ProcessType value)
    {
        this.processType = value;
    }

    /// <summary>
    /// Each start replaces the tracker, so progress counts from earlier runs are not carried over.
    /// Start handlers receive the current signature as sender.
    /// </summary>
    internal virtual void RaiseProcessStart(SignatureDocument input, int count)
    {
        this.SetDocumentPath(input.GetContent());
        this.SetProgressTracker(new ProcessTracker(this.GetProcessType()));
        this.GetProgressTracker().Start(input, count);
        ProcessStartEventArgs args = this.GetProgressTracker().CreateStartEventArgs();
        if (this.processStart != null)
        {
            this.processStart(this.GetSignature(), args);
        }
        // The cancel flag is cleared after the start handlers run, so a cancel left from an
        // earlier run never carries into this one.
        this.SetIsCanceled(false);
    }

    /// <summary>
    /// Returns true when no tracker exists yet or no progress handler is attached; it returns false
    /// only when a handler sets Cancel on the event args, and that also sets the cancel flag that
    /// RaiseProcessComplete reports.
    /// </summary>
    internal virtual bool RaiseProcessProgress()
    {
        bool flag = true;
        if (this.GetProgressTracker() != null)
        {
            this.GetProgressTracker().Advance();
            ProcessProgressEventArgs processProgressEventArgs = this.GetProgressTracker().CreateProgressEventArgs();
            if (this.processProgress != null)
            {
                this.processProgress(this.GetSignature(), processProgressEventArgs);
                if (processProgressEventArgs.Cancel)
                {
                    this.SetIsCanceled(true);
                    flag = false;
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Does nothing if RaiseProcessStart was never called, because no tracker exists; otherwise it
    /// completes the tracker and passes the cancel flag into the event args.
    /// </summary>
    internal virtual void RaiseProcessComplete()
    {
        if (this.GetProgressTracker() != null)
        {
            this.GetProgressTracker().Complete();
            ProcessCompleteEventArgs processCompleteEventArgs = this.GetProgressTracker().CreateCompleteEventArgs(this.GetIsCanceled());
            if (this.processComplete != null)
            {
                this.processComplete(this.GetSignature(), processCompleteEventArgs);
            }
        }
    }

    internal SignatureInfo GetSignatureCollection()
    {
        return this.signatureCollection;
    }

    private void SetSignatureCollection(SignatureInfo value)
    {
        this.signatureCollection = value;
    }

    internal ISignatureFactory GetSignatureFactory()
    {
        return this.signatureFactory;
    }

    private void SetSignatureFactory(ISignatureFactory value)
    {
        this.signatureFactory = value;
    }

    /// <summary>
    /// The factory may be absent or return null; in both cases an empty SignatureInfo is used, so
    /// the stored and returned value is never null. When a factory is set, the process input must
    /// be set as well, because its settings are read.
    /// </summary>
    internal SignatureInfo CreateSignatureCollection(bool flag)
    {
        SignatureInfo uoi = null;
        if (this.GetSignatureFactory() != null)
        {
            uoi = this.GetSignatureFactory().CreateSignature(this, this.GetProcessInput().GetSettings(), flag);
        }

        if (uoi == null)
        {
            uoi = new SignatureInfo();
        }
        this.SetSignatureCollection(uoi);
        return uoi;
    }

    /// <summary>
    /// Signature types and then names, each only when non-empty, are run through wwn, and the lists
    /// it returns are loaded into the collection in that order. The collection's signatures are
    /// passed to wwn last.
    /// </summary>
    internal SignatureInfo ApplySignatureData(SignatureCollection collection)
    {
        SignatureInfo info = this.CreateSignatureCollection(false);
        if (info != null)
        {
            if (collection.GetSignatureTypes() != null && collection.GetSignatureTypes().Count > 0)
            {
                List<BaseSignature> list = info.wwn(collection.GetSignatureTypes());
                collection.Load(list);
            }
            if (collection.GetNames() != null && collection.GetNames().Count > 0)
            {
                List<BaseSignature> list2 = info.wwn(collection.GetNames());
                collection.Load(list2);
            }
            info.wwn(collection.GetSignatures());
        }
        return info;
    }

    /// <summary>
    /// The context is wrapped in a MetaInfoEnvelope and serialized to JSON with Json.NET, and the
    /// store builds the metadata signature from this operation and that string.
    /// </summary>
    protected MetadataSignature SerializeMetaInfo(IMetadataSignatureStore store, DocumentMetaInfoContext context)
    {
        string arg = JsonConvert.SerializeObject(new MetaInfoEnvelope(context));
        return store.GetSignature(this, arg);
    }

    public DraneZo.Facades.PdfContentEditor GetContentEditor()
    {
        return this.contentEditor;
    }

    public void SetContentEditor(DraneZo.Facades.PdfContentEditor editor)
    {
        this.contentEditor = editor;
    }        

    /// <summary>
    /// A new editor is not stored, so each call creates another one until SetContentEditor is used.
    /// Returns null when no document is loaded or the content is not an DraneZo.Document.
    /// </summary>
    internal DraneZo.Facades.PdfContentEditor GetOrCreateContentEditor()
    {
        DraneZo.Facades.PdfContentEditor pdfContentEditor = this.GetContentEditor();
        if (pdfContentEditor == null)
        {
            if (this.GetDocument()?.GetContent() is DraneZo.Document document)
            {
                pdfContentEditor = new DraneZo.Facades.PdfContentEditor(document);
            }
        }
        return pdfContentEditor;
    }        

    /// <summary>
    /// Both log methods go through the settings; when no settings were given, messages are dropped
    /// silently.
    /// </summary>
    internal void LogInfo(string message)
    {
        this.GetSettings()?.LogTrace(message);
    }

    internal void LogWarning(string message)
    {
        this.GetSettings()?.LogWarning(message);
    }        

    /// <summary>
    /// A page of 0 or less leaves the page out of the message.
    /// </summary>
    internal void LogSignatureAdded(SignOptions options, int page)
    {
        if (page > 0)
        {
            this.LogInfo(string.Format("{0} signature is added to {1} document on {2} page.", SignatureOptionExtensions.aypj(options), this.GetDocumentFormat(), page));
            return;
        }
        this.LogInfo(string.Format("{0} signature is added to {1} document.", SignatureOptionExtensions.aypj(options), this.GetDocumentFormat()));
    }

    internal void LogLoadStart()
    {
        this.LogInfo(string.Format("Start loading {0} document.", this.GetDocumentFormat()));
    }

    /// <summary>
    /// Counts as success only when there is no error and a result exists; a null result with no
    /// error also takes the error branch and logs an empty error text.
    /// </summary>
    internal void LogLoadResult(Exception error, object result, int? pages)
    {
        if (error == null && result != null)
        {
            if (pages == null)
            {
                this.LogInfo(string.Format("{0} document is loaded.", this.GetDocumentFormat()));
                return;
            }
            this.LogInfo(string.Format("{0} document is loaded with {1} page(s).", this.GetDocumentFormat(), pages));
            return;
        }
        else
        {
            this.LogInfo(string.Format("Error loading {0} document: {1}", this.GetDocumentFormat(), error));
        }
    }

    internal void LogSaveStart()
    {
        this.LogInfo(string.Format("{0} saving is started.", this.GetDocumentFormat()));
    }

    internal void LogSaveResult(Exception error)
    {
        if (error == null)
        {
            this.LogInfo(string.Format("{0} document saving is successfully finished.", this.GetDocumentFormat()));
            return;
        }
        this.LogInfo(string.Format("Error while {0} document saving: {1}.", this.GetDocumentFormat(), error));
    }

    internal void LogSearchResult(SearchOptions options, int pages)
    {
        if (pages > 0)
        {
            this.LogInfo(string.Format("{0} signatures are searched in {1} document on {2} pages.", SignatureOptionExtensions.aypj(options), this.GetDocumentFormat(), pages));
            return;
        }
        this.LogInfo(string.Format("{0} signatures are searched in {1} document.", SignatureOptionExtensions.aypj(options), this.GetDocumentFormat()));
    }

    internal void LogSearchType(SignatureType type)
    {
        string data = SignatureOptionsMapper.GetSignatureTypeLabel(type);
        this.LogInfo(string.Format("{0} signatures are searched in {1} document.", data, this.GetDocumentFormat()));
    }

    /// <summary>
    /// Strips the first character, normally the leading dot, so ".pdf" becomes "pdf"; a null or
    /// empty extension is returned unchanged. The load options must be set before this is called.
    /// </summary>
    internal string GetDocumentExtension()
    {
        string text = this.GetLoadOptions().GetFileType().Extension;
        if (!string.IsNullOrEmpty(text))
        {
            text = text.Substring(1);
        }
        return text;
    }

    /// <summary>
    /// Predicate for IsUnlicensedSearch: both parts of the step must match, the format against the
    /// load options' resource context and the process type against this operation's.
    /// </summary>
    private bool IsMatchingStep((DocumentFormat2 DocumentType, ProcessType ProcessType) step)
    {
        return step.DocumentType == this.GetLoadOptions().GetResourceContext() && step.ProcessType == this.GetProcessType();
    }
}
