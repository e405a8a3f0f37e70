/// <summary>
/// Maps byte error codes to message strings held in the string pool. Each listed code from 0 to 115
/// has its own entry, and any other value, such as 255, falls back to one shared default text.
/// DescribeError builds a longer message from that text, a pooled separator, the code written as a
/// decimal integer and a pooled suffix, so an unknown code still reports its number. Both methods
/// are static and keep no state, so the abstract class is used only through its type name.
/// </summary>
internal abstract class ErrorTexts
{
	public static string GetErrorText(byte errorCode)
	{
		switch (errorCode)
		{
		case 20:
			return StringPool.Lookup(-188383008);
		case 21:
			return StringPool.Lookup(-188382977);
		case 22:
			return StringPool.Lookup(-188383017);
		case 30:
			return StringPool.Lookup(-188383059);
		case 40:
			return StringPool.Lookup(-188383103);
		case 41:
			return StringPool.Lookup(-188383079);
		case 42:
			return StringPool.Lookup(-188382348);
		case 43:
			return StringPool.Lookup(-188382398);
		case 44:
			return StringPool.Lookup(-188382432);
		case 45:
			return StringPool.Lookup(-188382406);
		case 46:
			return StringPool.Lookup(-188382436);
		case 47:
			return StringPool.Lookup(-188382218);
		case 48:
			return StringPool.Lookup(-188382258);
		case 49:
			return StringPool.Lookup(-188382247);
		case 50:
			return StringPool.Lookup(-188382283);
		case 51:
			return StringPool.Lookup(-188382330);
		case 60:
			return StringPool.Lookup(-188382318);
		case 70:
			return StringPool.Lookup(-188382603);
		case 71:
			return StringPool.Lookup(-188382654);
		case 80:
			return StringPool.Lookup(-188382682);
		case 90:
			return StringPool.Lookup(-188382659);
		case 100:
			return StringPool.Lookup(-188382711);
		case 110:
			return StringPool.Lookup(-188382490);
		case 111:
			return StringPool.Lookup(-188382470);
		case 112:
			return StringPool.Lookup(-188382501);
		case 113:
			return StringPool.Lookup(-188382541);
		case 114:
			return StringPool.Lookup(-188382567);
		case 115:
			return StringPool.Lookup(-188381832);
		case 10:
			return StringPool.Lookup(-188383223);
		case 0:
			return StringPool.Lookup(-188383172);
		case 86:
			return StringPool.Lookup(-188381859);
		default:
			return StringPool.Lookup(-187802123);
		}
	}

	public static string DescribeError(byte errorCode)
	{
		return GetErrorText(errorCode) + StringPool.Lookup(-187749581) + ((int)errorCode).ToString() + StringPool.Lookup(-187749573);
	}
}
