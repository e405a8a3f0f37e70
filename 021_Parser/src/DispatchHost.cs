/*
 * Routes every operation through the license engine's dispatcher. Each method packs its inputs
 * into an object array, with the host itself first for instance methods, and passes the array to
 * Invoke or InvokeWithResult along with LicenseEngineProvider.GetStream() and a fixed key string.
 * Value-returning methods cast the dispatcher's result to their declared type, so all behaviour
 * lives in the engine. The static constructor makes one dispatcher call before the type is first
 * used, and each new instance calls Initialize so the engine receives it before any other instance
 * call.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;

internal sealed class DispatchHost
{
    internal int flags;
    internal readonly AppInfo provider;
    internal string[] labels;
    internal string label;
    internal DateTime createdAt;
    internal DateTime updatedAt;
    internal DispatchHandler handler;
    internal static DispatchHost instance;
    internal static readonly NamePair[] pairs;

    public DispatchHost()
    {
        // Runs during construction, so the engine has seen the instance before a caller can reach
        // any other instance method.
        Initialize();
    }

    /// <summary>
    /// Runs once, before the first instance is created or any static member is used. An exception
    /// thrown here surfaces as a TypeInitializationException on every later use of the type.
    /// </summary>
    static DispatchHost()
    {
        LicenseEngineProvider.GetDispatcher().Invoke(LicenseEngineProvider.GetStream(), "g,:fF1GU]A", null);
    }

    internal void ExecuteTagged(string name, Assembly assembly, string tag)
    {
        // The order of the array entries is the order the engine receives them in, so reordering
        // these assignments changes the call.
        object[] args = new object[4];
        args[0] = this;
        args[1] = name;
        args[2] = assembly;
        args[3] = tag;
        LicenseEngineProvider.GetDispatcher().Invoke(LicenseEngineProvider.GetStream(), "!&c\\k1GU]#", args);
    }

    internal void ExecuteWithStream(Stream stream, string tag)
    {
        // Sends the host, the stream and the tag; nothing is returned, so any outcome shows only
        // through side effects or exceptions.
        object[] args = new object[3];
        args[0] = this;
        args[1] = stream;
        args[2] = tag;
        LicenseEngineProvider.GetDispatcher().Invoke(LicenseEngineProvider.GetStream(), "4uY>U1GUZu", args);
    }

    internal static DispatchHandler LoadHandler()
    {
        // The cast throws InvalidCastException if the engine returns another type, while a null
        // result passes through as null.
        return (DispatchHandler)LicenseEngineProvider.GetDispatcher().InvokeWithResult(LicenseEngineProvider.GetStream(), "`A]Y21GU\\6", null);
    }

    internal static DispatchHandler LoadSecondaryHandler()
    {
        return (DispatchHandler)LicenseEngineProvider.GetDispatcher().InvokeWithResult(LicenseEngineProvider.GetStream(), "ZSjZt1GU[a", null);
    }

    private bool CheckName(string name)
    {
        object[] args = new object[2];
        args[0] = this;
        args[1] = name;
        // Unboxing to bool throws NullReferenceException if the engine returns null and
        // InvalidCastException for any other type.
        return (bool)LicenseEngineProvider.GetDispatcher().InvokeWithResult(LicenseEngineProvider.GetStream(), "F>c!51GU[f", args);
    }

    internal bool CheckStream(Stream stream)
    {
        object[] args = new object[2];
        args[0] = this;
        args[1] = stream;
        return (bool)LicenseEngineProvider.GetDispatcher().InvokeWithResult(LicenseEngineProvider.GetStream(), "dl''?1GU[Y", args);
    }

    internal int ReadCount(Stream stream)
    {
        object[] args = new object[2];
        args[0] = this;
        args[1] = stream;
        // The same unboxing rule applies here for int: a null or non-int result throws instead of
        // yielding 0.
        return (int)LicenseEngineProvider.GetDispatcher().InvokeWithResult(LicenseEngineProvider.GetStream(), "EAf[21GU]\"", args);
    }

    internal static string ResolvePath(string path)
    {
        object[] args = new object[1];
        args[0] = path;
        return (string)LicenseEngineProvider.GetDispatcher().InvokeWithResult(LicenseEngineProvider.GetStream(), "+uV;81GU\\Y", args);
    }

    internal static bool CompareValues(string first, string second, int mode)
    {
        object[] args = new object[3];
        args[0] = first;
        args[1] = second;
        // mode is boxed into args[2]; both strings go through as given, including null.
        args[2] = mode;
        return (bool)LicenseEngineProvider.GetDispatcher().InvokeWithResult(LicenseEngineProvider.GetStream(), "n2<-\\1GU\\Y", args);
    }

    private static Stream GetResourceStream(string resourceName, Assembly assembly)
    {
        object[] args = new object[2];
        args[0] = resourceName;
        args[1] = assembly;
        // Takes the resource name before the assembly, the reverse of OpenResource, and each uses
        // its own key.
        return (Stream)LicenseEngineProvider.GetDispatcher().InvokeWithResult(LicenseEngineProvider.GetStream(), "e2B0@1GU\\H", args);
    }

    private static string GetResourceText(string resourceName, Assembly assembly)
    {
        object[] args = new object[2];
        args[0] = resourceName;
        args[1] = assembly;
        return (string)LicenseEngineProvider.GetDispatcher().InvokeWithResult(LicenseEngineProvider.GetStream(), "b;M471GU[@", args);
    }

    private static string DescribeAssembly(Assembly assembly)
    {
        object[] args = new object[1];
        args[0] = assembly;
        return (string)LicenseEngineProvider.GetDispatcher().InvokeWithResult(LicenseEngineProvider.GetStream(), "D)O7.1GU[:", args);
    }

    private static Stream OpenResource(Assembly assembly, string resourceName)
    {
        object[] args = new object[2];
        // Here the assembly comes first and the name second; swapping these entries would send the
        // engine mismatched types.
        args[0] = assembly;
        args[1] = resourceName;
        return (Stream)LicenseEngineProvider.GetDispatcher().InvokeWithResult(LicenseEngineProvider.GetStream(), "eM]9A1GU[\"", args);
    }

    internal static Hashtable CreateTable(string resourceName, int type)
    {
        object[] args = new object[2];
        args[0] = resourceName;
        // type is boxed into args[1], and the Hashtable cast passes a null result through
        // unchanged.
        args[1] = type;
        return (Hashtable)LicenseEngineProvider.GetDispatcher().InvokeWithResult(LicenseEngineProvider.GetStream(), "2)[<K1GUZm", args);
    }

    private void Initialize()
    {
        object[] args = new object[1];
        args[0] = this;
        LicenseEngineProvider.GetDispatcher().Invoke(LicenseEngineProvider.GetStream(), "XYr$n1GU]A", args);
    }

    /// <summary>
    /// Contains a pair of names.
    /// </summary>
    internal struct NamePair
    {
        internal readonly string first;
        internal readonly string second;

        /// <summary>
        /// Both fields are readonly, so a pair is fixed at construction; default(NamePair) holds
        /// two nulls.
        /// </summary>
        internal NamePair(string first, string second)
        {
            this.first = first;
            this.second = second;
        }
    }
}
