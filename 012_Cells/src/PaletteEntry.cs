/// <summary>
/// Maps an int index to a CellColor.
/// </summary>
internal sealed class PaletteEntry
{ internal PaletteEntry() { } internal int Index; internal CellColor Color; }
