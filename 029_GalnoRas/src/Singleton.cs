/// <summary>
/// Gives one shared T for each closed generic type, created by the nested holder's static
/// constructor when Instance first touches it.
/// </summary>
internal class Singleton<T> where  T:class,new()
{
    internal Singleton()
    {
    }

        public static   T Instance ()
    {
        return Singleton <T>.InstanceHolder .Instance;
    }

    protected sealed   class InstanceHolder
    {
        internal static readonly T Instance;

        static InstanceHolder()
        {
            Instance = new T();
        }

        protected InstanceHolder()
        {
        }
    }
}
