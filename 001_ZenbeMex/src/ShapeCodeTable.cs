/// <summary>
/// Converts a numeric index into a CharCode through a fixed table. ToCodeWithRules then rewrites
/// some codes. Without alternateForm, eleven codes are swapped for others and code 64 is handled by
/// flags. With alternateForm, a separate set of swaps applies and code 1 is flagged invalid.
/// Finally, useFallback can turn code 3 into 63.
/// </summary>
internal static class ShapeCodeTable
{
	/// <summary>
	/// Code 0 comes back for indices 0, 84, 85, 90 and 94 through 99. It also comes back for any
	/// index outside 0 to 106, negatives included, so a 0 result does not show whether the index
	/// was mapped.
	/// </summary>
	public static CharCode ToCode(int index)
	{
		return index switch
		{
			0 => (CharCode)0, 
			1 => (CharCode)50, 
			2 => (CharCode)110, 
			3 => (CharCode)111, 
			4 => (CharCode)112, 
			5 => (CharCode)113, 
			6 => (CharCode)114, 
			7 => (CharCode)115, 
			8 => (CharCode)116, 
			9 => (CharCode)117, 
			10 => (CharCode)118, 
			11 => (CharCode)109, 
			12 => (CharCode)120, 
			13 => (CharCode)121, 
			14 => (CharCode)53, 
			15 => (CharCode)52, 
			16 => (CharCode)99, 
			17 => (CharCode)105, 
			18 => (CharCode)87, 
			19 => (CharCode)100, 
			20 => (CharCode)102, 
			21 => (CharCode)107, 
			22 => (CharCode)103, 
			23 => (CharCode)91, 
			24 => (CharCode)97, 
			25 => (CharCode)98, 
			26 => (CharCode)122, 
			27 => (CharCode)123, 
			28 => (CharCode)49, 
			29 => (CharCode)3, 
			30 => (CharCode)83, 
			31 => (CharCode)101, 
			32 => (CharCode)86, 
			33 => (CharCode)88, 
			34 => (CharCode)89, 
			35 => (CharCode)90, 
			36 => (CharCode)92, 
			37 => (CharCode)93, 
			38 => (CharCode)94, 
			39 => (CharCode)124, 
			40 => (CharCode)125, 
			41 => (CharCode)119, 
			42 => (CharCode)1, 
			43 => (CharCode)129, 
			44 => (CharCode)108, 
			45 => (CharCode)106, 
			46 => (CharCode)85, 
			47 => (CharCode)104, 
			48 => (CharCode)84, 
			49 => (CharCode)96, 
			50 => (CharCode)95, 
			51 => (CharCode)126, 
			52 => (CharCode)127, 
			53 => (CharCode)128, 
			54 => (CharCode)2, 
			55 => (CharCode)62, 
			56 => (CharCode)5, 
			57 => (CharCode)51, 
			58 => (CharCode)60, 
			59 => (CharCode)10, 
			60 => (CharCode)11, 
			61 => (CharCode)12, 
			62 => (CharCode)13, 
			63 => (CharCode)14, 
			64 => (CharCode)15, 
			65 => (CharCode)16, 
			66 => (CharCode)17, 
			67 => (CharCode)18, 
			68 => (CharCode)19, 
			69 => (CharCode)64, 
			70 => (CharCode)61, 
			71 => (CharCode)58, 
			72 => (CharCode)45, 
			73 => (CharCode)56, 
			74 => (CharCode)79, 
			75 => (CharCode)47, 
			76 => (CharCode)72, 
			77 => (CharCode)48, 
			78 => (CharCode)80, 
			79 => (CharCode)59, 
			80 => (CharCode)46, 
			81 => (CharCode)57, 
			82 => (CharCode)54, 
			83 => (CharCode)55, 
			84 => (CharCode)0, 
			85 => (CharCode)0, 
			86 => (CharCode)130, 
			87 => (CharCode)20, 
			88 => (CharCode)21, 
			89 => (CharCode)63, 
			90 => (CharCode)0, 
			91 => (CharCode)7, 
			92 => (CharCode)8, 
			93 => (CharCode)9, 
			94 => (CharCode)0, 
			95 => (CharCode)0, 
			96 => (CharCode)0, 
			97 => (CharCode)0, 
			98 => (CharCode)0, 
			99 => (CharCode)0, 
			100 => (CharCode)22, 
			101 => (CharCode)23, 
			102 => (CharCode)24, 
			103 => (CharCode)25, 
			104 => (CharCode)26, 
			105 => (CharCode)27, 
			106 => (CharCode)28, 
			_ => (CharCode)0, 
		};
	}

	/// <summary>
	/// isValid starts true and is cleared only in two cases. A 0 code from an unmapped index still
	/// reports valid.
	/// </summary>
	public static CharCode ToCodeWithRules(short index, RuleFlags flags, bool alternateForm, bool useFallback, out bool isValid)
	{
		isValid = true;
		CharCode code = ToCode(index);
		// In this branch, code 64 is the only one whose result depends on flags.
		if (!alternateForm)
		{
			switch (code)
			{
			case (CharCode)54:
				code = (CharCode)67;
				break;
			case (CharCode)59:
				code = (CharCode)68;
				break;
			case (CharCode)46:
				code = (CharCode)69;
				break;
			case (CharCode)57:
				code = (CharCode)70;
				break;
			case (CharCode)47:
				code = (CharCode)71;
				break;
			case (CharCode)48:
				code = (CharCode)73;
				break;
			case (CharCode)58:
				code = (CharCode)74;
				break;
			case (CharCode)45:
				code = (CharCode)75;
				break;
			case (CharCode)56:
				code = (CharCode)76;
				break;
			case (CharCode)62:
				code = (CharCode)78;
				break;
			case (CharCode)55:
				code = (CharCode)81;
				break;
			case (CharCode)64:
				// With flags 255, code 64 is kept but marked invalid. With flags 19 it becomes 63,
				// and any other flags keep 64 as valid. For example, index 69 maps to 64, and with
				// flags 19 it returns 63.
				if (flags == (RuleFlags)255)
				{
					isValid = false;
				}
				else if (flags == (RuleFlags)19)
				{
					code = (CharCode)63;
				}
				break;
			}
		}
		else
		{
			// In the alternate branch, 5 and 6 swap, 3 and 4 swap, 49 becomes 82 and 128 becomes
			// 77. Code 1 keeps its value but is marked invalid.
			switch (code)
			{
			case (CharCode)49:
				code = (CharCode)82;
				break;
			case (CharCode)5:
				code = (CharCode)6;
				break;
			case (CharCode)6:
				code = (CharCode)5;
				break;
			case (CharCode)3:
				code = (CharCode)4;
				break;
			case (CharCode)4:
				code = (CharCode)3;
				break;
			case (CharCode)1:
				isValid = false;
				break;
			case (CharCode)128:
				code = (CharCode)77;
				break;
			}
		}
		// Runs after both branches, so it sees the rewritten code. For index 29 (code 3), leaving
		// alternateForm off keeps 3, and the fallback then yields 63. Turning alternateForm on
		// first swaps 3 to 4, so the fallback does not apply.
		if (useFallback && code == (CharCode)3)
		{
			code = (CharCode)63;
		}
		return code;
	}
}
