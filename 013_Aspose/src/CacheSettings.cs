/// <summary>
/// Holds cache limits: a static maximum shared by all instances, and a per-instance current limit
/// copied from that maximum at construction, so later SetMaxLimit calls leave existing instances
/// unchanged. Capacity starts at 130.
/// </summary>
internal sealed class CacheSettings : ConfigBase
{
	private static int maxLimit = int.MaxValue;

	private int currentLimit = CacheSettings.maxLimit;

	private int capacity = 130;

	internal static int GetMaxLimit() => maxLimit;

	internal static void SetMaxLimit(int value) => maxLimit = value;

	public int GetCurrentLimit() => currentLimit;

	public void SetCurrentLimit(int value) => currentLimit = value;

	public int GetCapacity() => capacity;

	public void SetCapacity(int value) => capacity = value;
}
