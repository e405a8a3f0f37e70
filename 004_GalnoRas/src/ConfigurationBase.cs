/// <summary>
/// Abstract base whose subclasses report a format version as a single byte.
/// </summary>
internal abstract class ConfigurationBase
{
	public abstract byte GetFormatVersion();
}
