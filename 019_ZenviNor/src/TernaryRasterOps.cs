/// <summary>
/// Combines 32-bit colors whose top byte is read as alpha by emulating bitwise raster operations
/// over three inputs: source, destination and pattern. OrColors, AndColors and InvertColor are the
/// primitives. NandColors and XorColors are built from them, and ApplyRasterOp evaluates a chosen
/// operation as a nested expression of these calls. Each primitive special-cases fully transparent
/// and fully opaque inputs before it falls back to channel arithmetic, so results can differ from
/// plain bitwise math when alpha is partial. The only shared state is a static sentinel color,
/// which InvertColor returns for transparent input and maps back to zero; every method is static.
/// </summary>
internal sealed class TernaryRasterOps
{
	/// <summary>
	/// Sentinel that InvertColor returns for any zero-alpha color other than itself, and turns back
	/// into 0 when inverted. Inverting a transparent input twice therefore yields 0. Nothing in
	/// this class writes to it, but it is not readonly, so a write anywhere would change every
	/// later inversion.
	/// </summary>
	private static uint invertedTransparentColor = 4294112499u;

	/// <summary>
	/// Symmetric OR of two ARGB-packed values: the plain bitwise OR is returned unless a
	/// transparency rule below forces 0. Swapping the arguments never changes the result, so the
	/// operand order used in ApplyRasterOp does not matter.
	/// </summary>
	internal static uint OrColors(uint first, uint second)
	{
		// Computed up front but only returned when neither special case below applies.
		uint combined = first | second;
		// Two fully transparent inputs give 0 rather than their OR; for example, 0x00FF0000 and
		// 0x0000FF00 give 0, not 0x00FFFF00.
		if (first >> 24 == 0 && second >> 24 == 0)
		{
			return 0u;
		}
		// Exact zero paired with 4278190080 (0xFF000000: full alpha byte, zero color bytes) also
		// yields 0. The check above misses this pair because one alpha is 255, and a plain OR
		// would give 0xFF000000.
		if ((first == 0 && second == 4278190080u) || (second == 0 && first == 4278190080u))
		{
			return 0u;
		}
		return combined;
	}

	/// <summary>
	/// Symmetric AND with three shortcut cases before a per-channel fallback that always returns a
	/// fully opaque color. Argument order never changes the result because every branch treats both
	/// inputs alike.
	/// </summary>
	internal static uint AndColors(uint first, uint second)
	{
		// The alphas are taken once here and reused by the shortcuts and as the divisors in the
		// fallback.
		uint firstAlpha = first >> 24;
		uint secondAlpha = second >> 24;
		uint combined = first & second;
		// Two transparent inputs give 0 regardless of their color bytes.
		if (firstAlpha == 0 && secondAlpha == 0)
		{
			return 0u;
		}
		// When both inputs are fully opaque, plain bitwise AND is exact and alpha stays 255; for
		// example, 0xFFFF8000 and 0xFF00FF00 give 0xFF008000.
		if (firstAlpha == 255 && secondAlpha == 255)
		{
			return combined;
		}
		// 0 paired with 4294967295 (all bits set) returns 0 before the per-channel path. That path
		// would turn the zero side into 0xFF000000 and the other into 0xFF010101, producing
		// 0xFF000000 instead.
		if ((first == 0 && second == 4294967295u) || (second == 0 && first == 4294967295u))
		{
			return 0u;
		}
		// Mixed-alpha path: each channel is divided by its own alpha and truncated to a byte. The
		// zero-alpha guard avoids dividing by zero when only the other input is transparent. For
		// example, red 200 with alpha 100 gives 2, red 128 with alpha 128 gives 1, and any channel
		// smaller than its alpha gives 0.
		byte firstRed = firstAlpha == 0 ? (byte)0 : (byte)((float)(int)(byte)(first >> 16) / (float)firstAlpha);
		byte firstGreen = firstAlpha == 0 ? (byte)0 : (byte)((float)(int)(byte)(first >> 8) / (float)firstAlpha);
		byte firstBlue = firstAlpha == 0 ? (byte)0 : (byte)((float)(int)(byte)first / (float)firstAlpha);
		// Reassembles the first input with alpha forced to 255; the masks keep each shifted
		// channel inside its own byte. A zero-alpha input becomes exactly 0xFF000000 here, so the
		// final AND is 0xFF000000 whatever the other side holds.
		first = 0xFF000000u | (uint)(firstRed << 16 & 16711680) | (uint)(firstGreen << 8 & 65280) | (uint)(firstBlue & 255);
		// Same conversion for the second input, so both operands reach the AND in the same opaque
		// form.
		byte secondRed = secondAlpha == 0 ? (byte)0 : (byte)((float)(int)(byte)(second >> 16) / (float)secondAlpha);
		byte secondGreen = secondAlpha == 0 ? (byte)0 : (byte)((float)(int)(byte)(second >> 8) / (float)secondAlpha);
		byte secondBlue = secondAlpha == 0 ? (byte)0 : (byte)((float)(int)(byte)second / (float)secondAlpha);
		second = 0xFF000000u | (uint)(secondRed << 16 & 16711680) | (uint)(secondGreen << 8 & 65280) | (uint)(secondBlue & 255);
		// Both operands now carry alpha 255, so every result from this path is fully opaque.
		return first & second;
	}

	/// <summary>
	/// NAND as InvertColor applied to AndColors. It is the only building block XorColors uses, so
	/// XOR inherits the transparency rules of both methods.
	/// </summary>
	internal static uint NandColors(uint first, uint second)
	{
		return InvertColor(AndColors(first, second));
	}

	/// <summary>
	/// XOR built from four NAND calls using the Boolean identity a xor b = nand(nand(a, n), nand(b,
	/// n)), where n = nand(a, b). Each NAND runs AndColors and InvertColor once, so one XorColors
	/// costs four of each. For two opaque colors, the color bytes equal their bitwise XOR and alpha
	/// stays 255; for example, 0xFFFF0000 and 0xFF00FF00 give 0xFFFFFF00.
	/// </summary>
	internal static uint XorColors(uint first, uint second)
	{
		uint nand = NandColors(first, second);
		return NandColors(NandColors(first, nand), NandColors(second, nand));
	}

	/// <summary>
	/// Inverts the color bytes and returns a fully opaque result for every input that is neither
	/// zero-alpha nor the sentinel. The checks must run in the order shown.
	/// </summary>
	internal static uint InvertColor(uint color)
	{
		uint invertedTransparent = invertedTransparentColor;
		// Tested before alpha so the sentinel maps back to 0 instead of being inverted like an
		// ordinary color; this makes InvertColor(InvertColor(0)) equal 0.
		if (color == invertedTransparent)
		{
			return 0u;
		}
		byte alpha = (byte)(color >> 24);
		// Any other zero-alpha input collapses to the sentinel, whatever its color bytes, so that
		// information is lost.
		if (alpha == 0)
		{
			return invertedTransparent;
		}
		if (alpha == 255)
		{
			// For an opaque input, ~ also clears the alpha byte, so the OR restores it; for
			// example, 0xFF102030 becomes 0xFFEFDFCF.
			return ~color | 0xFF000000u;
		}
		// Partial alpha: channels are first scaled by alpha/255 and truncated, and only then
		// inverted.
		byte red = (byte)(color >> 16);
		byte green = (byte)(color >> 8);
		byte blue = (byte)color;
		// Example: red 200 at alpha 128 gives 200*128/255 ≈ 100.4, which truncates to 100 and
		// later inverts to 155.
		byte scaledRed = (byte)((float)(int)red * (float)(int)alpha / 255f);
		byte scaledGreen = (byte)((float)(int)green * (float)(int)alpha / 255f);
		byte scaledBlue = (byte)((float)(int)blue * (float)(int)alpha / 255f);
		// The OR of the scaled channels has a zero top byte, so ~ sets alpha to 255. For example,
		// alpha 128 with red 200, green 0 and blue 255 gives 0x00640080, which is returned as
		// 0xFF9BFF7F.
		return (uint)~((scaledRed << 16 & 0xFF0000) | (scaledGreen << 8 & 65280) | (scaledBlue & 0xFF));
	}

	/// <summary>
	/// Computes one pixel of a ternary raster operation from source, destination and pattern
	/// colors. Each case name reads as a postfix expression over D, P and S, with a, o, x and n
	/// standing for and, or, xor and not, and the case body nests the matching calls. OrColors,
	/// AndColors and XorColors are symmetric, so operand order inside a call can differ from the
	/// name without changing the result.
	/// </summary>
	internal static uint ApplyRasterOp(uint src, uint dst, uint pat, RasterOperation operation)
	{
		// Starting from dst means an operation value without a case returns the destination
		// unchanged, the same as case D.
		uint result = dst;
		switch (operation)
		{
		// Constant results ignore all three inputs and bypass the alpha rules; this one sets every
		// bit.
		case RasterOperation.WHITENESS:
			result = 4294967295u;
			break;
		case RasterOperation.BLACKNESS:
			// Alpha byte 255 and zero color bytes, the same value OrColors and AndColors
			// special-case.
			result = 4278190080u;
			break;
		// Reading the name: push D, P and S, OR P with S, OR that result with D, then negate.
		case RasterOperation.DPSOON:
			result = InvertColor(OrColors(dst, OrColors(pat, src)));
			break;
		case RasterOperation.DPSONA:
			result = AndColors(dst, InvertColor(OrColors(pat, src)));
			break;
		case RasterOperation.PSON:
			result = InvertColor(OrColors(pat, src));
			break;
		case RasterOperation.SDPONA:
			result = AndColors(src, InvertColor(OrColors(dst, pat)));
			break;
		case RasterOperation.DPON:
			result = InvertColor(OrColors(dst, pat));
			break;
		// The two InvertColor calls do not cancel for partially transparent values. The first call
		// scales and makes the value opaque, so alpha 128 with red 200 comes back from two
		// inversions as red 100 at alpha 255.
		case RasterOperation.PDSXNON:
			result = InvertColor(OrColors(pat, InvertColor(XorColors(dst, src))));
			break;
		case RasterOperation.PDSAON:
			result = InvertColor(OrColors(pat, AndColors(dst, src)));
			break;
		case RasterOperation.SDPNAA:
			result = AndColors(src, AndColors(dst, InvertColor(pat)));
			break;
		case RasterOperation.PDSXON:
			result = InvertColor(OrColors(pat, XorColors(dst, src)));
			break;
		case RasterOperation.DPNA:
			result = AndColors(dst, InvertColor(pat));
			break;
		case RasterOperation.PSDNAON:
			result = InvertColor(OrColors(pat, AndColors(src, InvertColor(dst))));
			break;
		case RasterOperation.SPNA:
			result = AndColors(src, InvertColor(pat));
			break;
		case RasterOperation.PDSNAON:
			result = InvertColor(OrColors(AndColors(InvertColor(src), dst), pat));
			break;
		case RasterOperation.PDSONON:
			result = InvertColor(OrColors(InvertColor(OrColors(dst, src)), pat));
			break;
		case RasterOperation.PN:
			result = InvertColor(pat);
			break;
		case RasterOperation.PDSONA:
			result = AndColors(InvertColor(OrColors(dst, src)), pat);
			break;
		case RasterOperation.NOTSRCERASE:
			result = InvertColor(OrColors(src, dst));
			break;
		case RasterOperation.SDPXNON:
			result = InvertColor(OrColors(InvertColor(XorColors(pat, dst)), src));
			break;
		case RasterOperation.SDPAON:
			result = InvertColor(OrColors(AndColors(pat, dst), src));
			break;
		case RasterOperation.DPSXNON:
			result = InvertColor(OrColors(InvertColor(XorColors(src, pat)), dst));
			break;
		case RasterOperation.DPSAON:
			result = InvertColor(OrColors(AndColors(src, pat), dst));
			break;
		// The two XorColors calls alone add eight AndColors and eight InvertColor calls, on top of
		// the inner AND, NOT and AND. Long names like this one are the costliest cases per pixel.
		case RasterOperation.PSDPSANAXX:
			result = XorColors(XorColors(AndColors(InvertColor(AndColors(src, pat)), dst), src), pat);
			break;
		// S appears twice in the name because the source is used twice: once in each inner XOR.
		case RasterOperation.SSPXDSXAXN:
			result = InvertColor(XorColors(AndColors(XorColors(src, dst), XorColors(pat, src)), src));
			break;
		case RasterOperation.SPXPDXA:
			result = AndColors(XorColors(dst, pat), XorColors(pat, src));
			break;
		case RasterOperation.SDPSANAXN:
			result = InvertColor(XorColors(AndColors(InvertColor(AndColors(src, pat)), dst), src));
			break;
		case RasterOperation.PDSPAOX:
			result = XorColors(OrColors(AndColors(pat, src), dst), pat);
			break;
		case RasterOperation.SDPSXAXN:
			result = InvertColor(XorColors(AndColors(XorColors(src, pat), dst), src));
			break;
		case RasterOperation.PSDPAOX:
			result = XorColors(OrColors(AndColors(pat, dst), src), pat);
			break;
		case RasterOperation.DSPDXAXN:
			result = InvertColor(XorColors(AndColors(XorColors(dst, pat), src), dst));
			break;
		case RasterOperation.PDSOX:
			result = XorColors(OrColors(src, dst), pat);
			break;
		case RasterOperation.PDSOAN:
			result = InvertColor(AndColors(OrColors(src, dst), pat));
			break;
		case RasterOperation.DPSNAA:
			result = AndColors(AndColors(InvertColor(src), pat), dst);
			break;
		case RasterOperation.SDPXON:
			result = InvertColor(OrColors(XorColors(pat, dst), src));
			break;
		case RasterOperation.DSNA:
			result = AndColors(InvertColor(src), dst);
			break;
		case RasterOperation.SPDNAON:
			result = InvertColor(OrColors(AndColors(InvertColor(dst), pat), src));
			break;
		case RasterOperation.SPXDSXA:
			result = AndColors(XorColors(src, dst), XorColors(pat, src));
			break;
		case RasterOperation.PDSPANAXN:
			result = InvertColor(XorColors(AndColors(InvertColor(AndColors(pat, src)), dst), pat));
			break;
		case RasterOperation.SDPSAOX:
			result = XorColors(OrColors(AndColors(src, pat), dst), src);
			break;
		case RasterOperation.SDPSXNOX:
			result = XorColors(OrColors(InvertColor(XorColors(src, pat)), dst), src);
			break;
		case RasterOperation.DPSXA:
			result = AndColors(XorColors(src, pat), dst);
			break;
		case RasterOperation.PSDPSAOXXN:
			result = InvertColor(XorColors(XorColors(OrColors(AndColors(src, pat), dst), src), pat));
			break;
		case RasterOperation.DPSANA:
			result = AndColors(InvertColor(AndColors(src, pat)), dst);
			break;
		case RasterOperation.SSPXPDXAXN:
			result = InvertColor(XorColors(AndColors(XorColors(dst, pat), XorColors(pat, src)), src));
			break;
		case RasterOperation.SPDSOAX:
			result = XorColors(AndColors(OrColors(src, dst), pat), src);
			break;
		case RasterOperation.PSDNOX:
			result = XorColors(OrColors(InvertColor(dst), src), pat);
			break;
		case RasterOperation.PSDPXOX:
			result = XorColors(OrColors(XorColors(pat, dst), src), pat);
			break;
		case RasterOperation.PSDNOAN:
			result = InvertColor(AndColors(OrColors(InvertColor(dst), src), pat));
			break;
		case RasterOperation.PSNA:
			result = AndColors(InvertColor(src), pat);
			break;
		case RasterOperation.SDPNAON:
			result = InvertColor(OrColors(AndColors(InvertColor(pat), dst), src));
			break;
		case RasterOperation.SDPSOOX:
			result = XorColors(OrColors(OrColors(src, pat), dst), src);
			break;
		// A single inversion of src, so a transparent source becomes the sentinel rather than 0.
		case RasterOperation.NOTSRCCOPY:
			result = InvertColor(src);
			break;
		case RasterOperation.SPDSAOX:
			result = XorColors(OrColors(AndColors(src, dst), pat), src);
			break;
		case RasterOperation.SPDSXNOX:
			result = XorColors(OrColors(InvertColor(XorColors(src, dst)), pat), src);
			break;
		case RasterOperation.SDPOX:
			result = XorColors(OrColors(pat, dst), src);
			break;
		case RasterOperation.SDPOAN:
			result = InvertColor(AndColors(OrColors(pat, dst), src));
			break;
		case RasterOperation.PSDPOAX:
			result = XorColors(AndColors(OrColors(pat, dst), src), pat);
			break;
		case RasterOperation.SPDNOX:
			result = XorColors(OrColors(InvertColor(dst), pat), src);
			break;
		case RasterOperation.SPDSXOX:
			result = XorColors(OrColors(XorColors(src, dst), pat), src);
			break;
		case RasterOperation.SPDNOAN:
			result = InvertColor(AndColors(OrColors(InvertColor(dst), pat), src));
			break;
		case RasterOperation.PSX:
			result = XorColors(src, pat);
			break;
		case RasterOperation.SPDSONOX:
			result = XorColors(OrColors(InvertColor(OrColors(src, dst)), pat), src);
			break;
		case RasterOperation.SPDSNAOX:
			result = XorColors(OrColors(AndColors(InvertColor(src), dst), pat), src);
			break;
		case RasterOperation.PSAN:
			result = InvertColor(AndColors(src, pat));
			break;
		case RasterOperation.PSDNAA:
			result = AndColors(AndColors(InvertColor(dst), src), pat);
			break;
		case RasterOperation.DPSXON:
			result = InvertColor(OrColors(XorColors(src, pat), dst));
			break;
		case RasterOperation.SDXPDXA:
			result = AndColors(XorColors(dst, pat), XorColors(dst, src));
			break;
		case RasterOperation.SPDSANAXN:
			result = InvertColor(XorColors(AndColors(InvertColor(AndColors(src, dst)), pat), src));
			break;
		case RasterOperation.SRCERASE:
			result = AndColors(InvertColor(dst), src);
			break;
		case RasterOperation.DPSNAON:
			result = InvertColor(OrColors(AndColors(InvertColor(src), pat), dst));
			break;
		case RasterOperation.DSPDAOX:
			result = XorColors(OrColors(AndColors(dst, pat), src), dst);
			break;
		case RasterOperation.PSDPXAXN:
			result = InvertColor(XorColors(AndColors(XorColors(pat, dst), src), pat));
			break;
		case RasterOperation.SDPXA:
			result = AndColors(XorColors(pat, dst), src);
			break;
		case RasterOperation.PDSPDAOXXN:
			result = InvertColor(XorColors(XorColors(OrColors(AndColors(dst, pat), src), dst), pat));
			break;
		case RasterOperation.DPSDOAX:
			result = XorColors(AndColors(OrColors(dst, src), pat), dst);
			break;
		case RasterOperation.PDSNOX:
			result = XorColors(OrColors(InvertColor(src), dst), pat);
			break;
		case RasterOperation.SDPANA:
			result = AndColors(InvertColor(AndColors(pat, dst)), src);
			break;
		case RasterOperation.SSPXDSXOXN:
			result = InvertColor(XorColors(OrColors(XorColors(src, dst), XorColors(pat, src)), src));
			break;
		case RasterOperation.PDSPXOX:
			result = XorColors(OrColors(XorColors(pat, src), dst), pat);
			break;
		case RasterOperation.PDSNOAN:
			result = InvertColor(AndColors(OrColors(InvertColor(src), dst), pat));
			break;
		case RasterOperation.PDNA:
			result = AndColors(InvertColor(dst), pat);
			break;
		case RasterOperation.DSPNAON:
			result = InvertColor(OrColors(AndColors(InvertColor(pat), src), dst));
			break;
		case RasterOperation.DPSDAOX:
			result = XorColors(OrColors(AndColors(dst, src), pat), dst);
			break;
		case RasterOperation.SPDSXAXN:
			result = InvertColor(XorColors(AndColors(XorColors(src, dst), pat), src));
			break;
		case RasterOperation.DPSONON:
			result = InvertColor(OrColors(InvertColor(OrColors(src, pat)), dst));
			break;
		// Inverts only the destination. An opaque dst keeps alpha 255, and a zero-alpha dst other
		// than the sentinel becomes the sentinel.
		case RasterOperation.DSTINVERT:
			result = InvertColor(dst);
			break;
		case RasterOperation.DPSOX:
			result = XorColors(OrColors(src, pat), dst);
			break;
		case RasterOperation.DPSOAN:
			result = InvertColor(AndColors(OrColors(src, pat), dst));
			break;
		case RasterOperation.PDSPOAX:
			result = XorColors(AndColors(OrColors(pat, src), dst), pat);
			break;
		case RasterOperation.DPSNOX:
			result = XorColors(OrColors(InvertColor(src), pat), dst);
			break;
		// Unlike a raw bitwise XOR, two opaque inputs keep alpha 255 here because XorColors works
		// through NAND.
		case RasterOperation.PATINVERT:
			result = XorColors(pat, dst);
			break;
		case RasterOperation.DPSDONOX:
			result = XorColors(OrColors(InvertColor(OrColors(dst, src)), pat), dst);
			break;
		case RasterOperation.DPSDXOX:
			result = XorColors(OrColors(XorColors(dst, src), pat), dst);
			break;
		case RasterOperation.DPSNOAN:
			result = InvertColor(AndColors(OrColors(InvertColor(src), pat), dst));
			break;
		case RasterOperation.DPSDNAOX:
			result = XorColors(OrColors(AndColors(InvertColor(dst), src), pat), dst);
			break;
		case RasterOperation.DPAN:
			result = InvertColor(AndColors(pat, dst));
			break;
		case RasterOperation.PDSXA:
			result = AndColors(XorColors(src, dst), pat);
			break;
		case RasterOperation.DSPDSAOXXN:
			result = InvertColor(XorColors(XorColors(OrColors(AndColors(src, dst), pat), src), dst));
			break;
		case RasterOperation.DSPDOAX:
			result = XorColors(AndColors(OrColors(dst, pat), src), dst);
			break;
		case RasterOperation.SDPNOX:
			result = XorColors(OrColors(InvertColor(pat), dst), src);
			break;
		case RasterOperation.SDPSOAX:
			result = XorColors(AndColors(OrColors(src, pat), dst), src);
			break;
		case RasterOperation.DSPNOX:
			result = XorColors(OrColors(InvertColor(pat), src), dst);
			break;
		// Same XOR behavior as the pattern case, applied to source and destination.
		case RasterOperation.SRCINVERT:
			result = XorColors(src, dst);
			break;
		case RasterOperation.SDPSONOX:
			result = XorColors(OrColors(InvertColor(OrColors(src, pat)), dst), src);
			break;
		// Longest nesting in the switch: two XORs, two inversions and two ORs evaluated innermost
		// first, with src and dst each read twice.
		case RasterOperation.DSPDSONOXXN:
			result = InvertColor(XorColors(XorColors(OrColors(InvertColor(OrColors(src, dst)), pat), src), dst));
			break;
		case RasterOperation.PDSXXN:
			result = InvertColor(XorColors(XorColors(src, dst), pat));
			break;
		case RasterOperation.DPSAX:
			result = XorColors(AndColors(src, pat), dst);
			break;
		case RasterOperation.PSDPSOAXXN:
			result = InvertColor(XorColors(XorColors(AndColors(OrColors(src, pat), dst), src), pat));
			break;
		case RasterOperation.SDPAX:
			result = XorColors(AndColors(pat, dst), src);
			break;
		case RasterOperation.PDSPDOAXXN:
			result = InvertColor(XorColors(XorColors(AndColors(OrColors(dst, pat), src), dst), pat));
			break;
		case RasterOperation.SDPSNOAX:
			result = XorColors(AndColors(OrColors(InvertColor(src), pat), dst), src);
			break;
		case RasterOperation.PDSxnan:
			result = InvertColor(AndColors(InvertColor(XorColors(src, dst)), pat));
			break;
		case RasterOperation.PDSANA:
			result = AndColors(InvertColor(AndColors(src, dst)), pat);
			break;
		case RasterOperation.SSDXPDXAXN:
			result = InvertColor(XorColors(AndColors(XorColors(dst, pat), XorColors(dst, src)), src));
			break;
		case RasterOperation.SDPSXOX:
			result = XorColors(OrColors(XorColors(src, pat), dst), src);
			break;
		case RasterOperation.SDPNOAN:
			result = InvertColor(AndColors(OrColors(InvertColor(pat), dst), src));
			break;
		case RasterOperation.DSPDXOX:
			result = XorColors(OrColors(XorColors(dst, pat), src), dst);
			break;
		case RasterOperation.DSPNOAN:
			result = InvertColor(AndColors(OrColors(InvertColor(pat), src), dst));
			break;
		case RasterOperation.SDPSNAOX:
			result = XorColors(OrColors(AndColors(InvertColor(src), pat), dst), src);
			break;
		case RasterOperation.DSAN:
			result = InvertColor(AndColors(src, dst));
			break;
		case RasterOperation.PDSAX:
			result = XorColors(AndColors(src, dst), pat);
			break;
		case RasterOperation.DSPDSOAXXN:
			result = InvertColor(XorColors(XorColors(AndColors(OrColors(src, dst), pat), src), dst));
			break;
		case RasterOperation.DPSDNOAX:
			result = XorColors(AndColors(OrColors(InvertColor(dst), src), pat), dst);
			break;
		case RasterOperation.SDPXNAN:
			result = InvertColor(AndColors(InvertColor(XorColors(pat, dst)), src));
			break;
		case RasterOperation.SPDSNOAX:
			result = XorColors(AndColors(OrColors(InvertColor(src), dst), pat), src);
			break;
		case RasterOperation.DPSXNAN:
			result = InvertColor(AndColors(InvertColor(XorColors(src, pat)), dst));
			break;
		// Both XORs read src, so a transparent src affects both operands of the final OR.
		case RasterOperation.SPXDSXO:
			result = OrColors(XorColors(src, dst), XorColors(pat, src));
			break;
		case RasterOperation.DPSAAN:
			result = InvertColor(AndColors(AndColors(src, pat), dst));
			break;
		case RasterOperation.DPSAA:
			result = AndColors(AndColors(src, pat), dst);
			break;
		case RasterOperation.SPXDSXON:
			result = InvertColor(OrColors(XorColors(src, dst), XorColors(pat, src)));
			break;
		case RasterOperation.DPSXNA:
			result = AndColors(InvertColor(XorColors(src, pat)), dst);
			break;
		case RasterOperation.SPDSNOAXN:
			result = InvertColor(XorColors(AndColors(OrColors(InvertColor(src), dst), pat), src));
			break;
		case RasterOperation.SDPXNA:
			result = AndColors(InvertColor(XorColors(pat, dst)), src);
			break;
		case RasterOperation.PDSPNOAXN:
			result = InvertColor(XorColors(AndColors(OrColors(InvertColor(pat), src), dst), pat));
			break;
		case RasterOperation.DSPDSOAXX:
			result = XorColors(XorColors(AndColors(OrColors(src, dst), pat), src), dst);
			break;
		case RasterOperation.PDSAXN:
			result = InvertColor(XorColors(AndColors(src, dst), pat));
			break;
		// Two opaque inputs give a plain AND. A zero-alpha input with a non-zero-alpha one gives
		// 0xFF000000, except for the exact pair 0 and all bits set, which gives 0.
		case RasterOperation.SRCAND:
			result = AndColors(src, dst);
			break;
		case RasterOperation.SDPSNAOXN:
			result = InvertColor(XorColors(OrColors(AndColors(InvertColor(src), pat), dst), src));
			break;
		case RasterOperation.DSPNOA:
			result = AndColors(OrColors(InvertColor(pat), src), dst);
			break;
		case RasterOperation.DSPDXOXN:
			result = InvertColor(XorColors(OrColors(XorColors(dst, pat), src), dst));
			break;
		case RasterOperation.SDPNOA:
			result = AndColors(OrColors(InvertColor(pat), dst), src);
			break;
		case RasterOperation.SDPSXOXN:
			result = InvertColor(XorColors(OrColors(XorColors(src, pat), dst), src));
			break;
		case RasterOperation.SSDXPDXAX:
			result = XorColors(AndColors(XorColors(dst, pat), XorColors(dst, src)), src);
			break;
		case RasterOperation.PDSANAN:
			result = InvertColor(AndColors(InvertColor(AndColors(src, dst)), pat));
			break;
		case RasterOperation.PDSXNA:
			result = AndColors(InvertColor(XorColors(src, dst)), pat);
			break;
		case RasterOperation.SDPSNOAXN:
			result = InvertColor(XorColors(AndColors(OrColors(InvertColor(src), pat), dst), src));
			break;
		case RasterOperation.DPSDPOAXX:
			result = XorColors(XorColors(AndColors(OrColors(pat, dst), src), pat), dst);
			break;
		case RasterOperation.SPDAXN:
			result = InvertColor(XorColors(AndColors(dst, pat), src));
			break;
		case RasterOperation.PSDPSOAXX:
			result = XorColors(XorColors(AndColors(OrColors(src, pat), dst), src), pat);
			break;
		case RasterOperation.DPSAXN:
			result = InvertColor(XorColors(AndColors(src, pat), dst));
			break;
		case RasterOperation.DPSXX:
			result = XorColors(XorColors(src, pat), dst);
			break;
		case RasterOperation.PSDPSONOXX:
			result = XorColors(XorColors(OrColors(InvertColor(OrColors(src, pat)), dst), src), pat);
			break;
		case RasterOperation.SDPSONOXN:
			result = InvertColor(XorColors(OrColors(InvertColor(OrColors(src, pat)), dst), src));
			break;
		case RasterOperation.DSXN:
			result = InvertColor(XorColors(src, dst));
			break;
		case RasterOperation.DPSNAX:
			result = XorColors(AndColors(InvertColor(src), pat), dst);
			break;
		case RasterOperation.SDPSOAXN:
			result = InvertColor(XorColors(AndColors(OrColors(src, pat), dst), src));
			break;
		case RasterOperation.SPDNAX:
			result = XorColors(AndColors(InvertColor(dst), pat), src);
			break;
		case RasterOperation.DSPDOAXN:
			result = InvertColor(XorColors(AndColors(OrColors(dst, pat), src), dst));
			break;
		case RasterOperation.DSPDSAOXX:
			result = XorColors(XorColors(OrColors(AndColors(src, dst), pat), src), dst);
			break;
		case RasterOperation.PDSXAN:
			result = InvertColor(AndColors(XorColors(src, dst), pat));
			break;
		case RasterOperation.DPA:
			result = AndColors(pat, dst);
			break;
		case RasterOperation.PDSPNAOXN:
			result = InvertColor(XorColors(OrColors(AndColors(InvertColor(pat), src), dst), pat));
			break;
		case RasterOperation.DPSNOA:
			result = AndColors(OrColors(InvertColor(src), pat), dst);
			break;
		case RasterOperation.DPSDXOXN:
			result = InvertColor(XorColors(OrColors(XorColors(dst, src), pat), dst));
			break;
		case RasterOperation.PDSPONOXN:
			result = InvertColor(XorColors(OrColors(InvertColor(OrColors(pat, src)), dst), pat));
			break;
		case RasterOperation.PDXN:
			result = InvertColor(XorColors(dst, pat));
			break;
		case RasterOperation.DSPNAX:
			result = XorColors(AndColors(InvertColor(pat), src), dst);
			break;
		case RasterOperation.PDSPOAXN:
			result = InvertColor(XorColors(AndColors(OrColors(pat, src), dst), pat));
			break;
		case RasterOperation.DPSOA:
			result = AndColors(OrColors(src, pat), dst);
			break;
		case RasterOperation.DPSOXN:
			result = InvertColor(XorColors(OrColors(src, pat), dst));
			break;
		// Explicit identity; it returns the same value the initial assignment would.
		case RasterOperation.D:
			result = dst;
			break;
		// Reads as D P S o n o: OR S with P, negate, then OR with D.
		case RasterOperation.DPSONO:
			result = OrColors(InvertColor(OrColors(src, pat)), dst);
			break;
		case RasterOperation.SPDSXAX:
			result = XorColors(AndColors(XorColors(src, dst), pat), src);
			break;
		case RasterOperation.DPSDAOXN:
			result = InvertColor(XorColors(OrColors(AndColors(dst, src), pat), dst));
			break;
		case RasterOperation.DSPNAO:
			result = OrColors(AndColors(InvertColor(pat), src), dst);
			break;
		case RasterOperation.DPNO:
			result = OrColors(InvertColor(pat), dst);
			break;
		case RasterOperation.PDSNOA:
			result = AndColors(OrColors(InvertColor(src), dst), pat);
			break;
		case RasterOperation.PDSPXOXN:
			result = InvertColor(XorColors(OrColors(XorColors(pat, src), dst), pat));
			break;
		case RasterOperation.SSPXDSXOX:
			result = XorColors(OrColors(XorColors(src, dst), XorColors(pat, src)), src);
			break;
		case RasterOperation.SDPANAN:
			result = InvertColor(AndColors(InvertColor(AndColors(pat, dst)), src));
			break;
		case RasterOperation.PSDNAX:
			result = XorColors(AndColors(InvertColor(dst), src), pat);
			break;
		case RasterOperation.DPSDOAXN:
			result = InvertColor(XorColors(AndColors(OrColors(dst, src), pat), dst));
			break;
		case RasterOperation.DPSDPAOXX:
			result = XorColors(XorColors(OrColors(AndColors(pat, dst), src), pat), dst);
			break;
		case RasterOperation.SDPXAN:
			result = InvertColor(AndColors(XorColors(pat, dst), src));
			break;
		case RasterOperation.PSDPXAX:
			result = XorColors(AndColors(XorColors(pat, dst), src), pat);
			break;
		case RasterOperation.DSPDAOXN:
			result = InvertColor(XorColors(OrColors(AndColors(dst, pat), src), dst));
			break;
		case RasterOperation.DPSNAO:
			result = OrColors(AndColors(InvertColor(src), pat), dst);
			break;
		// OR of the inverted source with the destination. A partially transparent src is scaled
		// and made opaque by the inversion before the OR.
		case RasterOperation.MERGEPAINT:
			result = OrColors(InvertColor(src), dst);
			break;
		case RasterOperation.SPDSANAX:
			result = XorColors(AndColors(InvertColor(AndColors(src, dst)), pat), src);
			break;
		case RasterOperation.SDXPDXAN:
			result = InvertColor(AndColors(XorColors(dst, pat), XorColors(dst, src)));
			break;
		case RasterOperation.DPSXO:
			result = OrColors(XorColors(src, pat), dst);
			break;
		case RasterOperation.DPSANO:
			result = OrColors(InvertColor(AndColors(src, pat)), dst);
			break;
		// Only source and pattern take part; dst is ignored.
		case RasterOperation.MERGECOPY:
			result = AndColors(src, pat);
			break;
		case RasterOperation.SPDSNAOXN:
			result = InvertColor(XorColors(OrColors(AndColors(InvertColor(src), dst), pat), src));
			break;
		case RasterOperation.SPDSONOXN:
			result = InvertColor(XorColors(OrColors(InvertColor(OrColors(src, dst)), pat), src));
			break;
		case RasterOperation.PSXN:
			result = InvertColor(XorColors(src, pat));
			break;
		case RasterOperation.SPDNOA:
			result = AndColors(OrColors(InvertColor(dst), pat), src);
			break;
		case RasterOperation.SPDSXOXN:
			result = InvertColor(XorColors(OrColors(XorColors(src, dst), pat), src));
			break;
		case RasterOperation.SDPNAX:
			result = XorColors(AndColors(InvertColor(pat), dst), src);
			break;
		case RasterOperation.PSDPOAXN:
			result = InvertColor(XorColors(AndColors(OrColors(pat, dst), src), pat));
			break;
		case RasterOperation.SDPOA:
			result = AndColors(OrColors(pat, dst), src);
			break;
		case RasterOperation.SPDOXN:
			result = InvertColor(XorColors(OrColors(dst, pat), src));
			break;
		case RasterOperation.DPSDXAX:
			result = XorColors(AndColors(XorColors(dst, src), pat), dst);
			break;
		case RasterOperation.SPDSAOXN:
			result = InvertColor(XorColors(OrColors(AndColors(src, dst), pat), src));
			break;
		// Returns src untouched, so partial alpha survives here, unlike in cases that pass src
		// through InvertColor or through the mixed-alpha path of AndColors.
		case RasterOperation.SRCCOPY:
			result = src;
			break;
		case RasterOperation.SDPONO:
			result = OrColors(InvertColor(OrColors(pat, dst)), src);
			break;
		case RasterOperation.SDPNAO:
			result = OrColors(AndColors(InvertColor(pat), dst), src);
			break;
		case RasterOperation.SPNO:
			result = OrColors(InvertColor(pat), src);
			break;
		case RasterOperation.PSDNOA:
			result = AndColors(OrColors(InvertColor(dst), src), pat);
			break;
		case RasterOperation.PSDPXOXN:
			result = InvertColor(XorColors(OrColors(XorColors(pat, dst), src), pat));
			break;
		case RasterOperation.PDSNAX:
			result = XorColors(AndColors(InvertColor(src), dst), pat);
			break;
		case RasterOperation.SPDSOAXN:
			result = InvertColor(XorColors(AndColors(OrColors(src, dst), pat), src));
			break;
		case RasterOperation.SSPXPDXAX:
			result = XorColors(AndColors(XorColors(dst, pat), XorColors(pat, src)), src);
			break;
		case RasterOperation.DPSANAN:
			result = InvertColor(AndColors(InvertColor(AndColors(src, pat)), dst));
			break;
		case RasterOperation.PSDPSAOXX:
			result = XorColors(XorColors(OrColors(AndColors(src, pat), dst), src), pat);
			break;
		case RasterOperation.DPSXAN:
			result = InvertColor(AndColors(XorColors(src, pat), dst));
			break;
		case RasterOperation.PDSPXAX:
			result = XorColors(AndColors(XorColors(pat, src), dst), pat);
			break;
		case RasterOperation.SDPSAOXN:
			result = InvertColor(XorColors(OrColors(AndColors(src, pat), dst), src));
			break;
		case RasterOperation.DPSDANAX:
			result = XorColors(AndColors(InvertColor(AndColors(dst, src)), pat), dst);
			break;
		case RasterOperation.SPXDSXAN:
			result = InvertColor(AndColors(XorColors(src, dst), XorColors(pat, src)));
			break;
		case RasterOperation.SPDNAO:
			result = OrColors(AndColors(InvertColor(dst), pat), src);
			break;
		case RasterOperation.SDNO:
			result = OrColors(InvertColor(dst), src);
			break;
		case RasterOperation.SDPXO:
			result = OrColors(XorColors(pat, dst), src);
			break;
		case RasterOperation.SDPANO:
			result = OrColors(InvertColor(AndColors(pat, dst)), src);
			break;
		case RasterOperation.PDSOA:
			result = AndColors(OrColors(src, dst), pat);
			break;
		case RasterOperation.PDSOXN:
			result = InvertColor(XorColors(OrColors(src, dst), pat));
			break;
		case RasterOperation.DSPDXAX:
			result = XorColors(AndColors(XorColors(dst, pat), src), dst);
			break;
		case RasterOperation.PSDPAOXN:
			result = InvertColor(XorColors(OrColors(AndColors(pat, dst), src), pat));
			break;
		case RasterOperation.SDPSXAX:
			result = XorColors(AndColors(XorColors(src, pat), dst), src);
			break;
		case RasterOperation.PDSPAOXN:
			result = InvertColor(XorColors(OrColors(AndColors(pat, src), dst), pat));
			break;
		case RasterOperation.SDPSANAX:
			result = XorColors(AndColors(InvertColor(AndColors(src, pat)), dst), src);
			break;
		case RasterOperation.SPXPDXAN:
			result = InvertColor(AndColors(XorColors(dst, pat), XorColors(pat, src)));
			break;
		case RasterOperation.SSPXDSXAX:
			result = XorColors(AndColors(XorColors(src, dst), XorColors(pat, src)), src);
			break;
		case RasterOperation.DSPDSANAXXN:
			result = InvertColor(XorColors(XorColors(AndColors(InvertColor(AndColors(src, dst)), pat), src), dst));
			break;
		case RasterOperation.DPSAO:
			result = OrColors(AndColors(src, pat), dst);
			break;
		case RasterOperation.DPSXNO:
			result = OrColors(InvertColor(XorColors(src, pat)), dst);
			break;
		case RasterOperation.SDPAO:
			result = OrColors(AndColors(pat, dst), src);
			break;
		case RasterOperation.SDPXNO:
			result = OrColors(InvertColor(XorColors(pat, dst)), src);
			break;
		// Two transparent inputs give 0, and 0 with 0xFF000000 also gives 0; otherwise the result
		// is the plain bitwise OR.
		case RasterOperation.SRCPAINT:
			result = OrColors(src, dst);
			break;
		case RasterOperation.SDPNOO:
			result = OrColors(OrColors(InvertColor(pat), dst), src);
			break;
		// Returns the pattern unchanged, without the alpha rules applied.
		case RasterOperation.PATCOPY:
			result = pat;
			break;
		case RasterOperation.PDSONO:
			result = OrColors(InvertColor(OrColors(src, dst)), pat);
			break;
		case RasterOperation.PDSNAO:
			result = OrColors(AndColors(InvertColor(src), dst), pat);
			break;
		case RasterOperation.PSNO:
			result = OrColors(InvertColor(src), pat);
			break;
		case RasterOperation.PSDNAO:
			result = OrColors(AndColors(InvertColor(dst), src), pat);
			break;
		case RasterOperation.PDNO:
			result = OrColors(InvertColor(dst), pat);
			break;
		case RasterOperation.PDSXO:
			result = OrColors(XorColors(src, dst), pat);
			break;
		case RasterOperation.PDSANO:
			result = OrColors(InvertColor(AndColors(src, dst)), pat);
			break;
		case RasterOperation.PDSAO:
			result = OrColors(AndColors(src, dst), pat);
			break;
		case RasterOperation.PDSXNO:
			result = OrColors(InvertColor(XorColors(src, dst)), pat);
			break;
		case RasterOperation.DPO:
			result = OrColors(pat, dst);
			break;
		// Reads as P D S n o o: negate S, OR it with P, then OR with D; the code's operand order
		// differs, but OR is symmetric.
		case RasterOperation.PATPAINT:
			result = OrColors(OrColors(InvertColor(src), pat), dst);
			break;
		case RasterOperation.PSO:
			result = OrColors(src, pat);
			break;
		case RasterOperation.PSDNOO:
			result = OrColors(OrColors(InvertColor(dst), src), pat);
			break;
		// OR of all three inputs. OrColors applies its transparency rules at each of the two
		// steps, not once over all three values.
		case RasterOperation.DPSOO:
			result = OrColors(OrColors(src, pat), dst);
			break;
		}
		// The result comes either from a matched case or from the dst default set before the
		// switch.
		return result;
	}
}
