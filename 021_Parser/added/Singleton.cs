/// <summary>
/// One shared instance of T, made on first use.
/// </summary>
internal class Singleton<T> where T : class, new()
{
    private static T instance;

    private static readonly object sync = new object();

    public static T GetInstance()
    {
        lock (sync)
        {
            if (instance == null)
            {
                instance = new T();
            }

            return instance;
        }
    }
}
