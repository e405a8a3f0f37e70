/// <summary>
/// Holds two abl objects built from the constructor keys; Transform wraps data in an abl, passes
/// SecondCipher then FirstCipher to usv, returns the bytes from uso and calls uss on both
/// temporaries.
/// </summary>
internal sealed class CipherProcessor
{
	internal abl FirstCipher;

	internal abl SecondCipher;

	public CipherProcessor(byte[] firstKey, byte[] secondKey)
	{
		FirstCipher = new abl(firstKey);
		SecondCipher = new abl(secondKey);
	}

	public byte[] Transform(byte[] data)
	{
		byte[] result;
		var input = new abl(data);
		var output = input.usv(SecondCipher, FirstCipher);
		var array = output.uso();
		input.uss();
		output.uss();
		result = array;
		return result;
	}

	public abl GetFirstCipher()
	{
		return FirstCipher;
	}

	public abl GetSecondCipher()
	{
		return SecondCipher;
	}
}
