/*
 * Holds a 65536-entry float lookup table and a 3-by-4 float matrix as opt-in Json.NET fields, and
 * exposes both through getters and setters that hand out and store the array references
 * themselves, so a caller's later edits to an array show up here.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ColorProfileData
{
	[JsonProperty]
	private float[] cbrt;

	[JsonProperty]
	private float[,] pelviliaCam;

	[JsonConstructor]
	public ColorProfileData()
	{
		cbrt = new float[65536];
		pelviliaCam = new float[3, 4];
	}

	public float[] GetLookupTable()
	{
		return cbrt;
	}

	public void SetLookupTable(float[] value)
	{
		cbrt = value;
	}

	public float[,] GetPelviliaMatrix()
	{
		return pelviliaCam;
	}

	public void SetPelviliaMatrix(float[,] value)
	{
		pelviliaCam = value;
	}
}
