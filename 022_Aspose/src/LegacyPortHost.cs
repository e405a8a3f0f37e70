/*
 * Holds a single ported flag and hands initialization and both load methods to
 * EmbeddedResourceHost's host instance. Each call passes the resource stream, a name string and an
 * argument array whose first element is this object, followed by the name or stream where one is
 * given.
 */
using System;
using System.IO;
using System.Reflection;

[PortingNote("This was manually ported some time ago. Keep as is for now.")]
internal sealed class LegacyPortHost
{
    private bool ported;

    public LegacyPortHost()
    {
        // Initialize runs inside the constructor, so the host invocation happens on every
        // construction.
        this.Initialize();
    }

    public bool IsPorted()
    {
        return this.ported;
    }

    public void SetPorted(bool value)
    {
        this.ported = value;
    }

    public void LoadPortedFromName(string name)
    {
        object[] arguments = new object[2];
        arguments[0] = this;
        arguments[1] = name;
        object[] context = new object[1];
        // GetCallingAssembly is evaluated inside LoadPortedFromName, so it yields the assembly of
        // whatever code called this method. It is passed as the extra context argument.
        context[0] = Assembly.GetCallingAssembly();
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "\\l;[/;c6J&", arguments, (Type[])null, (Type[])null, context);
    }

    public void LoadPortedFromStream(Stream stream)
    {
        object[] arguments = new object[2];
        arguments[0] = this;
        arguments[1] = stream;
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "", arguments);
    }

    private void Initialize()
    {
        object[] arguments = new object[1];
        arguments[0] = this;
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "", arguments);
    }
}
