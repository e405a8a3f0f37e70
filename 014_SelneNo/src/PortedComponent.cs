using System;
using System.IO;
using System.Reflection;

[ManuallyPorted("This was manually ported some time ago. Keep as is for now.")]
internal sealed class PortedComponent
{
    /// <summary>
    /// Its behaviour runs through a resource-loaded invoker. The constructor, and each Trace
    /// overload, pass this instance and an opaque key to it. The ready flag is only stored and read
    /// back here.
    /// </summary>
    public PortedComponent()
    {
        Initialize();
    }

    public bool IsReady()
    {
        return ready;
    }

    public void SetReady(bool value)
    {
        ready = value;
    }

    public void Trace(String value)
    {
        object[] args = new object[] { this, value };
        // GetCallingAssembly gives the assembly of the method that called Trace, and it is
        // forwarded to the invoker as caller information.
        object[] callers = new object[] { Assembly.GetCallingAssembly() };
        Resources.GetInvoker().InvokeWithCallers(Resources.OpenResource(), "%l6%\"1,CWM", args, null, null, callers);
    }

    public void Trace(Stream stream)
    {
        object[] args = new object[] { this, stream };
        Resources.GetInvoker().Invoke(Resources.OpenResource(), "=Yhll1,CWN", args);
    }

    private void Initialize()
    {
        object[] args = new object[] { this };
        // Runs from the constructor, so the invoker call happens before any other member can be
        // used.
        Resources.GetInvoker().Invoke(Resources.OpenResource(), "XYVdk1,CWK", args);
    }

    #region Fields

    bool ready = false;

    #endregion
}
