/*
 * Forwards its work to a shared script engine: each method of ResourceLoader2 gathers its
 * arguments into an object array, calls ScriptResourceLoader.GetSharedEngine() and runs the stream
 * from ScriptResourceLoader.GetResourceStream() with them. The static constructor and RegisterName
 * use Execute and drop any result; the others use Invoke and cast the returned object to their
 * declared type. Instance methods put this first in the array, so the engine receives the loader
 * object with the caller's values.
 */
using System.Drawing.Imaging;
using System.Runtime.Remoting;
using System.Security;
using System.Windows.Forms;

using System;
using System.Drawing.Drawing2D;
using System.IO;
using System.Drawing.Text;
using System.Reflection;
using System.Xml;

internal sealed class ResourceLoader2
{
    /// <summary>
    /// Immutable pair of strings; both fields are readonly and set only by the constructor.
    /// </summary>
    internal struct ResourceEntry
    {
        internal readonly string Name;
        internal readonly string Location;
        internal ResourceEntry(string name, string location)
        {
            Name = name;
            Location = location;
        }
    }

    internal static readonly ResourceLoader2.ResourceEntry[] Pairs;

    static ResourceLoader2()
    {
        // The runtime runs this once, before the type is first used; if it throws, later uses of
        // the type fail with TypeInitializationException.
        ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", null);
    }

    internal static ResourceLoader2 Shared;

    public static LicenseLevel Create()
    {
        // The engine's result is unboxed to LicenseLevel, so it must be a boxed value of that
        // enum's type.
        return (LicenseLevel)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", null);
    }

    /// <summary>
    /// Unboxing to int means a null or non-int result throws instead of returning a number.
    /// </summary>
    internal int Initialize(string name, Assembly assembly)
    {
        object[] args = new object[3];
        args[0] = this;
        args[1] = name;
        args[2] = assembly;
        return (int)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    internal int Initialize(Stream stream)
    {
        object[] args = new object[2];
        args[0] = this;
        args[1] = stream;
        return (int)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    /// <summary>
    /// Both byte arrays and the lines go to the engine as given, and the result must be a boxed
    /// bool.
    /// </summary>
    internal static bool VerifySignature(string[] lines, byte[] signature, byte[] key)
    {
        object[] args = new object[3];
        args[0] = lines;
        args[1] = signature;
        args[2] = key;
        return (bool)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    /// <summary>
    /// Reference casts let a null result through unchanged; a result of another type throws
    /// InvalidCastException.
    /// </summary>
    internal static Stream OpenResource(string[] names)
    {
        object[] args = new object[1];
        args[0] = names;
        return (Stream)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    private static string ResolveText(string value)
    {
        object[] args = new object[1];
        args[0] = value;
        return (string)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    internal static string GetString(string value)
    {
        object[] args = new object[1];
        args[0] = value;
        return (string)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    internal static Stream OpenStream(string name, Assembly assembly)
    {
        object[] args = new object[2];
        args[0] = name;
        args[1] = assembly;
        return (Stream)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    internal static string GetText(string name, Assembly assembly)
    {
        object[] args = new object[2];
        args[0] = name;
        args[1] = assembly;
        return (string)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    internal static string GetLocation(Assembly assembly)
    {
        object[] args = new object[1];
        args[0] = assembly;
        return (string)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    internal static Stream OpenStream(Assembly assembly, string name)
    {
        object[] args = new object[2];
        args[0] = assembly;
        args[1] = name;
        return (Stream)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    internal static string ReadAttribute(System.Xml.XmlElement element, string name)
    {
        object[] args = new object[2];
        args[0] = element;
        args[1] = name;
        return (string)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    /// <summary>
    /// DateTime is a value type, so a null result from the engine throws when unboxed.
    /// </summary>
    internal static DateTime ReadDate(XmlElement element, string name)
    {
        object[] args = new object[2];
        args[0] = element;
        args[1] = name;
        return (DateTime)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    internal static XmlElement FindChild(XmlElement element, string name)
    {
        object[] args = new object[2];
        args[0] = element;
        args[1] = name;
        return (XmlElement)ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    /// <summary>
    /// Instance method: the loader itself travels with the document as the first argument.
    /// </summary>
    internal string[] ListNames(XmlDocument document)
    {
        object[] args = new object[2];
        args[0] = this;
        args[1] = document;
        return (string[])ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    private void RegisterName(string name)
    {
        object[] args = new object[2];
        args[0] = this;
        args[1] = name;
        ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", args);
    }
}
