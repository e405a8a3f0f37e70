/*
 * Passes its work to the shared script engine along with the resource stream. Construction sends
 * the new instance through Initialize, and each Report overload sends the instance together with a
 * message or a stream. The enabled flag is held in a field with a getter and a setter.
 */
using System.IO;
using System.Reflection;

[PortingNote("This was manually ported some time ago. Keep as is for now.")]
internal sealed class StateReporter
{
    private bool enabled;

    public StateReporter()
    {
        Initialize();
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public void Report(string message)
    {
        object[] arguments = new object[2];
        arguments[0] = this;
        arguments[1] = message;
        object[] context = new object[1];
        // GetCallingAssembly yields the assembly of the method that called Report, and it is
        // passed as context next to the arguments.
        context[0] = global::System.Reflection.Assembly.GetCallingAssembly();
        ScriptResourceLoader.GetSharedEngine().nte(ScriptResourceLoader.GetResourceStream(), "<5l_l`5T_6", arguments, null, null!, context);
    }

    public void Report(global::System.IO.Stream stream)
    {
        object[] arguments = new object[2];
        arguments[0] = this;
        arguments[1] = stream;
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), string.Empty, arguments);
    }

    private void Initialize()
    {
        object[] arguments = new object[1];
        arguments[0] = this;
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), string.Empty, arguments);
    }
}
