/// <summary>
/// Adds an extension method that registers a callback and its state object on a cancellation token
/// and returns the registration.
/// </summary>
internal static class CancellationExtensions
{
    internal static global::System.Threading.CancellationTokenRegistration RegisterCallback(this global::System.Threading.CancellationToken d, global::System.Action<object> e, object x)
    {
        return d.Register(e, x);
    }
}
