/// <summary>
/// Generic test of whether a key of type T matches.
/// </summary>
internal interface IPredicate<T>
{
	bool Matches(T key);
}
