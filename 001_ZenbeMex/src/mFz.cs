/*
 * Verifies a signature for one cipher mode, which the constructor validates. lFBiFv rejects inputs
 * whose algorithm maps to another mode, then builds a verifier from that mode's parameters and
 * checks the signature against mgobj.t().
 */
using System;

internal sealed class mFz : xFB
{
	private readonly int cipherMode;

	public mFz(AFB contentInfoAlgorithm, aF5 options, int cipherMode)
		: base(contentInfoAlgorithm, options)
	{
		if (!AFj.K(cipherMode))
		{
			throw new ArgumentException(YFP.O(-744899867));
		}
		this.cipherMode = cipherMode;
	}

	public override bool lFBiFv(IFn mgobj, byte[] signature)
	{
		sFj algorithm = mgobj.c();
		// A null algorithm also throws, so verification never runs without a matching mode.
		if (algorithm == null || AFj.t(algorithm) != cipherMode)
		{
			throw new InvalidOperationException(YFP.O(-744901315) + algorithm);
		}
		int sigAlg = AFj.b(cipherMode);
		gFc parameters = epa.AFBiFt(sigAlg);
		hFJ verifier = hFJ.M(new UFW(), parameters);
		verifier.MFuiFv(false, v);
		verifier.MFuiFt(signature, 0, signature.Length);
		return verifier.MFuiFb(mgobj.t());
	}
}
