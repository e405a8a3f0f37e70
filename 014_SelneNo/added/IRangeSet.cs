/// <summary>
/// Marks a range hint (a bounded range, a segment, a set of ranges); its users cast it to the concrete kind.
/// </summary>
internal interface IRangeSet
{
}
