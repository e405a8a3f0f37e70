/// <summary>
/// Some useful operations
/// </summary>
internal sealed class LengthCodec
{
	/// <summary>
	/// Extracts bits 5 to 9 of index as a five-bit code; for example 0x0060 gives code 3, which
	/// LookupValue turns into 13, while code 31 yields -3 directly.
	/// </summary>
	public static short UnpackLength(short index)
	{
		short result = 0;
		short num = (short)((index & 0x3E0) >> 5);
		if (num == 31)
		{
			result = -3;
		}
		else
		{
			result = LookupValue(num);
		}
		return result;
	}

	/////////////////////////////////////////////////////////////////////////

	public static short PackLength(short index)
	{
		// Reverses UnpackLength: -3 becomes 992, which is code 31 shifted into bits 5 to 9, and
		// other values go through LookupCode, so 13 becomes 3 << 5 = 96.
		short num = 0;
		if (index == -3)
		{
			num = 992;
		}
		else
		{
			num = (short)(LookupCode(index) << 5);
		}
		return num;
	}

	/////////////////////////////////////////////////////////////////////////

	public static short ToLength(short index)
	{
		short result = 0;
		// Works like UnpackLength on a code that has already been extracted, but codes 29 and 30
		// also map to -1 and -2; codes 24 to 28 fall through to LookupValue and yield 0.
		switch (index)
		{
		default:
			result = LookupValue(index);
			break;
		case 29:
			result = -1;
			break;
		case 30:
			result = -2;
			break;
		case 31:
			result = -3;
			break;
		}
		return result;
	}

	/////////////////////////////////////////////////////////////////////////

	public static byte FromLength(short index)
	{
		byte result = 0;
		// Reverses ToLength: -1, -2 and -3 map back to 29, 30 and 31, and any value missing from
		// LookupCode gives 0.
		switch (index)
		{
		default:
			result = LookupCode(index);
			break;
		case -1:
			result = 29;
			break;
		case -2:
			result = 30;
			break;
		case -3:
			result = 31;
			break;
		}
		return result;
	}

	/////////////////////////////////////////////////////////////////////////

	public static short LookupValue(short index)
	{
		short result = 0;
		// Maps codes 0 to 23 to fixed values; any other code yields 0, the same as code 0.
		switch (index)
		{
		case 0:
			result = 0;
			break;
		case 1:
			result = 5;
			break;
		case 2:
			result = 9;
			break;
		case 3:
			result = 13;
			break;
		case 4:
			result = 15;
			break;
		case 5:
			result = 18;
			break;
		case 6:
			result = 20;
			break;
		case 7:
			result = 25;
			break;
		case 8:
			result = 30;
			break;
		case 9:
			result = 35;
			break;
		case 10:
			result = 40;
			break;
		case 11:
			result = 50;
			break;
		case 12:
			result = 53;
			break;
		case 13:
			result = 60;
			break;
		case 14:
			result = 70;
			break;
		case 15:
			result = 80;
			break;
		case 16:
			result = 90;
			break;
		case 17:
			result = 100;
			break;
		case 18:
			result = 106;
			break;
		case 19:
			result = 120;
			break;
		case 20:
			result = 140;
			break;
		case 21:
			result = 158;
			break;
		case 22:
			result = 200;
			break;
		case 23:
			result = 211;
			break;
		}
		return result;
	}

	/////////////////////////////////////////////////////////////////////////

	public static byte LookupCode(short value)
	{
		byte result = 0;
		// Reverses LookupValue over its 24 values; an unlisted value yields 0, which cannot be
		// told apart from a genuine 0.
		switch (value)
		{
		case 0:
			result = 0;
			break;
		case 5:
			result = 1;
			break;
		case 9:
			result = 2;
			break;
		case 13:
			result = 3;
			break;
		case 15:
			result = 4;
			break;
		case 18:
			result = 5;
			break;
		case 20:
			result = 6;
			break;
		case 25:
			result = 7;
			break;
		case 30:
			result = 8;
			break;
		case 35:
			result = 9;
			break;
		case 40:
			result = 10;
			break;
		case 50:
			result = 11;
			break;
		case 53:
			result = 12;
			break;
		case 60:
			result = 13;
			break;
		case 70:
			result = 14;
			break;
		case 80:
			result = 15;
			break;
		case 90:
			result = 16;
			break;
		case 100:
			result = 17;
			break;
		case 106:
			result = 18;
			break;
		case 120:
			result = 19;
			break;
		case 140:
			result = 20;
			break;
		case 158:
			result = 21;
			break;
		case 200:
			result = 22;
			break;
		case 211:
			result = 23;
			break;
		}
		return result;
	}
}
