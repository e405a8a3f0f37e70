/*
 * Packs trace arguments into an object array and forwards them to a BridgeInvoker from
 * Resources.CreateInvoker, along with a stream from Resources.OpenResource and a fixed key string;
 * each overload passes its own key.
 */
using System.IO;

internal sealed class TraceWriter
{
    private static readonly byte[] payload;
    private static readonly object state;

    internal static void WriteTrace(object a, bool b, string c, float g, int l, int m, string n, int o, int p)
    {
        // Array slots follow the parameter order, and the bool, float and int values are boxed
        // into them.
        object[] arr = new object[9];
        arr[0] = a;
        arr[1] = b;
        arr[2] = c;
        arr[3] = g;
        arr[4] = l;
        arr[5] = m;
        arr[6] = n;
        arr[7] = o;
        arr[8] = p;
        BridgeInvoker invoker = Resources.CreateInvoker();
        Stream resource = Resources.OpenResource();
        var key = "C,7\\(1,CVa";
        invoker.Invoke(resource, key, arr);
    }

    internal static void WriteTrace(bool value)
    {
        object[] arr = new object[1];
        arr[0] = value;
        BridgeInvoker invoker = Resources.CreateInvoker();
        Stream resource = Resources.OpenResource();
        var key = "#;\\1o1,CVf";
        invoker.Invoke(resource, key, arr);
    }
}
