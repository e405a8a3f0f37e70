/// <summary>
/// Holds one eagerly created instance, returned by GetInstance, with bejt set to the default
/// ConversionMode.
/// </summary>
internal sealed class SharedSingleton : SingletonBase
{
	private static readonly SharedSingleton instance = new SharedSingleton();

	private SharedSingleton()
	{
		bejt = default(ConversionMode);
	}

	public static SharedSingleton GetInstance()
	{
		return instance;
	}
}
