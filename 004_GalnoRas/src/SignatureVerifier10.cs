/*
 * Verifies barcode options for a binding. Verify2 passes this instance and the
 * BarcodeVerifyOptions type to the shared VerifyAll routine. GetOptions supplies the options list
 * taken directly from the binding's source.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Options;
using ZenbeMex;

/// <summary>
/// The option's handler for <see cref="BarcodeVerifyOptions"/>.
/// </summary>
internal sealed class SignatureVerifier10 : TypeCache<SignatureVerifier10>, IVerifier
{
	public bool VerifyAt(StyleSourceBinding binding, int pageNumber, object imageData, VerifyOptions options)
	{
		return binding.GetDocument().GetInstance() is Document &&
			(pageNumber % 2 == 0 || imageData == null) &&
			(pageNumber % 2 == 1 && imageData != null);
	}

	public bool Verify2(StyleSourceBinding binding)
	{
		return SignatureVerifier6.VerifyAll<BarcodeVerifyOptions>(this, binding);
	}

	public List<VerifyOptions> GetOptions(StyleSourceBinding binding)
	{
		return binding.GetSource().GetVerifyOptions();
	}
}
