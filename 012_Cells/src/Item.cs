/// <summary>
/// Records a position and whether it is valid.
/// </summary>
internal sealed class Item
{ internal Item() { } internal bool IsValid; internal int Position; }
