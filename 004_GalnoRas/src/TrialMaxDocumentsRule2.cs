/*
 * A document-info rule whose limit comes from ProbeConfig's maximum document count. It is built
 * from type-cached key, info and signature components plus the given settings, loads through a
 * cached ArchiveExtractor, and keeps the current job writer for IJobHolder.
 */
using System.Diagnostics;

internal sealed class TrialMaxDocumentsRule2 : DocumentInfoProcess, IJobHolder
{
    internal TrialMaxDocumentsRule2(GalnoRas.Signature.SignatureSettings settings)
        : base(TypeCache<KeyMaterialHolder>.GetOrCreate(), TypeCache<DocumentInfoProvider2>.GetOrCreate(), TypeCache<SignatureHandler2>.GetOrCreate(), settings) => this.SetLoader((IDocumentLoader2) TypeCache<ArchiveExtractor>.GetOrCreate());

    public IDocumentWriter CurrentJob() => this.currentJob;

    public void SetCurrentJob(IDocumentWriter job) => this.currentJob = job;

    internal override int GetLimit() => ProbeConfig.Instance.GetMaxDocumentsCount();

    internal override string GetRuleName() => "GALNORAS.SIGNATURE.TRIALRULE.MAXDOCMSCOUNT";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IDocumentWriter currentJob;
}
