/*
 * Signs into a SignedDocumentProcessor according to given SignOptions.
 */
using GalnoRas.Signature.Options;

internal interface ISignatureHandler4
{
	void Sign(SignedDocumentProcessor output, SignOptions options);
}
