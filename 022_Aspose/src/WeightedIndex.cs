/// <summary>
/// Pairs an integer index with a double weight in public mutable fields.
/// </summary>
internal sealed class WeightedIndex
{ public int index; public double weight; public WeightedIndex() { } }
