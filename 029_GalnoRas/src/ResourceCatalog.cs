/*
 * Holds catalog state such as a counter, names, a label, timestamps and settings, while all of its
 * behaviour runs through ResourceHost. Each method packs its arguments into an object array and
 * passes it to the host's Execute or Evaluate, together with ResourceHost.GetResourceStream() and
 * a selector string. Instance methods put this in slot 0 so the host can read and fill the fields,
 * while static methods pass only their parameters. The static constructor makes one host call, and
 * each new instance runs Initialize from its constructor.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;

internal sealed class ResourceCatalog
{
    internal int Counter;
    internal readonly ProductInfo Owner;
    internal string[] Names;
    internal string Label;
    internal DateTime CreatedAt;
    internal DateTime ModifiedAt;
    internal Settings Settings;
    internal static ResourceCatalog Instance;
    /// <summary>
    /// Static and readonly, so only a static initializer or the static constructor can assign it.
    /// </summary>
    internal static readonly ResourceCatalog.ResourceEntry[] Entries;

    public ResourceCatalog()
    {
        Initialize();
    }

    static ResourceCatalog()
    {
        // Runs once for the type, before the first instance or static member is used, with a null
        // argument array.
        ResourceHost.GetHost().Execute(ResourceHost.GetResourceStream(), "=\\r!p<)ltH", null);
    }

    internal void RunWithAssembly(string filePath, Assembly targetAssembly, string baseName)
    {
        // The host receives the slots by position, so this order has to stay fixed: this, then the
        // path, the assembly and the base name.
        object[] args = new object[4];
        args[0] = this;
        args[1] = filePath;
        args[2] = targetAssembly;
        args[3] = baseName;
        ResourceHost.GetHost().Execute(ResourceHost.GetResourceStream(), "", args);
    }

    internal void RunWithStream(Stream stream, string resourceName)
    {
        object[] args = new object[3];
        args[0] = this;
        args[1] = stream;
        args[2] = resourceName;
        ResourceHost.GetHost().Execute(ResourceHost.GetResourceStream(), "", args);
    }

    internal static Settings GetSettings()
    {
        // Evaluate returns an object; the cast to Settings fails with InvalidCastException if the
        // host returns an object of some other type.
        return (Settings)ResourceHost.GetHost().Evaluate(ResourceHost.GetResourceStream(), "`DBH2<)luS", null);
    }

    internal static Settings GetDefaultSettings()
    {
        return (Settings)ResourceHost.GetHost().Evaluate(ResourceHost.GetResourceStream(), "H;IL<<)luQ", null);
    }

    private bool CheckPath(string targetPath)
    {
        object[] args = new object[2];
        args[0] = this;
        args[1] = targetPath;
        // Unboxing to bool needs a non-null boxed bool from the host; the int and bool results
        // further down follow the same rule.
        return (bool)ResourceHost.GetHost().Evaluate(ResourceHost.GetResourceStream(), "", args);
    }

    internal bool CheckStream(Stream stream)
    {
        object[] args = new object[2];
        args[0] = this;
        args[1] = stream;
        return (bool)ResourceHost.GetHost().Evaluate(ResourceHost.GetResourceStream(), "", args);
    }

    internal int ReadStreamCount(Stream stream)
    {
        object[] args = new object[2];
        args[0] = this;
        args[1] = stream;
        return (int)ResourceHost.GetHost().Evaluate(ResourceHost.GetResourceStream(), "", args);
    }

    /// <summary>
    /// Static, so the argument array holds only the name, with no instance in slot 0.
    /// </summary>
    internal static string DecodeText(string name)
    {
        object[] args = new object[1];
        args[0] = name;
        return (string)ResourceHost.GetHost().Evaluate(ResourceHost.GetResourceStream(), "", args);
    }

    internal static bool MatchAt(string source, string target, int codePage)
    {
        object[] args = new object[3];
        args[0] = source;
        args[1] = target;
        args[2] = codePage;
        return (bool)ResourceHost.GetHost().Evaluate(ResourceHost.GetResourceStream(), "", args);
    }

    private static Stream OpenResource(string source, Assembly assembly)
    {
        object[] args = new object[2];
        args[0] = source;
        args[1] = assembly;
        return (Stream)ResourceHost.GetHost().Evaluate(ResourceHost.GetResourceStream(), "", args);
    }

    private static string ResolveResourceName(string resourceName, Assembly assembly)
    {
        object[] args = new object[2];
        args[0] = resourceName;
        args[1] = assembly;
        return (string)ResourceHost.GetHost().Evaluate(ResourceHost.GetResourceStream(), "", args);
    }

    private static string GetAssemblyKey(Assembly assembly)
    {
        object[] args = new object[1];
        args[0] = assembly;
        return (string)ResourceHost.GetHost().Evaluate(ResourceHost.GetResourceStream(), "", args);
    }

    private static Stream OpenAssemblyResource(Assembly assembly, string resourceName)
    {
        object[] args = new object[2];
        args[0] = assembly;
        args[1] = resourceName;
        return (Stream)ResourceHost.GetHost().Evaluate(ResourceHost.GetResourceStream(), "", args);
    }

    internal static Hashtable BuildTable(string resourceFileName, int resourceCode)
    {
        object[] args = new object[2];
        args[0] = resourceFileName;
        args[1] = resourceCode;
        return (Hashtable)ResourceHost.GetHost().Evaluate(ResourceHost.GetResourceStream(), "", args);
    }

    /// <summary>
    /// Called from the constructor, so the host sees the new instance before any caller does.
    /// </summary>
    private void Initialize()
    {
        object[] args = new object[1];
        args[0] = this;
        ResourceHost.GetHost().Execute(ResourceHost.GetResourceStream(), "", args);
    }

    /// <summary>
    /// An immutable key and value pair; both fields are set only by the constructor.
    /// </summary>
    internal struct ResourceEntry
    {
        internal readonly String Key;
        internal readonly String Value;

        internal ResourceEntry(String key, String value)
        {
            Key = key;
            Value = value;
        }
    }
}
