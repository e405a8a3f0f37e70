/*
 * Maps a short code to a name and builds a label combining that name with the code's decimal
 * digits.
 */
using System;
using System.Runtime.CompilerServices;
internal abstract class CodeNames
{
	protected CodeNames()
	{
	}

	public static string GetName(short code)
	{
		switch (code)
		{
		case 21:
			return YFP.O(-744900750);
		case 23:
			return YFP.O(-744900762);
		case 20:
			return YFP.O(-744900771);
		case 22:
			return YFP.O(-744900810);
		case 24:
			return YFP.O(-744900826);
		case 25:
			return YFP.O(-744900842);
		// Codes outside 20 to 25 share one fallback name.
		default:
			return YFP.O(-746290182);
		}
	}

	public static String GetNameWithCode(short code)
	{
		return CodeNames.GetName(code) + YFP.O(-745831281) + code.ToString() + YFP.O(-745831305);
	}
}
