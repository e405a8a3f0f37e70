/// <summary>
/// Serves one shared T for each type argument, built by the nested holder's static constructor when
/// first requested.
/// </summary>
internal class LazySingleton<T> where T : class, new()
{
    protected sealed class InstanceHolder
    {
        internal static readonly T Instance;

        static InstanceHolder()
        {
            Instance = new T();
        }
    }

    public static T GetInstance()
    {
        return InstanceHolder.Instance;
    }
}
