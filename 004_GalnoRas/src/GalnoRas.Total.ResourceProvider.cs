/*
 * Each operation is forwarded to ResourceLoader5's invoker, which receives the loader's data
 * stream, a fixed identifier string and the arguments packed into an object array. Instance
 * operations put this first in the array, so the invoked code can reach the fields declared here;
 * static operations pass only their parameters. Methods that return a result go through
 * InvokeFunction and cast its return value, and the rest use Invoke. The static constructor makes
 * one such call, and the public constructor runs Initialize.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Reflection;

internal sealed class ResourceProvider
{
    /// <summary>
    /// An immutable pair of strings whose two values are set only by the constructor.
    /// </summary>
    internal struct ResourceKeyPair
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string Key;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string Value;

        internal ResourceKeyPair(string s, string t)
        {
            Key = s;
            Value = t;
        }
    }

    internal int flags;

    internal readonly ProductDescriptor product;

    internal string[] names;

    internal string resourceKey;

    internal DateTime createdUtc;

    internal DateTime modifiedUtc;

    internal ResourceState current;

    internal static ResourceProvider instance;

    internal static readonly ResourceKeyPair[] keyPairs;

    static ResourceProvider()
    {
        // This runs once, when the type is first used. If it throws, later uses of the type fail
        // with TypeInitializationException.
        ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetDataStream(), "eX`>(R@'IN", null);
    }

    public ResourceProvider()
    {
        Initialize();
    }

    internal void Load(string name, Assembly assembly, string key)
    {
        // The arguments are positional, and the invoked code sees them in array order, so they
        // must not be reordered.
        object[] arg = new object[4] { this, name, assembly, key };
        ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetDataStream(), "m%'c?R@'I?", arg);
    }

    internal void Load(Stream stream, string key)
    {
        object[] arg = new object[3] { this, stream, key };
        ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetDataStream(), "=e;7WR@'J3", arg);
    }

    internal static ResourceState GetDefault()
    {
        // The result is cast directly, so anything other than a ResourceState or null throws
        // InvalidCastException.
        return (ResourceState)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetDataStream(), ")kN[nR@'JI", null);
    }

    internal static ResourceState GetCurrent()
    {
        return (ResourceState)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetDataStream(), "e\"32'R@'J;", null);
    }

    private bool IsKnown(string name)
    {
        object[] arg = new object[2] { this, name };
        // Unboxing to bool throws if the invoked function returns null or a value that is not a
        // bool.
        return (bool)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetDataStream(), ",G(O!R@'JA", arg);
    }

    internal bool TryLoad(Stream stream)
    {
        object[] arg = new object[2] { this, stream };
        return (bool)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetDataStream(), "a.AopR@'Jh", arg);
    }

    internal int Check(Stream stream)
    {
        object[] arg = new object[2] { this, stream };
        // The same unboxing rule applies here for an int result.
        return (int)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetDataStream(), ",+bEuR@'K6", arg);
    }

    internal static string Normalize(string value)
    {
        object[] arg = new object[1] { value };
        return (string)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetDataStream(), "-_?s%R@'K:", arg);
    }

    internal static bool Compare(string first, string second, int mode)
    {
        object[] arg = new object[3] { first, second, mode };
        return (bool)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetDataStream(), "URn*LR@'K0", arg);
    }

    private static Stream OpenResource(string name, Assembly assembly)
    {
        object[] arg = new object[2] { name, assembly };
        return (Stream)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetDataStream(), "0V4o.R@'K,", arg);
    }

    private static string FindResourceName(string name, Assembly assembly)
    {
        object[] arg = new object[2] { name, assembly };
        return (string)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetDataStream(), "Y+D8WR@'H\\", arg);
    }

    private static string GetAssemblyName(Assembly assembly)
    {
        object[] arg = new object[1] { assembly };
        return (string)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetDataStream(), "?Cmd\\R@'H\\", arg);
    }

    /// <summary>
    /// This overload differs from the other OpenResource only in parameter order, and each maps to
    /// its own identifier, so the two overloads call different code.
    /// </summary>
    private static Stream OpenResource(Assembly assembly, string name)
    {
        object[] arg = new object[2] { assembly, name };
        return (Stream)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetDataStream(), "-(^a#R@'H]", arg);
    }

    internal static Hashtable ParseEntries(string text, int count)
    {
        object[] arg = new object[2] { text, count };
        // text and count are forwarded unchanged, and the result is cast to Hashtable.
        return (Hashtable)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetDataStream(), "2P-P4R@'H`", arg);
    }

    private void Initialize()
    {
        object[] arg = new object[1] { this };
        ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetDataStream(), "Jt8O*R@'IM", arg);
    }
}
