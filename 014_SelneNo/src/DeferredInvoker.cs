/// <summary>
/// Holds a method together with its arguments and invokes it on demand.
/// </summary>
internal sealed class DeferredInvoker
{
    /// <summary>
    /// An arguments to the method.
    /// </summary>
    private readonly object[] args;

    /// <summary>
    /// To call.
    /// </summary>
    private readonly ArrayResultDelegate method;

    /// <summary>
    /// Initializes a new instance of the <see cref="DeferredInvoker"/> class.
    /// </summary>
    /// <param name="method">A method to call.</param>
    /// <param name="arguments">An arguments.</param>
    public DeferredInvoker(ArrayResultDelegate method, params object[] arguments)
    {
        this.method = method;
        this.args = arguments;
    }

    /// <summary>
    /// Invokes the method with the stored arguments.
    /// </summary>
    /// <returns>The result of the method.</returns>
    public FontDataHandle[] InvokeWithArguments()
    {
        return this.method(this.args);
    }

    /// <summary>
    /// Represents the method to invoke.
    /// </summary>
    /// <param name="parameters">The arguments.</param>
    /// <returns>The result of the method.</returns>
    public delegate FontDataHandle[] ArrayResultDelegate(params object[] parameters);
}
