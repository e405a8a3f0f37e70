using System;
using Newtonsoft.Json;

/// <summary>
/// Represents a power curve that builds a 256-entry lookup table.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class PowerCurve : IBinaryProvider
{
    /// <summary>
    /// Gets or sets the exponent (gamma). 
    /// </summary>
    /// <value>
    /// The exponent.
    /// </value>
    [JsonProperty]
    public Single Exponent;
    
    /// <summary>
    /// Gets or sets the lut data.
    /// </summary>
    /// <value>
    /// The lookup table.
    /// </value>
    [JsonProperty]
    public Byte[] LutData;
    
    /// <summary>
    /// Gets or sets the amplitude.
    /// </summary>
    /// <value>
    /// The amplitude.
    /// </value>
    [JsonProperty]
    public Single Amplitude;
    
    /// <summary>
    /// Gets or sets the offset.
    /// </summary>
    /// <value>
    /// The offset.
    /// </value>
    [JsonProperty]
    public Single Offset;

    /// <summary>
    /// Initializes a new instance of the <see cref="PowerCurve"/> class.
    /// </summary>
    /// <param name="amplitude">Shows the amplitude.</param>
    /// <param name="exponent">The exponent (gamma).</param>
    /// <param name="offset">Shows the offset.</param>
    public PowerCurve(Single amplitude, Single exponent, Single offset)
    {
        this.Amplitude = amplitude;
        this.Exponent = exponent;
        this.Offset = offset;
    }

    /// <summary>
    /// Builds and gets the lut data.
    /// </summary>
    public Byte[] GetLookupTable()
    {
        // The table is rebuilt on every call and replaces LutData. The returned array is that
        // field itself.
        this.GetLutData();
        return this.LutData;
    }
    
    /// <summary>
    /// Builds the LUT data.
    /// </summary>
    private void GetLutData()
    {
        this.LutData = new Byte[256];
        for (int i = 0; i <= 255; i++)
        {
            // Value is round(255 * (Amplitude * (i/255)^Exponent + Offset)), clamped to 0..255.
            // With amplitude 1, exponent 2 and offset 0, entry 128 is round(64.25) = 64.
            // Math.Round sends midpoints to the even neighbour.
            int x = (int)Math.Round(255d * (this.Amplitude * Math.Pow(i / 255f, this.Exponent) + this.Offset));
            if (x > 255)
            {
                x = 255;
            }
            else if (x < 0)
            {
                x = 0;
            }
            
            this.LutData[i] = (Byte)x;
        }
    }
}
