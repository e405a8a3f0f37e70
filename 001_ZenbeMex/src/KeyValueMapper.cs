/// <summary>
/// Holds two static helpers. One rescales an integer linearly from one range to another. The other
/// maps fixed pairs of kind and code to IndexKind values, logging unmapped pairs and returning 0
/// for them.
/// </summary>
internal sealed class KeyValueMapper
{
	public KeyValueMapper()
	{
	}

	public static int Interpolate(int value, int fromMin, int fromMax, int toMin, int toMax)
	{
		if (fromMin >= fromMax || toMin >= toMax)
		{
			throw new System.ArgumentOutOfRangeException();
		}
		ArgumentValidator.djyg(value, fromMin, fromMax);
		int span = toMax - toMin;
		// Multiplies in 64 bits so that large spans do not overflow the product; the integer
		// division then truncates. For example, value 5 mapped from 0..10 to 0..255 gives 5*255/10
		// = 127.
		long scaled = (long)(value - fromMin) * span;
		return (int)(scaled / (fromMax - fromMin) + toMin);
	}

	public static IndexKind MapKeyCode(ErrorCode3 kind, int code)
	{
		switch (kind)
		{
		case (ErrorCode3)1:
			// The code is cut to its low 16 bits first. Codes 51, 52 and 53 map to 4, 5 and 3, out
			// of sequence.
			switch ((DigitKeyCode)(ushort)code)
			{
			case (DigitKeyCode)48:
				return (IndexKind)0;
			case (DigitKeyCode)49:
				return (IndexKind)1;
			case (DigitKeyCode)50:
				return (IndexKind)2;
			case (DigitKeyCode)53:
				return (IndexKind)3;
			case (DigitKeyCode)51:
				return (IndexKind)4;
			case (DigitKeyCode)52:
				return (IndexKind)5;
			case (DigitKeyCode)54:
				return (IndexKind)6;
			case (DigitKeyCode)55:
				return (IndexKind)7;
			case (DigitKeyCode)56:
				return (IndexKind)8;
			}
			break;
		case (ErrorCode3)2:
			switch ((ResultCode)(ushort)code)
			{
			case (ResultCode)186:
				return (IndexKind)9;
			case (ResultCode)187:
				return (IndexKind)10;
			}
			break;
		}
		Logger.Log(StringTable2.Lookup(-2077893132), new object[2] { kind, code });
		return (IndexKind)0;
	}
}
