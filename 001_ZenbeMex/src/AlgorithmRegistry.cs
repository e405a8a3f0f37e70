/*
 * Keeps three lookup tables, filled once by the static constructor, that tie each registered name
 * to an identifier and each identifier to its name and to a shared provider instance. The public
 * lookups turn a name into an identifier through aejc and an identifier into a provider through
 * aeja. They return null at any step that finds nothing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Maps curve names to identifiers and to the providers that create the curves.
/// </summary>
internal static partial class AlgorithmRegistry
{
    private static readonly Dictionary<string, AlgorithmIdentifier2> idsByName;

    private static readonly Dictionary<AlgorithmIdentifier2, IProvider> providersById;

    private static readonly Dictionary<AlgorithmIdentifier2, string> namesById;

    static AlgorithmRegistry()
    {
        // Name lookup uses ordinal comparison that ignores case, so names differing only in letter
        // case are one key; the identifier-keyed tables use the identifier's own equality.
        idsByName = new Dictionary<string, AlgorithmIdentifier2>(StringComparer.OrdinalIgnoreCase);
        providersById = new Dictionary<AlgorithmIdentifier2, IProvider>();
        namesById = new Dictionary<AlgorithmIdentifier2, string>();
        // The first two names share AlternateProvider.Instance and the third gets
        // DefaultProvider.Instance; each provider class has a private constructor, so its static
        // field is its only instance.
        Register(StringTable.cgza(1245985292), NameTable3.ddoa, AlternateProvider.Instance);
        Register(StringTable.cgza(1245985267), NameTable3.ddob, AlternateProvider.Instance);
        Register(StringTable.cgza(1245985251), NameTable3.Key31, DefaultProvider.Instance);
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated name or identifier, so a duplicate registration here
    /// makes the type fail to initialize.
    /// </summary>
    private static void Register(string name, AlgorithmIdentifier2 id, IProvider provider)
    {
        idsByName.Add(name, id);
        namesById.Add(id, name);
        providersById.Add(id, provider);
    }

    public static ICurve GetCurveByName(string name)
    {
        AlgorithmIdentifier2 id = aejc(name);
        if (id != null)
        {
            return GetCurve(id);
        }

        return null;
    }

    public static IProvider GetProviderByName(string name)
    {
        AlgorithmIdentifier2 id = aejc(name);
        if (id != null)
        {
            return aeja(id);
        }

        return null;
    }

    public static ICurve GetCurve(AlgorithmIdentifier2 id)
    {
        // The null-conditional call yields null when aeja returns no provider, instead of calling
        // canw on null.
        return aeja(id)?.canw();
    }

    internal sealed class DefaultProvider : IProvider
    {
        private DefaultProvider()
        {
        }

        internal static readonly IProvider Instance = new DefaultProvider();
    }

    internal sealed class AlternateProvider : IProvider
    {
        private AlternateProvider()
        {
        }

        internal static readonly IProvider Instance = new AlternateProvider();
    }
}
