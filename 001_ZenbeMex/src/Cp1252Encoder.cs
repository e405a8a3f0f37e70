/*
 * Remaps character codes for output. A static table pairs 27 code points with values 61568 to
 * 61599, which is 61440 plus a byte from 128 to 159. ProcessPage emits the table value when the
 * lookup passes the evhg check. Otherwise it emits the code's low byte and that byte plus 61440,
 * each only when it differs from the input.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Math;
using ZenbeMex.Settings;

internal sealed class Cp1252Encoder : PageProcessor
{
	/// <summary>
	/// Built once in the static constructor and only read afterwards, so every instance shares it.
	/// </summary>
	private static readonly ChangeCounter symbolMap;

	static Cp1252Encoder()
	{
		symbolMap = new ChangeCounter();
		symbolMap.evha(8364, 61568);
		symbolMap.evha(8218, 61570);
		symbolMap.evha(402, 61571);
		symbolMap.evha(8222, 61572);
		symbolMap.evha(8230, 61573);
		symbolMap.evha(8224, 61574);
		symbolMap.evha(8225, 61575);
		symbolMap.evha(710, 61576);
		symbolMap.evha(8240, 61577);
		symbolMap.evha(352, 61578);
		symbolMap.evha(8249, 61579);
		symbolMap.evha(338, 61580);
		symbolMap.evha(381, 61582);
		symbolMap.evha(8216, 61585);
		symbolMap.evha(8217, 61586);
		symbolMap.evha(8220, 61587);
		symbolMap.evha(8221, 61588);
		symbolMap.evha(8226, 61589);
		symbolMap.evha(8211, 61590);
		symbolMap.evha(8212, 61591);
		symbolMap.evha(732, 61592);
		symbolMap.evha(8482, 61593);
		symbolMap.evha(353, 61594);
		symbolMap.evha(8250, 61595);
		symbolMap.evha(339, 61596);
		symbolMap.evha(382, 61598);
		symbolMap.evha(376, 61599);
	}

	public Cp1252Encoder()
	{
	}

	internal override void ProcessPage(int code, IndexList output)
	{
		// When the lookup passes the evhg check, the table value is the only output for this code.
		int mapped = Cp1252Encoder.symbolMap[code];
		if (!ChangeCounter.evhg(mapped))
		{
			output.djhr(mapped);
			return;
		}
		// Low bytes below 32 produce no output at all.
		int lowByte = code & 255;
		if (lowByte < 32)
		{
			return;
		}
		int symbolCode = lowByte + 61440;
		// Example: code 321 has low byte 65 and emits 65 and 61505. Code 65 emits only 61505, and
		// code 61505 emits only 65.
		if (lowByte != code)
		{
			output.djhr(lowByte);
		}
		if (symbolCode != code)
		{
			output.djhr(symbolCode);
		}
	}
}
