/*
 * Forwards each resource request to the invoker returned by ResourceLoader5, passing a token from
 * that same class, a fixed identifier string and the call's arguments packed into an object array.
 * The returned object is then cast to the expected type. The overloads differ only in identifier,
 * arguments and result type. A thread-static SettingsHolder is kept alongside these calls.
 */
using System;
using System.IO;
using System.Numerics;
using System.Reflection;
using System.Xml;

[MetadataAttribute("Manual porting by design.")]
internal static class ResourceLoader
{
    /// <summary>
    /// ThreadStatic gives each thread its own slot. A value set on one thread is not seen by other
    /// threads, and the field reads as null on any thread that never set it.
    /// </summary>
    [ThreadStatic]
    private static SettingsHolder provider;

    internal static Stream LoadResource(string resourceName, object context)
    {
        // The cast throws InvalidCastException if the invoker returns something other than a
        // Stream, while a null result passes through as null. The other forwarding methods cast
        // their results the same way.
        return (Stream)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetToken(), "(n[FlR@'K9", new object[] { resourceName, context });
    }

    private static string GetResourceName(string resourceName, Assembly assembly)
    {
        return (string)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetToken(), "2kQ_6R@'K-", new object[] { resourceName, assembly });
    }

    private static string GetAssemblyName(Assembly assembly)
    {
        return (string)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetToken(), "Pb4S>R@'K.", new object[] { assembly });
    }

    internal static Stream LoadResource(ResourceInfo resource)
    {
        return (Stream)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetToken(), "*M8sqR@'K.", new object[] { resource });
    }

    private static string GetResourcePath(ResourceInfo resource)
    {
        return (string)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetToken(), "7A$3DR@'K3", new object[] { resource });
    }

    private static Stream OpenResource(Assembly assembly, string resourceName)
    {
        return (Stream)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetToken(), "US\"0MR@'K4", new object[] { assembly, resourceName });
    }

    internal static string LoadResource(XmlNode node)
    {
        return (string)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetToken(), "@%X'_R@'K4", new object[] { node });
    }

    internal static byte[] LoadResource(ResourceInfo resource, DataSource source)
    {
        return (byte[])ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetToken(), "bb(N!R@'K1", new object[] { resource, source });
    }

    internal static byte[] ReadResource(ResourceInfo resource, DataSource source)
    {
        return (byte[])ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetToken(), ".%d-'R@'K2", new object[] { resource, source });
    }

    internal static byte[] LoadResource(BigInteger number)
    {
        return (byte[])ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetToken(), "P+SA<R@'K(", new object[] { number });
    }

    internal static SettingsHolder GetProvider()
    {
        return provider;
    }

    internal static void SetProvider(SettingsHolder value)
    {
        provider = value;
    }
}
