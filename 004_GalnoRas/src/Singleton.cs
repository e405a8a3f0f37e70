internal class Singleton<T0> where T0 : class, new()
{
    /// <summary>
    /// Singleton.
    /// </summary>
    /// <returns>Singleton instance.</returns>
    public static T0 Instance()
    {
        // The holder's empty static constructor delays creating the instance until this first
        // access; the runtime creates it once per T0.
        return InstanceHolder.instance;
    }

    /// <summary>
    /// Singleton internal holder.
    /// </summary>
    protected sealed class InstanceHolder
    {
        /// <summary>
        /// Singleton internal holder.
        /// </summary>
        internal static readonly T0 instance = new T0();

        #pragma warning disable CA1810 // Initialize reference type static fields inline
        /// <summary>
        /// Singleton internal holder.
        /// </summary>
        static InstanceHolder()
        {
        }
    }
}
