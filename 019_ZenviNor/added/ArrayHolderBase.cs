/// <summary>
/// Base of the records that hold an array of values.
/// </summary>
internal abstract class ArrayHolderBase
{
}
