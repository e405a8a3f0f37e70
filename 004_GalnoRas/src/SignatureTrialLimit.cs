/*
 * Signature handler that takes a diagnostic logger, a result factory and an image loader from
 * TypeCache instances. It reports a trial page limit taken from ProbeConfig's image limit, under a
 * fixed key. It also carries a host reference exposed through SetSettings and GetSettings3, and a
 * list of document result states.
 */
#nullable enable

internal sealed class SignatureTrialLimit : StyleSourceBinding, IDocumentProperties2
{
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private ISignatureHost host;

    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly global::System.Collections.Generic.List<DocumentResultState> entries;

    internal SignatureTrialLimit(GalnoRas.Signature.SignatureSettings signatureSettings) : base(TypeCache<DiagnosticLogger>.GetOrCreate(), TypeCache<SignatureResultFactory>.GetOrCreate(), signatureSettings) {
        // The content handler is the shared ImageLoader11 instance, cast to the loader interface
        // the base class expects.
        SetContentHandler((IDocumentLoader2)TypeCache<ImageLoader11>.GetOrCreate());
    }

    public ISignatureHost GetSettings3() {
        SignatureTrialLimit that = this;
        ISignatureHost result = that.host;
        return result;
    }

    public void SetSettings(ISignatureHost value) {
        host = value;
    }

    public global::System.Collections.Generic.List<DocumentResultState> GetEntries() {
        SignatureTrialLimit that = this;
        global::System.Collections.Generic.List<DocumentResultState> result = that.entries;
        return result;
    }

    /// <summary>
    /// The limit is read from the current ProbeConfig on each call, so it follows configuration
    /// changes.
    /// </summary>
    internal override int GetTrialPageLimit() {
        return ProbeConfig.Current.GetImageLimit();
    }

    /// <summary>
    /// This key is paired with the image limit above.
    /// </summary>
    internal override string GetTrialPageLimitKey() {
        return "GALNORAS.SIGNATURE.TRIALRULE.MAXIMGLRCOUNT";
    }
}
