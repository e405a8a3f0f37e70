/*
 * Configures a PreviewProcessor with instances from TypeCache for its preview generator, logger
 * and result factory, passes the signature settings to the base, and then sets an image loader as
 * content handler. It also holds a host and a list of result states assigned from outside, and
 * supplies the trial page limit value together with its key string.
 */
using System.Collections.Generic;

internal sealed class SignatureTemplateBase : PreviewProcessor, IDocumentProperties2
{
	internal SignatureTemplateBase(GalnoRas.Signature.SignatureSettings licenser) : base(TypeCache<PreviewImageGenerator>.GetOrCreate(), TypeCache<DiagnosticLogger>.GetOrCreate(), TypeCache<SignatureResultFactory>.GetOrCreate(), licenser)
	{
		this.SetContentHandler(TypeCache<ImageLoader11>.GetOrCreate());
	}

	public ISignatureHost GetSettings3()
	{
		return this.settings;
	}

	public void SetSettings(ISignatureHost value)
	{
		this.settings = value;
	}

	public List<DocumentResultState> GetEntries()
	{
		return this.entries;
	}

	private void SetEntries(List<DocumentResultState> value)
	{
		this.entries = value;
	}

	internal override int GetTrialPageLimit()
	{
		return ProbeConfig.acyo.ceas();
	}

	internal override string GetTrialPageLimitKey()
	{
		return "GALNORAS.SIGNATURE.TRIALRULE.MAXIMGLRCOUNT";
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ISignatureHost settings;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private List<DocumentResultState> entries;
}
