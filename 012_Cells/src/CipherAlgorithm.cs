/// <summary>
/// Fourteen cipher kinds numbered from 0, with Null as value 0.
/// </summary>
internal enum CipherAlgorithm
{
	Null,
	Idea,
	TripleDes,
	Cast5,
	Blowfish,
	Safer,
	Des,
	Aes128,
	Aes192,
	Aes256,
	Twofish,
	Camellia128,
	Camellia192,
	Camellia256
}
