/*
 * Sets up a trial-limit rule for document info processing. The constructor passes the given
 * settings to the base, together with a logger, a document info provider and a result factory,
 * each obtained through TypeCache.GetOrCreate. It then installs an image loader as the content
 * handler. The rule also holds a signature host and a list of result entries.
 */
using System.Collections.Generic;

internal sealed class MaxImageCountRule : DocumentInfoProcess, IDocumentProperties2
{
    #region Fields

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ISignatureHost host;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private List<DocumentResultState> entries;

    #endregion

    #region Initializations

    internal MaxImageCountRule(GalnoRas.Signature.SignatureSettings settings)
        : base(
            TypeCache<DiagnosticLogger>.GetOrCreate(),
            TypeCache<DocumentInfoProvider3>.GetOrCreate(),
            TypeCache<SignatureResultFactory>.GetOrCreate(),
            settings)
    {
        // This runs after the base constructor has finished, so the handler set here is the one
        // the rule keeps.
        SetContentHandler(TypeCache<ImageLoader11>.GetOrCreate());
    }

    #endregion

    #region Properties

    public ISignatureHost GetSettings3()
    {
        return this.host;
    }

    public void SetSettings(ISignatureHost value)
    {
        this.host = value;
    }


    public List<DocumentResultState> GetEntries()
    {
        return this.entries;
    }

    private void SetEntries(List<DocumentResultState> value)
    {
        this.entries = value;
    }
    #endregion
    #region Methods

    internal override int GetTrialPageLimit()
    {
        // The trial page limit is read from ProbeConfig.acyo.ceas() on each call. It is not
        // cached.
        return ProbeConfig.acyo.ceas();
    }

    internal override string GetTrialPageLimitKey()
    {
        // This fixed key names the limit. The base class pairs it with the value above.
        return "GALNORAS.SIGNATURE.TRIALRULE.MAXIMGLRCOUNT";
    }
    #endregion
}
