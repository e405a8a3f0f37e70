/*
 * Verify2 hands verification to SignatureVerifier6.VerifyAll with TextVerifyOptions, and
 * GetVerifyOptions returns the options list held by the binding's source.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Options;
using Aspose.Cells;

internal sealed class SignatureVerifier4 : TypeCache<SignatureVerifier4>, IVerifier
{
	public bool Verify2(StyleSourceBinding binding)
	{
		return SignatureVerifier6.VerifyAll<TextVerifyOptions>(this, binding);
	}

	public List<VerifyOptions> GetVerifyOptions(StyleSourceBinding binding)
	{
		return binding.GetSource().GetVerifyOptions();
	}

	public bool VerifyAt(StyleSourceBinding binding, int index, object target, VerifyOptions options)
	{
		// Succeeds only when the binding has a document whose native object is an Aspose.Cells
		// Workbook and the target is a Worksheet; a null document gives false.
		Workbook workbook = binding.GetDocument()?.GetNativeDocument() as Workbook;
		Worksheet worksheet = target as Worksheet;
		return workbook != null && worksheet != null;
	}
}
