/// <summary>
/// Holds the progression-order values and reference-grid bounds of one tile. Every numeric field
/// starts at uint.MaxValue, so a field still at that value has not been assigned. Check for it
/// before using a field as a count or a bound.
/// </summary>
internal sealed class TileProgressionInfo
{
    #region "COD and COC markers"

    /// <summary>
    /// Arithmetic on an unassigned field wraps without an error: uint.MaxValue + 1 gives 0 in
    /// unchecked code.
    /// </summary>
    private uint resNumStart = uint.MaxValue;

    private uint comNumStart = uint.MaxValue;

    /// <summary>
    /// Number of layers for the progression order.
    /// </summary>
    private uint layerNumEnd = uint.MaxValue;

    /// <summary>
    /// Number of resolution for the progression order.
    /// </summary>
    private uint resolutionNumEnd = uint.MaxValue;

    /// <summary>
    /// Number of components for the progression order.
    /// </summary>
    private uint componentNumEnd = uint.MaxValue;

    /// <summary>
    /// Initial layer of the progression order.
    /// </summary>
    private uint layerNumStart = uint.MaxValue;

    private uint precinctNumStart = uint.MaxValue;

    private uint precinctNumEnd = uint.MaxValue;

    /// <summary>
    /// The style of progression.
    /// </summary>
    private ScanMode progression = ScanMode.ciin();

    private ScanMode progression1 = ScanMode.ciin();

    /// <summary>
    /// Null until assigned.
    /// </summary>
    private string progressionOrder = null;

    #endregion

    #region "Tile parameters"

    /// <summary>
    /// Current tile.
    /// </summary>
    private uint tileNumber = uint.MaxValue;

    /// <summary>
    /// Horizontal offset from the origin of the reference grid to the left side of the tile.
    /// </summary>
    private uint tx0 = uint.MaxValue;

    /// <summary>
    /// Horizontal offset from the origin of the reference grid to the right side of the tile.
    /// </summary>
    private uint tx1 = uint.MaxValue;

    /// <summary>
    /// Vertical offset from the origin of the reference grid to the top side of the tile.
    /// </summary>
    private uint ty0 = uint.MaxValue;

    /// <summary>
    /// Vertical offset from the origin of the reference grid to the bottom side of the tile.
    /// </summary>
    private uint ty1 = uint.MaxValue;

    #endregion

    /// <summary>
    /// The properties do no validation. Any value, including uint.MaxValue, is stored as given.
    /// </summary>
    public uint ResNumStart { get { return this.resNumStart; } set { this.resNumStart = value; } }

    public uint ComNumStart { get { return this.comNumStart; } set { this.comNumStart = value; } }

    public uint LayerNumEnd { get { return this.layerNumEnd; } set { this.layerNumEnd = value; } }

    public uint ResolutionNumEnd { get { return this.resolutionNumEnd; } set { this.resolutionNumEnd = value; } }

    public uint ComponentNumEnd { get { return this.componentNumEnd; } set { this.componentNumEnd = value; } }

    public uint LayerNumStart { get { return this.layerNumStart; } set { this.layerNumStart = value; } }

    public uint PrecinctNumStart { get { return this.precinctNumStart; } set { this.precinctNumStart = value; } }

    public uint PrecinctNumEnd { get { return this.precinctNumEnd; } set { this.precinctNumEnd = value; } }

    public ScanMode Progression { get { return this.progression; } set { this.progression = value; } }

    public ScanMode Progression1 { get { return this.progression1; } set { this.progression1 = value; } }

    public string ProgressionOrder { get { return this.progressionOrder; } set { this.progressionOrder = value; } }

    public uint TileNumber { get { return this.tileNumber; } set { this.tileNumber = value; } }

    public uint Tx0 { get { return this.tx0; } set { this.tx0 = value; } }

    public uint Tx1 { get { return this.tx1; } set { this.tx1 = value; } }

    public uint Ty0 { get { return this.ty0; } set { this.ty0 = value; } }

    public uint Ty1 { get { return this.ty1; } set { this.ty1 = value; } }
}
