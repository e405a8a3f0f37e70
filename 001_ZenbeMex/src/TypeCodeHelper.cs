/// <summary>
/// Static lookups on short type codes. Codes 0–6 and 8 have their own names, and others share a
/// fallback. Only 1–6 have sizes (16 to 64); others give −1. IsKnownCode accepts 1–6 and 8.
/// Describe joins the name and the decimal code between two table strings, and IsHighRange accepts
/// 224–255 inclusive.
/// </summary>
internal abstract class TypeCodeHelper {
	protected TypeCodeHelper() {
	}

	public static string TypeName(short code) {
		switch (code) {
		case 0:
			return StringTable2.Lookup(-2076936680);
		case 1:
			return StringTable2.Lookup(-2077969278);
		case 2:
			return StringTable2.Lookup(-2077969408);
		case 3:
			return StringTable2.Lookup(-2077969347);
		case 4:
			return StringTable2.Lookup(-2077969368);
		case 5:
			return StringTable2.Lookup(-2077969317);
		case 6:
			return StringTable2.Lookup(-2077969322);
		case 8:
			return StringTable2.Lookup(-2077826914);
		default:
			return StringTable2.Lookup(-2076496570);
		}
	}

	public static int GetSize(short code) {
		switch (code) {
		case 1:
			return 16;
		case 2:
			return 20;
		case 3:
			return 28;
		case 4:
			return 32;
		case 5:
			return 48;
		case 6:
			return 64;
		default:
			return -1;
		}
	}

	public static string Describe(short code) {
		return TypeName(code) + StringTable2.Lookup(-2076844192) + code.ToString() + StringTable2.Lookup(-2076844136);
	}

	public static bool IsHighRange(short code) {
		return code >= 224 && code <= 255;
	}

	public static bool IsKnownCode(short code) {
		if ((code >= 1 && code <= 6) || code == 8) {
			return true;
		}
		return false;
	}
}
