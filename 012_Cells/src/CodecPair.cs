/*
 * Keeps two Codebook instances: the decoding one gets the default abcj() setup and the encoding
 * one gets the given block size. Each Wrap method returns a TransformStream that pairs the
 * matching codebook with its direction flag.
 */
using System.IO;

internal sealed class CodecPair : Codec
{
	protected readonly Codebook decodeCodebook;
	protected readonly Codebook encodeCodebook;
	public CodecPair(int rc4BlockSize)
	{
		decodeCodebook = new Codebook();
		decodeCodebook.abcj();
		encodeCodebook = new Codebook();
		encodeCodebook.abcj(rc4BlockSize);
	}
	public Stream WrapForEncoding(Stream stream)
	{
		return new CodecPair.TransformStream(stream, encodeCodebook, true);
	}
	public Stream WrapForDecoding(Stream stream)
	{
		return new CodecPair.TransformStream(stream, decodeCodebook, false);
	}
	protected sealed class TransformStream : CompressionStream
	{
		public TransformStream(Stream stream, Codebook cipher, bool encryptMode) : base(stream, cipher)
		{
			IsCompressing = encryptMode;
			SetCompressionLevel(2);
		}
		/// <summary>
		/// The body is empty, so Flush passes nothing through to the wrapped stream.
		/// </summary>
		public override void Flush()
		{
		}
	}
}
