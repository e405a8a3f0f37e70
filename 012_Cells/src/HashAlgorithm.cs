/// <summary>
/// Three hash kinds starting at 1, so 0 has no name.
/// </summary>
internal enum HashAlgorithm
{
	SHA1 = 1,
	SHA256,
	MD5
}
