/*
 * Holds one color profile: an illuminant code, a 4×4 calibration matrix and a 4×3 color matrix.
 * Json.NET serializes these three private fields because they are marked for opt-in serialization.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class DngColorProfile
{
    [JsonProperty]
    private ushort illuminant;

    [JsonProperty] 
    private float[,] calibration = new float[4, 4];

    [JsonProperty]
    private float[,] colormatrix = new float[4, 3];

    [JsonConstructorAttribute]
    public DngColorProfile() { }

	public ushort GetIlluminant()
	{
		return this.illuminant;
	}

	public void SetIlluminant(ushort illuminant)
	{
		this.illuminant = illuminant;
	}

	public float[,] GetCalibration()
	{
		return this.calibration;
	}

	/// <summary>
	/// The setters store the given array itself, so later changes to that array show through the
	/// getters.
	/// </summary>
	public void SetCalibration(float[,] calibration)
	{
		this.calibration = calibration;
	}

	public float[,] GetColorMatrix()
	{
		return this.colormatrix;
	}

	public void SetColorMatrix(float[,] colormatrix)
	{
		this.colormatrix = colormatrix;
	}

}
