/*
 * Each member hands its work to a BridgeInvoker from Resources rather than doing it here. Each
 * call packs its parameters into an object array, with the instance first for instance methods. It
 * opens a resource stream and passes stream, array and a fixed string to either Execute (no
 * result) or Evaluate (result cast to the declared return type). The string differs in every
 * method. The static constructor makes one such call before any other member can run. A separate
 * static field holds the instance set by SetCurrent and returned by GetCurrent.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;

internal sealed class AssemblyLoader
{
    /// <summary>
    /// Not read or written by any code shown here.
    /// </summary>
    private bool isInitialized;
    internal string[] Lines;
    internal string Text;
    internal DateTime CreatedUtc;
    internal DateTime UpdatedUtc;
    /// <summary>
    /// Not assigned by any code shown here.
    /// </summary>
    internal ResourceTable Table;
    /// <summary>
    /// Shared by every caller of SetCurrent and GetCurrent; there is no locking, so the last writer
    /// wins.
    /// </summary>
    private static AssemblyLoader current;
    internal static UniqueCollection<string> Names;
    internal static UniqueCollection<string> Values;
    /// <summary>
    /// Being static readonly, it can be assigned only during type initialization, and the static
    /// constructor shown assigns nothing directly.
    /// </summary>
    internal static readonly StringPair[] Entries;

    /// <summary>
    /// Runs once, before the first use of any member, so an exception thrown by Execute here
    /// surfaces as a TypeInitializationException on every later access to the type.
    /// </summary>
    static AssemblyLoader()
    {
        BridgeInvoker invoker = Resources.GetInvoker();
        Stream resource = Resources.OpenResource();
        invoker.Execute(resource, "aYG\\11,CU7", null);
    }

    /// <summary>
    /// The three Initialize overloads differ only in the arguments forwarded and the string passed,
    /// and each passes this so the invoked code can act on this instance.
    /// </summary>
    internal void Initialize(string name, Assembly assembly, bool flag)
    {
        object[] args = new object[] { this, name, assembly, flag };
        BridgeInvoker invoker = Resources.GetInvoker();
        Stream resource = Resources.OpenResource();
        invoker.Execute(resource, "\\M?!!1,CU9", args);
    }

    internal void Initialize(string name, Assembly assembly)
    {
        object[] args = new object[] { this, name, assembly };
        BridgeInvoker invoker = Resources.GetInvoker();
        Stream resource = Resources.OpenResource();
        invoker.Execute(resource, "fJ59@1,CU9", args);
    }

    internal static void Bootstrap()
    {
        BridgeInvoker invoker = Resources.GetInvoker();
        Stream resource = Resources.OpenResource();
        invoker.Execute(resource, "Ikii<1,CU9", null);
    }

    /// <summary>
    /// Evaluate's result is cast to Stream, so a null result comes back as null and a result of any
    /// other type throws InvalidCastException.
    /// </summary>
    private static Stream OpenStream(string name, Assembly assembly)
    {
        object[] args = new object[] { name, assembly };
        return (Stream) Resources.GetInvoker().Evaluate(Resources.OpenResource(), "))=$+1,CV%", args);
    }

    internal void Initialize(Stream stream)
    {
        object[] args = new object[] { this, stream };
        BridgeInvoker invoker = Resources.GetInvoker();
        Stream resource = Resources.OpenResource();
        invoker.Execute(resource, "VD9tc1,CU\\", args);
    }

    internal static ResourceTable LoadTable()
    {
        return (ResourceTable) Resources.GetInvoker().Evaluate(Resources.OpenResource(), "h(gfE1,CVf", null);
    }

    internal static ResourceTable LoadIndex()
    {
        return (ResourceTable) Resources.GetInvoker().Evaluate(Resources.OpenResource(), "H87<71,CVH", null);
    }

    /// <summary>
    /// Unboxing to bool throws NullReferenceException if Evaluate returns null, and
    /// InvalidCastException for a non-bool result; the same holds for the other bool-returning
    /// methods.
    /// </summary>
    internal bool Verify(Stream stream)
    {
        object[] args = new object[] { this, stream };
        return (bool) Resources.GetInvoker().Evaluate(Resources.OpenResource(), "RkcfX1,CVG", args);
    }

    internal static string ResolveString(string name)
    {
        object[] args = new object[] { name };
        return (string) Resources.GetInvoker().Evaluate(Resources.OpenResource(), "T/&5\\1,CV<", args);
    }

    /// <summary>
    /// The three AreEqual overloads are told apart only by parameter count and types, and each
    /// forwards its arguments in declared order.
    /// </summary>
    internal static bool AreEqual(string first, string second)
    {
        object[] args = new object[] { first, second };
        return (bool) Resources.GetInvoker().Evaluate(Resources.OpenResource(), "?SXGq1,CV;", args);
    }

    internal static bool AreEqual(string name, string first, string second)
    {
        object[] args = new object[] { name, first, second };
        return (bool) Resources.GetInvoker().Evaluate(Resources.OpenResource(), "eM8s=1,CWU", args);
    }

    internal static bool AreEqual(byte[] first, byte[] second, string name)
    {
        object[] args = new object[] { first, second, name };
        return (bool) Resources.GetInvoker().Evaluate(Resources.OpenResource(), "*\\oQ01,CWC", args);
    }

    private static Stream OpenStream(string name, Assembly assembly, bool flag)
    {
        object[] args = new object[] { name, assembly, flag };
        return (Stream) Resources.GetInvoker().Evaluate(Resources.OpenResource(), "5;G&Q1,CWM", args);
    }

    private static string ReadString(string name, Assembly assembly)
    {
        object[] args = new object[] { name, assembly };
        return (string) Resources.GetInvoker().Evaluate(Resources.OpenResource(), "N\\WFK1,CWN", args);
    }

    private static string ReadAssemblyString(Assembly assembly)
    {
        object[] args = new object[] { assembly };
        return (string) Resources.GetInvoker().Evaluate(Resources.OpenResource(), "G;;!41,CWQ", args);
    }

    private static Stream OpenResourceStream(Assembly assembly, string name)
    {
        object[] args = new object[] { assembly, name };
        return (Stream) Resources.GetInvoker().Evaluate(Resources.OpenResource(), "Y;.pl1,CWQ", args);
    }

    private static Stream OpenResourceStream(string name)
    {
        object[] args = new object[] { name };
        return (Stream) Resources.GetInvoker().Evaluate(Resources.OpenResource(), "6o$SV1,CWP", args);
    }

    internal static UniqueCollection<string> CreateStringSet(string first, string second)
    {
        object[] args = new object[] { first, second };
        return (UniqueCollection<string>) Resources.GetInvoker().Evaluate(Resources.OpenResource(), "kr(@U1,CWX", args);
    }

    private static System.Xml.XmlNodeList SelectNodes(string name)
    {
        object[] args = new object[] { name };
        return (System.Xml.XmlNodeList) Resources.GetInvoker().Evaluate(Resources.OpenResource(), "a#5b31,CWK", args);
    }

    internal static bool HasEntry(string name)
    {
        object[] args = new object[] { name };
        return (bool) Resources.GetInvoker().Evaluate(Resources.OpenResource(), "7lE1]1,CWJ", args);
    }

    /// <summary>
    /// Returns null until SetCurrent has been called.
    /// </summary>
    private static AssemblyLoader GetCurrent()
    {
        return current;
    }

    internal static void SetCurrent(AssemblyLoader loader)
    {
        current = loader;
    }

    /// <summary>
    /// An immutable key and value pair; both fields are readonly and set once in the constructor.
    /// </summary>
    internal struct StringPair
    {
        internal readonly string Key, Value;

        internal StringPair(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
