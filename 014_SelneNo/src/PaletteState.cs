using Newtonsoft.Json;

/// <summary>
/// Serializable state with a mode, an entry map and an element.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class PaletteState
{
    //The mode.
    [JsonProperty]
	private int mode;
    //The entry map.
    [JsonProperty]
	private SortEntry[] map;
    //The element.
    [JsonProperty]
	private int element;
    /// <summary>
    /// Initializes a new instance of the <see cref="PaletteState"/> class.
    /// </summary>
    /// <param name="mode">The mode.</param>
    /// <param name="map">The entry map.</param>
    /// <param name="element">The element.</param>
    public PaletteState(int mode, SortEntry[] map, int element)
    {
        // Only the three JsonProperty fields are serialized (opt-in), private ones included. The
        // map array is stored by reference.
        this.mode = mode;
        this.map = map;
        this.element = element;
    }
}
