/// <summary>
/// Three lifetimes numbered 0 to 2; Singleton (0) is the default.
/// </summary>
internal enum ServiceLifetime
{
	Singleton,
	Scoped,
	Transient
}
