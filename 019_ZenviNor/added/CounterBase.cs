/// <summary>
/// Base of the small value records that hold counts, sizes and positions.
/// </summary>
internal abstract class CounterBase
{
}
