/*
 * Applies one text signature through a document handler, or applies text signatures from meta info
 * to a words context; each returns an int.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal interface ISignatureHandler3
{
	int ApplyTextSignature(SignatureDocumentHandler2 diagram, TextSignature signature);

	int ApplyTextSignatures(WordsSignatureContext document, TextSignatureMetaInfo textMetaInfo);
}
