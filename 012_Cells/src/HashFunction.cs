/// <summary>
/// Eleven hash functions numbered 1–11, so 0 has no name.
/// </summary>
internal enum HashFunction
{
	MD5 = 1,
	Sha1,
	RipeMD160,
	DoubleSha,
	MD2,
	Tiger192,
	Haval5pass160,
	Sha256,
	Sha384,
	Sha512,
	Sha224
}
