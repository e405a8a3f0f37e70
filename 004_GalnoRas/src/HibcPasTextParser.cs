/*
 * Decodes a complex HIBC PAS barcode text and returns it wrapped in HIBCPASData.
 */
using System;
using Aspose.BarCode.ComplexBarcode;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain.Extensions;


internal sealed class HibcPasTextParser : TypeCache<HibcPasTextParser>, ISignatureLoader
{
	public object __na9aac960391eabc36e8297a1(SignatureSettings settings, string source)
	{
		try
		{
			// A decode result of any other type, or none, falls through to null.
			if (ComplexCodetextReader.TryDecodeHIBCPAS(source) is HIBCPASCodetext hIBCPASCodetext)
			{
				return new HIBCPASData(hIBCPASCodetext);
			}
		}
		catch (Exception ex)
		{
			// Exceptions are logged as a warning instead of rethrown, so callers only see null.
			settings.LogWarningException("Error parsing complex HIBC PAS text", ex);
		}
		return null;
	}
}
