/*
 * Builds a 256-entry byte lookup table for a linear tone curve, where entry i is (int)(Slope*i +
 * Meet*255 + 0.5) clamped to 0..255. GetLookupTable rebuilds the table on every call, so changes
 * to Slope and Meet take effect at once.
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ToneCurve : IBinaryProvider
{
	[JsonProperty]
	public float Meet;

	[JsonProperty]
	public byte[] LutData;

	[JsonProperty]
	public float Slope;

	[SpecialName]
	public byte[] GetLookupTable()
	{
		BuildLookupTable();
		return LutData;
	}

	public ToneCurve(float slope, float meet)
	{
		Slope = slope;
		Meet = meet;
	}

	private void BuildLookupTable()
	{
		LutData = new byte[256];
		float num = Meet * 255.0f + 0.5f;
		for (int i = 0; i <= 255; i++)
		{
			int num2 = (int)(Slope * i + num);
			if (num2 < 0)
			{
				num2 = 0;
			}
			else if (num2 > 255)
			{
				num2 = 255;
			}
			LutData[i] = (byte)(0xFF & num2);
		}
	}
}
