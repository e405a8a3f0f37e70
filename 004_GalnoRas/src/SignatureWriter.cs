/*
 * Adds a free-text annotation for a text signature, or removes one from a page source using text
 * meta info; each returns an int.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal interface SignatureWriter
{
	int AddFreeTextAnnotation(PdfSignatureHandler2 diagram, TextSignature signature);

	int RemoveFreeTextAnnotation(PdfPageSource2 document, TextSignatureMetaInfo textMetaInfo);
}
