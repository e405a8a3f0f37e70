/// <summary>
/// Marks the formatting and size records that a comparison change carries.
/// </summary>
internal interface ComparisonStateBase
{
}
