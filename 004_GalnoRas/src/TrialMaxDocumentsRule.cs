using System.Diagnostics;
using GalnoRas.Signature;

/// <summary>
/// Trial restriction on the maximum number of documents processed in one call.
/// </summary>
internal sealed class TrialMaxDocumentsRule : PreviewProcessor, IJobHolder
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IDocumentWriter _currentJob;

    /// <summary>
    /// The base class gets shared instances from TypeCache. The content handler is set only after
    /// base construction.
    /// </summary>
    internal TrialMaxDocumentsRule(SignatureSettings config)
        : base(TypeCache<SignaturePreviewGenerator>.GetOrCreate(), TypeCache<KeyMaterialHolder>.GetOrCreate(), TypeCache<SignatureHandler2>.GetOrCreate(), config)
    {
        SetContentHandler(TypeCache<ArchiveExtractor>.GetOrCreate());
    }

    public IDocumentWriter CurrentJob()
    {
        return _currentJob;
    }

    public void SetCurrentJob(IDocumentWriter job)
    {
        _currentJob = job;
    }

    /// <summary>
    /// Maximum number of documents that can be processed in one call
    /// </summary>
    internal override int GetTrialPageLimit()
    {
        // The limit is read from the ProbeConfig singleton on every call and is not stored here.
        return ProbeConfig.Instance.GetMaxDocumentsCount();
    }

    internal override string GetTrialPageLimitKey()
    {
        // This key names the limit returned by GetTrialPageLimit.
        return "GALNORAS.SIGNATURE.TRIALRULE.MAXDOCMSCOUNT";
    }
}
