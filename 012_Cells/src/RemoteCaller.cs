/*
 * Each method forwards a call through the invoker and stream obtained from RemoteBridge, passing a
 * method identifier and an argument array. Instance methods put this instance first in that array,
 * and static methods pass null. The returned object is unboxed to decimal, string or bool, so a
 * result of another type throws on the cast.
 */
using System.IO;
[RemoteType]
internal sealed class RemoteCaller
{
    public void WriteEntry(string name, string value)
    {
        object[] args = new object[3];
        args[0] = this;
        args[1] = name;
        args[2] = value;
        RemoteInvoker invoker = RemoteBridge.GetInvoker();
        Stream stream = RemoteBridge.GetStream();
        // The identifier is passed as a literal string, while the other methods look theirs up in
        // StringTable.
        invoker.Invoke(stream, "hO^:.S!ob'", args);
    }
    public static decimal ReadAmount()
    {
        return (decimal)RemoteBridge.GetInvoker().Call(RemoteBridge.GetStream(), StringTable.GetString(-1670086899), null);
    }
    public static decimal ReadLimit()
    {
        return (decimal)RemoteBridge.GetInvoker().Call(RemoteBridge.GetStream(), StringTable.GetString(-1670091043), null);
    }
    public string ReadLabel()
    {
        RemoteInvoker invoker = RemoteBridge.GetInvoker();
        object[] args = new object[1];
        args[0] = this;
        return (string)invoker.Call(RemoteBridge.GetStream(), StringTable.GetString(-1670086862), args);
    }
    public static bool ReadFlag()
    {
        return (bool)RemoteBridge.GetInvoker().Call(RemoteBridge.GetStream(), StringTable.GetString(-1670086843), null);
    }
}
