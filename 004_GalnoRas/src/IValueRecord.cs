/// <summary>
/// Covariant, read-only holder of one value of type T.
/// </summary>
internal interface IValueRecord<out T>
{
	T Value { get; }
}
