/// <summary>
/// Hands out one shared T per closed generic type, created by the nested holder's static
/// constructor on first access.
/// </summary>
internal class SingletonHolder<T> where T : class, new()
{
    public static T GetInstance()
    {
        return SingletonHolder<T>.InstanceHolder.Instance;
    }

    protected sealed class InstanceHolder
    {
        internal static readonly T Instance;

        static InstanceHolder() => SingletonHolder<T>.InstanceHolder.Instance = new T();
    }
}
