using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// Provides a base class for a color adjustment record.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal abstract class ColorAdjustment : BinaryPayload
{
    /// <summary>
    /// Newtonsoft runs this constructor before filling the properties present in the JSON, so JSON
    /// without Density or PreserveLuminosity keeps 100 and true.
    /// </summary>
    [JsonConstructor]
    protected ColorAdjustment()
    {
        this.PreserveLuminosity = true;
        this.Density = 100;
    }

    /// <summary>
    /// Gets the version.
    /// </summary>
    [JsonProperty]
    public abstract short Version { get; internal set; }

    /// <summary>
    /// Gets or sets the density.
    /// </summary>
    [JsonProperty]
    public int Density
    {
        get
        {
            return this.density;
        }
        set
        {
            this.density = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether preserve luminosity
    /// </summary>
    [JsonProperty]
    public bool PreserveLuminosity
    {
        get
        {
            return this.preserveLuminosity;
        }
        set
        {
            this.preserveLuminosity = value;
        }
    }

    /// <summary>
    /// Returns key of the type of structure
    /// </summary>
    /// <returns>int</returns>
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSecondCode()
    {
        // This key is fixed for every subclass, and GetFourthCode is likewise fixed at 4.
        return 1885890156;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFourthCode()
    {
        return 4;
    }

    public abstract Color GetColor();

    public abstract void SetColor(Color color);

    /// <summary>
    /// The backing fields carry no JsonProperty, so opt-in serialisation goes only through the
    /// properties.
    /// </summary>
    private int density;

    private bool preserveLuminosity;
}
