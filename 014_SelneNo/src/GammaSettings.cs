/*
 * Holds a six-value double array and an integer. Json.NET serializes both from private fields,
 * since OptIn picks only the members marked JsonProperty.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class GammaSettings {
	[JsonProperty]
	private double[] gamm = { .45, 4.5, 0, 0, 0, 0 };
	[JsonProperty]
	private int output_color = 1;

	[JsonConstructor]
	public GammaSettings() {
	}

	public double[] Gamma() {
		return gamm;
	}

	public void Gamma(double[] value) {
		gamm = value;
	}

	public int OutputColor() {
		return output_color;
	}

	public void OutputColor(int value) {
		output_color = value;
	}
}
