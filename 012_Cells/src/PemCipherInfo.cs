/// <summary>
/// Declares PEM algorithm and mode enums; the static constructor only passes each enum type through
/// EnumParser.azhw and discards the strings.
/// </summary>
internal sealed class PemCipherInfo
{
	private enum PemBaseAlg
	{
		AES_128,
		AES_192,
		AES_256,
		BF,
		DES,
		DES_EDE,
		DES_EDE3,
		RC2,
		RC2_40,
		RC2_64
	}

	private enum PemMode
	{
		CBC,
		CFB,
		ECB,
		OFB
	}

	static PemCipherInfo()
	{
		PemBaseAlg temp = (PemBaseAlg)EnumParser.azhw(typeof(PemBaseAlg));
		temp.ToString();
		PemMode temp2 = (PemMode)EnumParser.azhw(typeof(PemMode));
		temp2.ToString();
	}
}
