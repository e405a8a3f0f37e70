/// <summary>
/// Drives signature sign, verify, search, preview and document-info jobs. Each Create method builds
/// a rule object, copies the handler's load options, settings and source into it, then calls
/// PrepareOperation to extract the document and set its current job. The Register and Run methods
/// then walk that job's pages: each page is buffered into memory, a Signature is opened on the
/// buffer, and the per-page outcome or exception goes into a DocumentResultHolder. The Get methods
/// may swap or clear the resolved component when a check on ScaleFactor.adic passes.
/// </summary>
internal sealed class SignatureHandler : SignatureHandlerBase2 {
    /// <summary>
    /// Order matters here. SetDocument must run before the last step, which reads GetDocument to
    /// obtain the job that the page loops later enumerate through CurrentJob.
    /// </summary>
    private void PrepareOperation(SignatureOperation operation) {
        operation.OnPrepare();
        // The extractor comes from TypeCache, so one instance serves every operation.
        ArchiveExtractor extractor = TypeCache<ArchiveExtractor>.GetOrCreate();
        operation.SetDocument(extractor.Extract(operation));
        (operation as IJobHolder).SetCurrentJob((IDocumentWriter)operation.GetDocument().__nd86e15a59ac4ef4e4f32b8bb());
    }
    /// <summary>
    /// Acts only when GetSigners returns null, installing an empty dictionary keyed by
    /// SignatureType through SetModifiers.
    /// </summary>
    public override void ConfigureSigner(SignedDocumentProcessor processor) {
        if (GetSigners() == null) {
            this.SetModifiers(new System.Collections.Generic.Dictionary<GalnoRas.Signature.Domain.SignatureType, ISigner>());
        }
    }
    public override System.Collections.Generic.List<EnabledComponent> GetSignFinalizers(SignOptionsCollection options) {
        return new System.Collections.Generic.List<EnabledComponent>();
    }
    protected override System.Collections.Generic.List<GalnoRas.Signature.Domain.SignatureType> GetAllSignatureTypes() {
        return new System.Collections.Generic.List<GalnoRas.Signature.Domain.SignatureType>();
    }
    /// <summary>
    /// Every setter runs before PrepareOperation, so the rule is fully populated when OnPrepare and
    /// extraction run.
    /// </summary>
    protected override SignedDocumentProcessor CreateSigner(SignOptionsCollection options, GalnoRas.Signature.SignatureSettings settings) {
        MaxDocumentCountRule rule = new MaxDocumentCountRule(settings);
        rule.SetLoadOptions(GetLoadOptions());
        rule.SetSaveOptions(GetSaveOptions());
        rule.SetProcessInput(GetSettings());
        rule.SetDocument(GetDocument());
        rule.SetSignOptions(options);
        rule.SetDocumentFormat(GetSource());
        PrepareOperation(rule);
        return rule;
    }
    /// <summary>
    /// Starts from the base signer. When ScaleFactor.adic.Verify() is true and the masked, shifted
    /// reflection result differs from the constant, the signer is replaced by the cached
    /// SignatureProcessor.
    /// </summary>
    public override ISigner GetSigner(GalnoRas.Signature.Domain.SignatureType type) {
        ISigner signer = base.GetSigner(type);
        if (ScaleFactor.adic.Verify()) {
            if ((((150 << 18 | 14) ^ 5) & ReflectionInvoker2.InvokeIntMember(typeof(GalnoRas.Signature.SignatureSettings).FullName)) << 2 != 4194336) {
                signer = TypeCache<SignatureProcessor>.GetOrCreate();
            }
        }
        return signer;
    }
    protected override void RegisterSigners(SignedDocumentProcessor processor) {
        MaxDocumentCountRule rule = (MaxDocumentCountRule)processor;
        // Each page gets its own result holder. Exceptions are caught per page, so one failed page
        // does not stop the others.
        foreach (IFileInfo file in rule.CurrentJob().GetPages()) {
            DocumentResultHolder result = rule.AddSignature(file);
            System.IO.Stream source = new System.IO.MemoryStream();
            try {
                using (System.IO.Stream input = file.OpenStream()) { input.CopyTo(source); }
            } catch (System.Exception ex) {
                // A failed copy records the exception and a null stream, and control then
                // continues into the signing block below.
                result.srh(ex);
                result.srh((System.IO.Stream)null);
            }
            try {
                System.IO.Stream output = new System.IO.MemoryStream();
                GalnoRas.Signature.Signature signature = new GalnoRas.Signature.Signature(source);
                try {
                    // Signs into a fresh output stream using every option item from the processor.
                    // The result and the output stream are stored together.
                    GalnoRas.Signature.Domain.SignResult signResult = signature.Sign(output, processor.GetSignOptions().GetItems());
                    result.srh((GalnoRas.Signature.Domain.IResult)signResult, output);
                    source.Close();
                    source.Dispose();
                } finally {
                    ((System.IDisposable)signature).Dispose();
                }
            } catch (System.Exception ex) {
                // On failure the holder keeps the exception and the source buffer.
                result.srh(ex);
                result.srh(source);
            }
        }
    }
    public override void ConfigureVerifier(StyleSourceBinding binding) {
        if (GetVerifiers() == null) {
            this.SetModifiers(new System.Collections.Generic.Dictionary<GalnoRas.Signature.Domain.SignatureType, IVerifier>());
        }
    }
    /// <summary>
    /// Same setup pattern as CreateSigner, but the verify options are stored through SetSource and
    /// there is no save or document format.
    /// </summary>
    protected override StyleSourceBinding CreateVerifier(VerifyOptionsCollection options, GalnoRas.Signature.SignatureSettings settings) {
        MaxDocumentsCountRule rule = new MaxDocumentsCountRule(settings);
        rule.SetProcessInput(GetSettings());
        rule.SetSource(options);
        rule.SetLoadOptions(GetLoadOptions());
        PrepareOperation(rule);
        return rule;
    }
    /// <summary>
    /// Returns three finalizers in a fixed order: a Text options check, a Digital options check,
    /// then TextSignatureVerifier3.
    /// </summary>
    public override System.Collections.Generic.List<EnabledComponent> GetVerifyFinalizers(VerifyOptionsCollection options) {
        System.Collections.Generic.List<EnabledComponent> finalizers = new System.Collections.Generic.List<EnabledComponent>();
        finalizers.Add(new OptionsTypeValidator<GalnoRas.Signature.Options.TextVerifyOptions>(options, GalnoRas.Signature.Domain.SignatureType.Text));
        finalizers.Add(new OptionsTypeValidator<GalnoRas.Signature.Options.DigitalVerifyOptions>(options, GalnoRas.Signature.Domain.SignatureType.Digital));
        finalizers.Add(new TextSignatureVerifier3(options));
        return finalizers;
    }
    /// <summary>
    /// Under the same kind of check as GetSigner, the resolved verifier is set to null instead of
    /// replaced.
    /// </summary>
    public override IVerifier GetVerifier(GalnoRas.Signature.Domain.SignatureType type) {
        IVerifier verifier = base.GetVerifier(type);
        if (ScaleFactor.adic.Verify()) {
            if ((((210 << 16 | 12) ^ 11) & ReflectionInvoker2.InvokeIntMember(typeof(GalnoRas.Signature.License).FullName)) << 2 != 4194328) {
                verifier = null;
            }
        }
        return verifier;
    }
    /// <summary>
    /// This loop has no catch, so an exception on any page ends it. The finally blocks still
    /// dispose the page stream, the Signature and the buffer.
    /// </summary>
    protected override void RunVerifiers(StyleSourceBinding binding) {
        foreach (IFileInfo file in ((MaxDocumentsCountRule)binding).CurrentJob().GetPages()) {
            System.IO.MemoryStream buffer = new System.IO.MemoryStream();
            try {
                System.IO.Stream source = file.OpenStream();
                try {
                    source.CopyTo(buffer);
                } finally {
                    if (source != null) {
                        ((System.IDisposable)source).Dispose();
                    }
                }
                GalnoRas.Signature.Signature signature = new GalnoRas.Signature.Signature(buffer);
                try {
                    signature.Verify(binding.GetSource().GetOptions());
                } finally {
                    ((System.IDisposable)signature).Dispose();
                }
            } finally {
                ((System.IDisposable)buffer).Dispose();
            }
        }
    }
    public override void ConfigureSearcher(SearchResultWalker walker) {
        if (GetSearchers() == null) {
            this.SetModifiers(new System.Collections.Generic.Dictionary<GalnoRas.Signature.Domain.SignatureType, ISearchRefiner>());
        }
    }
    /// <summary>
    /// The search options are stored through SetTarget, which RunSearchers reads back through
    /// GetTarget.
    /// </summary>
    protected override SearchResultWalker CreateSearcher(SearchOptionsCollection options, GalnoRas.Signature.SignatureSettings settings) {
        MaxDocumentsTrialRule2 rule = new MaxDocumentsTrialRule2(settings);
        rule.SetProcessInput(GetSettings());
        rule.SetTarget(options);
        rule.SetLoadOptions(GetLoadOptions());
        PrepareOperation(rule);
        return rule;
    }
    public override System.Collections.Generic.List<EnabledComponent> GetSearchFinalizers(SearchOptionsCollection options) {
        System.Collections.Generic.List<EnabledComponent> finalizers = new System.Collections.Generic.List<EnabledComponent>();
        finalizers.Add(new SearchOptionsFinder<GalnoRas.Signature.Options.DigitalSearchOptions>(options, GalnoRas.Signature.Domain.SignatureType.Digital));
        return finalizers;
    }
    /// <summary>
    /// When the check fires, the base searcher is replaced by the cached TypeCache&lt;hxf&gt;
    /// instance.
    /// </summary>
    public override ISearchRefiner GetSearcher(GalnoRas.Signature.Domain.SignatureType type) {
        ISearchRefiner searcher = base.GetSearcher(type);
        if (ScaleFactor.adic.Verify()) {
            if ((((370 << 21 | 1313) ^ 1) & ReflectionInvoker2.InvokeIntMember(typeof(GalnoRas.Signature.Domain.VerticalAlignment).FullName)) << 12 != 131072) {
                searcher = TypeCache<hxf>.GetOrCreate();
            }
        }
        return searcher;
    }
    /// <summary>
    /// First, every page is searched and its outcome is recorded in a holder. Then every holder is
    /// sorted into the caller's searchResult, which is mutated and returned.
    /// </summary>
    protected override GalnoRas.Signature.Domain.SearchResult RunSearchers(SearchResultWalker walker, GalnoRas.Signature.Domain.SearchResult searchResult) {
        MaxDocumentsTrialRule2 rule = (MaxDocumentsTrialRule2)walker;
        foreach (IFileInfo file in rule.CurrentJob().GetPages()) {
            DocumentResultHolder result = rule.AddResult(file);
            System.IO.Stream source = new System.IO.MemoryStream();
            try {
                using (System.IO.Stream input = file.OpenStream()) { input.CopyTo(source); }
            } catch (System.Exception ex) {
                result.srh(ex);
                result.srh((System.IO.Stream)null);
            }
            try {
                GalnoRas.Signature.Signature signature = new GalnoRas.Signature.Signature(source);
                try {
                    GalnoRas.Signature.Domain.SearchResult found = signature.Search(walker.GetTarget().GetOptions());
                    // The search result is stored through sri, with no output stream, unlike the
                    // signing path.
                    result.sri((GalnoRas.Signature.Domain.IResult)found);
                    source.Close();
                    source.Dispose();
                } finally {
                    ((System.IDisposable)signature).Dispose();
                }
            } catch (System.Exception ex) {
                result.srh(ex);
                result.srh(source);
            }
        }
        // Every holder goes into Signatures, then into Succeeded or Failed depending on HasError.
        // For example, three pages with one error give Signatures 3, Succeeded 2 and Failed 1.
        foreach (DocumentResultHolder holder in rule.Results()) {
            GalnoRas.Signature.Domain.DocumentResultSignature document = holder.srr();
            searchResult.Signatures.Add(document);
            if (!holder.HasError()) {
                searchResult.Succeeded.Add(document);
            } else {
                searchResult.Failed.Add(document);
            }
        }
        return searchResult;
    }
    protected override System.Collections.Generic.List<GalnoRas.Signature.Domain.SignatureType> GetModifiableTypes() {
        return new System.Collections.Generic.List<GalnoRas.Signature.Domain.SignatureType>();
    }
    /// <summary>
    /// Returns null for every process type, change kind and signature set.
    /// </summary>
    protected override SignatureOperation2 CreateModifyProcess(GalnoRas.Signature.Domain.ProcessType processType, ChangeKind changeKind, SignatureCollection signatures, GalnoRas.Signature.SignatureSettings settings) {
        return null;
    }
    private void EnsureModifiers() {
        if (GetModifiers() == null) {
            this.SetModifiers(new System.Collections.Generic.Dictionary<GalnoRas.Signature.Domain.SignatureType, ISizeResolver>());
        }
    }
    protected override PreviewProcessor CreatePreviewer(GalnoRas.Signature.Options.PreviewOptions options, GalnoRas.Signature.SignatureSettings settings) {
        // EnsureModifiers runs before the rule is built, so a modifier dictionary exists even when
        // no one has set one.
        EnsureModifiers();
        TrialMaxDocumentsRule rule = new TrialMaxDocumentsRule(settings);
        rule.SetDocumentFormat(GetSource());
        rule.SetProcessInput(GetSettings());
        rule.SetPreviewOptions(options);
        rule.SetLoadOptions(GetLoadOptions());
        PrepareOperation(rule);
        return rule;
    }
    /// <summary>
    /// Same setup as CreatePreviewer minus the preview options, and without EnsureModifiers.
    /// </summary>
    protected override DocumentInfoProcess CreateDocumentInfoReader(GalnoRas.Signature.SignatureSettings settings) {
        TrialMaxDocumentsRule2 rule = new TrialMaxDocumentsRule2(settings);
        rule.SetDocumentFormat(GetSource());
        rule.SetProcessInput(GetSettings());
        rule.SetLoadOptions(GetLoadOptions());
        PrepareOperation(rule);
        return rule;
    }
}
