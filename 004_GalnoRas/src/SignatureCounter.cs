/*
 * Counts image signatures for two kinds of operation and returns the total. An operation that is
 * not the expected Pdf type gives 0.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal sealed class SignatureCounter : TypeCache<SignatureCounter>, ISizeResolver
{
	public int __n1197d45d79facdf7a334b44a(SignatureOperation2 operation)
	{
		int num = 0;
		PdfSignatureHandler2 handler = operation as PdfSignatureHandler2;
		if (handler != null)
		{
			foreach (ImageSignature item in operation.GetDocument2().aohm())
			{
				num += StampPlacement.akrd<ImageSignatureMetaInfo>(handler, item);
				// Cancellation is checked after each item is added, so the current item is counted
				// before the loop stops.
				if (operation.GetIsCanceled())
				{
					break;
				}
			}
		}
		return num;
	}

	public int __n1197d45d79facdf7a334b44a(PreviewProcessor processor)
	{
		int num = 0;
		PdfPageSource2 source = processor as PdfPageSource2;
		if (source != null)
		{
			num += StampPlacement.RemoveSignaturesOfType(source, SignatureType.Image);
		}
		return num;
	}
}
