/// <summary>
/// Exposes only a read-only IsInitial flag.
/// </summary>
internal interface ICssProperty
{
	bool IsInitial { get; }
}
