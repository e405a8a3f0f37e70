/// <summary>
/// Marks the style records of compared diagram shapes; their properties are compared by reflection.
/// </summary>
internal interface ComparisonStyle2
{
}
