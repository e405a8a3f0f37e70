/*
 * Trial rule that takes its limit from the current ProbeConfig's maximum documents count and
 * reports it under a fixed key. It is built on signature handlers taken from TypeCache, with an
 * archive extractor as content handler, and stores the current document writer job for IJobHolder.
 */
using GalnoRas.Signature;

internal sealed class MaxDocumentsCountRule : StyleSourceBinding, IJobHolder
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IDocumentWriter backingJob;

    internal MaxDocumentsCountRule(SignatureSettings settings)
        : base(TypeCache<KeyMaterialHolder>.GetOrCreate(), TypeCache<SignatureHandler2>.GetOrCreate(), settings)
    {
        base.SetContentHandler(TypeCache<ArchiveExtractor>.GetOrCreate());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IDocumentWriter CurrentJob()
    {
        var result = this.backingJob;

        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetCurrentJob(IDocumentWriter value)
    {
        backingJob = value;
    }

    internal override int GetTrialPageLimit()
    {
        return ProbeConfig.Current.GetMaxDocumentsCount();
    }

    internal override string GetTrialPageLimitKey()
    {
        return "GALNORAS.SIGNATURE.TRIALRULE.MAXDOCMSCOUNT";
    }
}
