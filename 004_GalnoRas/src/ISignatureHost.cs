/*
 * Signature host that exposes its signature, image frames and count, returns a host from Add3, and
 * can save to a stream or close.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Options;

internal interface ISignatureHost
{
	object Signature();

	List<IImageFrame> Frames();

	int Count();

	ISignatureHost Add3(IDocumentProperties2 properties);

	SignatureInfo Settings();

	void Save7(System.IO.Stream stream, SaveOptions options);

	void Close();
}
