/// <summary>
/// Generic sink that accepts one item of type T per call.
/// </summary>
internal interface IConsumer<T>
{
	void Accept(T item);
}
